/*
 * Dialog for creating a VJ room. Init fills the minimum-bet dropdown from room group configs. Open
 * and Close pop the content in and out with iTween scale tweens behind a wall panel.
 * OnClieckedCreateRoom reads the three dropdowns and sends the request to the VJGameplayManager in
 * the scene, or to LobbyManager when there is none. isClicking blocks repeated create or close
 * clicks until something sets IsClicking back to false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICreateVJRoom : MonoBehaviour
{
    public GameObject content;
    public Dropdown createRoom_minBet_ddwn;
    public Dropdown createRoom_veiwer_ddwn;
    public Dropdown createRoom_player_ddwn;

    public GameObject wallPanel;
    Vector3 defualt_scale;

    List<string> minBetList = new List<string>();

    private VJGameplayManager vjGamePlayManager;
    public VJGameplayManager VGM
    {
        get
        {
            // The lookup is lazy and cached once found; while no manager exists, every access
            // searches the scene again.
            if (vjGamePlayManager == null)
            {
                vjGamePlayManager = FindObjectOfType<VJGameplayManager>();
            }
            return vjGamePlayManager;
        }
    }

    private bool isClicking;
    public bool IsClicking { get { return isClicking; } set { isClicking = value; } }

    void Awake()
    {
        defualt_scale = content.transform.localScale;

        content.SetActive(false);
        wallPanel.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(List<RoomGroupConfig> roomGroupConfigList)
    {
        if (roomGroupConfigList.Count > 0)
        {
            // Starts at index 1, so the first room group's bets are left out. Each min_bet of the
            // remaining groups becomes one option string, in config order.
            for (int i = 1; i < roomGroupConfigList.Count; i++)
            {
                for (int j = 0; j < roomGroupConfigList[i].roomConfig.Count; j++)
                {
                    minBetList.Add(roomGroupConfigList[i].roomConfig[j].min_bet + "");
                }
            }
        }

        if (createRoom_minBet_ddwn.options.Count > 0)
        {
            createRoom_minBet_ddwn.options.Clear();
        }

        createRoom_minBet_ddwn.AddOptions(minBetList);
    }

    public void Open()
    {
        wallPanel.SetActive(true);
        content.transform.localScale = defualt_scale;
        content.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("easeType", iTween.EaseType.easeOutBack);

        hash.Add("time", 0.3);

        iTween.ScaleFrom(content.gameObject, hash);
    }

    public void Close()
    {
        // Stops the opening tween and restores full scale with the content visible, so ScaleTo can
        // shrink it to zero on x and y. The content stays active at zero scale afterwards.
        iTween.Stop(content.gameObject);
        content.transform.localScale = defualt_scale;
        content.SetActive(true);

        wallPanel.SetActive(false);

        Hashtable hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("easeType", iTween.EaseType.easeInBack);

        hash.Add("time", 0.3);

        iTween.ScaleTo(content.gameObject, hash);
    }

    public void OnClieckedCreateRoom()
    {
        if (isClicking == false)
        {
            isClicking = true;

            int minBetValue = 0; //ddl 1
            int viewerStateValue = 0; //ddl 2
            int maxPlayer = 0; //ddl 3

            string vjPlayerIdList = "-";

            #region SET SELECT VALUE
            //DDL-1
            if (string.IsNullOrEmpty(createRoom_minBet_ddwn.captionText.text))
            {
                return;
            }
            else
            {
                // The caption is the selected option's text, which Init built from an integer
                // min_bet, so it parses back to that number.
                minBetValue = int.Parse(createRoom_minBet_ddwn.captionText.text);
            }
            //DDL-2
            if (createRoom_veiwer_ddwn.value == 1)
            {
                // Viewer option 1 becomes option 2 before it is read, so options 1 and 2 both send
                // viewer state 2, and the dropdown visibly switches to option 2.
                createRoom_veiwer_ddwn.value = 2;
            }
            viewerStateValue = createRoom_veiwer_ddwn.value;

            //DDL-3
            maxPlayer = createRoom_player_ddwn.value + 1;
            #endregion

            // maxPlayer is the player dropdown index plus one, so the first option means one
            // player.
            if (VGM != null)
            {
                VGM.VJCreateRoom(minBetValue, viewerStateValue, maxPlayer);
            }
            else
            {
                LobbyManager.Instance.VJCreateRoom(minBetValue, viewerStateValue, maxPlayer);
            }
        }
    }

    public void OnClickedClose()
    {
        if (isClicking == false)
        {
            // Closes any open dropdown list so none stays on screen while the dialog shrinks.
            createRoom_minBet_ddwn.GetComponent<DropdownCanvasLayer>().Close();
            createRoom_veiwer_ddwn.GetComponent<DropdownCanvasLayer>().Close();
            createRoom_player_ddwn.GetComponent<DropdownCanvasLayer>().Close();

            Close();
            isClicking = true;
        }
    }
}
