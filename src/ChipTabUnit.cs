/*
 * Shows a chair's cost in a frame that starts hidden: SetChipTab stores the values, Show formats
 * the cost and reveals the frame, Hide only hides it, and Clear also empties the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChipTabUnit : MonoBehaviour 
{
    #region VARIABLE

    public GameObject frame_obj;
    public Text cost_txt;

    private int chairNumber;
    private int cost;

    #endregion

    #region METHOD
    #region UNITY_FUNCTION

    void Awake()
    {
        frame_obj.SetActive(false);
    }

    #endregion

    #region GENERAL_FUNCTION

    public void SetChipTab(int chairNumber, int cost)
    {
        this.chairNumber = chairNumber;
        this.cost = cost;
    }

    public void Show()
    {
        // The text is formatted only here, so a later SetChipTab shows nothing new until Show runs
        // again.
        cost_txt.text = FENRARIXHelper.ConvertShortCurrency(cost, 4, true);
        frame_obj.SetActive(true);
    }

    public void Hide()
    {
        frame_obj.SetActive(false);
    }

    public void Clear()
    {
        cost_txt.text = string.Empty;
        frame_obj.SetActive(false);
    }

    #endregion
    #endregion
}
