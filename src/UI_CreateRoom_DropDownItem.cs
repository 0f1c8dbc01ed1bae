/*
 * Holds one row of the create-room bet dropdown. It keeps a bet value and an amount to show, draws
 * that amount in short currency form, and on click passes both to the page's static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CreateRoom_DropDownItem : MonoBehaviour
{
    #region Object Reference
    [Space(-10)]
    [Header("Object Reference")]
    [SerializeField] private Text text;
    [SerializeField] private Image hilight;
    #endregion

    #region Variable
    public int value;
    public int showValue;
    #endregion

    #region Main Method
    public void SetHilight(bool _status)
    {
        // The page calls this for every row on each selection, so only the rows matching the
        // chosen bet stay lit.
        hilight.enabled = _status;
    }

    public void SetData(int _value, int _showValue)
    {
        value = _value;
        showValue = _showValue;

        text.text = _showValue.ConvertShortCurrency(true);
    }
    #endregion

    #region UI Callback
    public void OnClick()
    {
        UI_CreateRoom.instance.UI_DropDownItem_Click(value, showValue);
    }
    #endregion
}
