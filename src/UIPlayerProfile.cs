/*
 * Fills and runs a player profile page. SetData copies a PlayerData record into the text fields
 * and loads the avatar picture asynchronously. It also picks one of two seat frames and passes the
 * uid, shop list and inventory to the action and charm submenus. Open then shows the page and
 * selects a tab, and ShowTab decides which submenu is visible. SetData must run before Open,
 * because ShowTab does nothing while playerData is null. Your own profile gets only a charm tab;
 * other players get an action tab (1) and a charm tab (2).
 */
using System;
using System.Collections.Generic;
using CALRILIO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerProfile : UI_Page_BasicAnimation<UIPlayerProfile>
{
    [Header("UI")]
    public Image my_profile_frame;
    public Image player_profile_frame;
    public RawImage profile_img;
    public Text name_txt;
    public Text level_txt;
    public Text coin_txt;
    public Text diamond_txt;
    public Text uid_txt;
    public Text sumwin_text;
    public Text sumpok9_text;
    public Text sumpok8_text;
    public Text sumstraight_text;
    public Text sumroyal_text;
    public Text sumkind_text;
    public GameObject unselected_tab1_btn;
    public GameObject unselected_tab2_btn;
    public GameObject selected_tab1_btn;
    public GameObject selected_tab2_btn;
    public Text unselected_tab1_txt;
    public Text unselected_tab2_txt;
    public Text selected_tab1_txt;
    public Text selected_tab2_txt;
    /// <summary>
    /// Set only by SetData. ShowTab reads it to choose the tab layout and leaves everything
    /// unchanged while it is null.
    /// </summary>
    private PlayerData playerData;
    private int uid;

    [Header("UI Action")]
    public UIMenuAction uiMenuAction;
    [Header("UI Charm")]
    public UIMenuCharm uiMenuCharm;

    /// <summary>
    /// Tab index read by ShowTab for other players: 1 shows the action menu and 2 the charm menu.
    /// Any other value leaves the tab buttons and menus as they were. For your own profile it is
    /// ignored.
    /// </summary>
    private int m_current_tab = 1;

    void Awake()
    {
    }

    public void SetData(PlayerData playerData, List<ItemBO> shopList, List<ItemBO> inventory)
    {
        // Fallback seat asset name, used only when seat_equip is null. Otherwise it is replaced by
        // the equipped seat's asset_name.
        string chair_val = "seat_0";
        m_current_tab = 1;
        this.playerData = playerData;
        uid = playerData.uid;

        // Both submenus get their data here, before ShowTab later opens and refreshes them.
        this.uiMenuAction.SetData(uid, shopList);
        uiMenuCharm.SetData(uid, playerData, shopList, inventory);

        // The picture arrives through a callback, so the texture can appear after the text fields
        // below are filled. Your own Facebook account uses the "Me" key with a 256x256 request;
        // every other case keys the picture by the uid string.
        if (this.playerData.isMe)
        {
            if (GameManager.Instance.AccountPlatform == AccountType.FACEBOOK)
            {
                AssetGameManager.Instance.GetPicture("Me", 256, 256, playerData.pic_url, (Texture2D tx2d) =>
                {
                    SetSprite(tx2d);
                });
            }
            else
            {
                AssetGameManager.Instance.GetPicture(playerData.uid.ToString(), playerData.pic_url, (Texture2D tx2d) =>
                {
                    SetSprite(tx2d);
                });
            }
        }
        else
        {
            AssetGameManager.Instance.GetPicture(playerData.uid.ToString(), playerData.pic_url, (Texture2D tx2d) =>
            {
                SetSprite(tx2d);
            });
        }

        // Your own profile uses my_profile_frame with the MyChair lookups, and others use
        // player_profile_frame. Each branch leaves exactly one of the two frames active. An
        // equipped seat loads through the GetAsset calls, and no seat loads the fallback name
        // through the GetResourceSprite calls.
        if (playerData.seat_equip != null)
        {
            if (this.playerData.isMe)
            {
                chair_val = playerData.seat_equip.asset_name;
                my_profile_frame.sprite = AssetGameManager.Instance.GetAssetMyChairGame(chair_val);
                FENRARIXHelper.SetActive(this.player_profile_frame, false);
                FENRARIXHelper.SetActive(this.my_profile_frame, true);
            }
            else
            {
                chair_val = playerData.seat_equip.asset_name;
                player_profile_frame.sprite = AssetGameManager.Instance.GetAssetChairGame(chair_val);
                FENRARIXHelper.SetActive(this.player_profile_frame, true);
                FENRARIXHelper.SetActive(this.my_profile_frame, false);
            }
        }
        else
        {
            if (this.playerData.isMe)
            {
                my_profile_frame.sprite = AssetGameManager.Instance.GetResourceSpriteMyChair(chair_val);
                FENRARIXHelper.SetActive(this.player_profile_frame, false);
                FENRARIXHelper.SetActive(this.my_profile_frame, true);
            }
            else
            {
                player_profile_frame.sprite = AssetGameManager.Instance.GetResourceSpritePlayerChair(chair_val);
                FENRARIXHelper.SetActive(this.player_profile_frame, true);
                FENRARIXHelper.SetActive(this.my_profile_frame, false);
            }
        }

        name_txt.text = playerData.name;
        uid_txt.text = $"ID : {playerData.uid}";
        level_txt.text = "LV." + playerData.level;
        coin_txt.text = FENRARIXHelper.ConvertCurrency(playerData.currentChip);
        diamond_txt.text = FENRARIXHelper.ConvertCurrency(playerData.current_diamond);
        // Counters are turned into text by plain concatenation, so a total_win of 12 shows as
        // "12". Chips and diamonds go through ConvertCurrency instead.
        sumwin_text.text = string.Empty + playerData.total_win;
        sumpok8_text.text = string.Empty + playerData.sum_pok8;
        sumpok9_text.text = string.Empty + playerData.sum_pok9;
        sumstraight_text.text = string.Empty + playerData.sum_straight;
        sumroyal_text.text = string.Empty + playerData.sum_royal;
        sumkind_text.text = string.Empty + playerData.sum_kind;
    }

    /// <summary>
    /// Acts only while the page is closed, so calling Open on an open page does not switch tabs.
    /// Switching tabs on an open page goes through OnClickedTab1 and OnClickedTab2.
    /// </summary>
    public void Open(int select_tab)
    {
        if (!isOpen)
        {
            Internal_OpenPage();
            m_current_tab = select_tab;
            ShowTab();
        }
    }

    public void Close()
    {
        if (isOpen)
        {
            // The action menu's wall close is disabled before the page close starts.
            uiMenuAction.DisableWallClose();

            Internal_ClosePage();
        }
    }

    public void SetSprite(Texture tx)
    {
        profile_img.texture = tx;
        // The size is forced to 100x100 whatever the texture's size, so a 256x256 picture is
        // scaled down to fit.
        profile_img.rectTransform.sizeDelta = new Vector2(100f, 100f);
    }

    private void ShowTab()
    {
        if (playerData != null)
        {
            // Your own profile: only the tab 1 button is shown, in its selected state and labelled
            // with the charm text, and tab 2 is hidden. The charm menu always opens, whatever
            // m_current_tab holds.
            if (playerData.isMe == true)
            {
                unselected_tab1_txt.text = TextManager.GetText("CHARM_LABEL", string.Empty, string.Empty, string.Empty);
                selected_tab1_txt.text = TextManager.GetText("CHARM_LABEL", string.Empty, string.Empty, string.Empty);
                selected_tab1_btn.gameObject.SetActive(true);
                unselected_tab1_btn.gameObject.SetActive(false);
                selected_tab2_btn.gameObject.SetActive(false);
                unselected_tab2_btn.gameObject.SetActive(false);
                uiMenuAction.Close();
                uiMenuCharm.Open();
                uiMenuCharm.Refresh();
            }
            else
            {
                // Other players: tab 1 is labelled action and tab 2 charm. The selected and
                // unselected button of each tab are toggled in opposite ways, so exactly one of
                // the two looks selected.
                unselected_tab1_txt.text = TextManager.GetText("ACTION_LABEL", string.Empty, string.Empty, string.Empty);
                selected_tab1_txt.text = TextManager.GetText("ACTION_LABEL", string.Empty, string.Empty, string.Empty);
                unselected_tab2_txt.text = TextManager.GetText("CHARM_LABEL", string.Empty, string.Empty, string.Empty);
                selected_tab2_txt.text = TextManager.GetText("CHARM_LABEL", string.Empty, string.Empty, string.Empty);

                if (m_current_tab == 1)
                {
                    selected_tab1_btn.gameObject.SetActive(true);
                    unselected_tab1_btn.gameObject.SetActive(false);

                    selected_tab2_btn.gameObject.SetActive(false);
                    unselected_tab2_btn.gameObject.SetActive(true);

                    uiMenuAction.Open();
                    uiMenuAction.Refresh();

                    uiMenuCharm.Close();
                }
                else if (m_current_tab == 2)
                {
                    selected_tab1_btn.gameObject.SetActive(false);
                    unselected_tab1_btn.gameObject.SetActive(true);

                    selected_tab2_btn.gameObject.SetActive(true);
                    unselected_tab2_btn.gameObject.SetActive(false);

                    uiMenuAction.Close();

                    uiMenuCharm.Open();
                    uiMenuCharm.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// Both tab handlers play the click sound and then re-run ShowTab. On your own profile they
    /// only change m_current_tab, and the view stays on charm.
    /// </summary>
    public void OnClickedTab1()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
        m_current_tab = 1;
        ShowTab();
    }

    public void OnClickedTab2()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
        m_current_tab = 2;
        ShowTab();
    }

    public void OnClickClose()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
        Close();
    }
}
