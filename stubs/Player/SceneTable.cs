// Stands in for the Unity player's scene files: for each scene name, the root components it holds
// (SceneManager builds a scene from this table; nothing else of a scene is written).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public static class SceneTable
{
    // Pages that every scene shows over its own screens.
    static readonly Type[] popups = { typeof(UI_ClickBlocker), typeof(UI_LoadingPage), typeof(UI_PopupConfirm), typeof(UI_PopupResultPage) };
    // The shop's four top and four right tabs.
    static readonly (string, int)[] shopTabs = { ("UIShop.topMenu_Parent", 4), ("UIShop.topMenu_Buttons", 4), ("UIShop.topMenu_Buttons_Text", 4), ("UIShop.topMenu_Arrow", 4),
        ("UIShop.rightMenu_Parent", 4), ("UIShop.rightMenu_Buttons", 4), ("UIShop.rightMenu_Buttons_Text", 4), ("UIShop.rightMenu_Buttons_Animator", 4) };
    // A card manager's nine hands, each with its spots for two and three cards.
    static readonly (string, int)[] hands = { ("CardManagerBase.handsCard", 9), ("HandCard.hold2card_trm", 2), ("HandCard.hold3card_trm", 3), ("HandCard.open2card_trm", 2), ("HandCard.open3card_trm", 3) };
    // A host room's eight seats, each with its result popup's sprites.
    static readonly (string, int)[] vjChairs = { ("VJChairManager.chairUnits", 8), ("ResultPopupUnit.lifes_sprite", 3), ("ResultPopupUnit.doubles_small_sp", 3), ("ResultPopupUnit.doubles_big_sp", 3) };

    // The lobby's clips that end with a call (state -> method): a letter's gift mark, an achievement's reward pop and
    // icon refresh, the daily wheel's opening (its button shows), result and closing.
    static readonly (string, string)[] lobbyClipEnds = { ("Click", "FinishAnimation"), ("Pop", "OnClickAnimationFinish"), ("Refresh", "ReloadData"),
        ("popup", "EditorAPI_ShowButton"), ("result", "EditorAPI_OnRewardAnimationFinish"), ("close", "EditorAPI_OnCloseAnimationFinish") };

    public static SceneRoot[] Roots(string scene)
    {
        switch (scene)
        {
            case "LoginScene":
                return Make(popups, typeof(LoginManager), typeof(Version),
                    // The login menu sits in the login button canvas that LoginManager hides, and shows again after a failure.
                    new SceneRoot(typeof(UI_Login_PopupMenu)) { setup = c => c.transform.SetParent(((UnityEngine.GameObject)Private(typeof(LoginManager), "ui_LoginButtonCanvasGameObject").GetValue(UnityEngine.Object.FindObjectOfType<LoginManager>())).transform) },
                    typeof(UI_CreateCharacter),
                    typeof(AssetBundleLoader), typeof(DebugController),
                    // The managers kept across scenes by DontDestroyOnLoad start in the first scene.
                    typeof(GameManager), typeof(FENRARIXSoundManager), typeof(AdsManager), new SceneRoot(typeof(AlertManager)) { setup = c => ((AlertManager)c).topNotic_txt.transform.SetParent(((AlertManager)c).topNotification) }, typeof(AssetGameManager),
                    typeof(FirebaseManager), typeof(GameAnalyticSlackBot), typeof(FENRARIX.AssetBundles.FENRARIXAssetBundleManager));
            case "LobbyScene":
                foreach (var clip in lobbyClipEnds) UnityEngine.Animator.ClipEnds[clip.Item1] = clip.Item2;
                return Make(popups, typeof(IAPManager), typeof(LobbyManager), typeof(UI_Lobby),
                    new SceneRoot(typeof(UI_PlayerLobby), ("UI_PlayerLobby.ui_GroupButton_Parents", 4), ("UI_PlayerLobby.ui_GroupButton0_Images", 1), ("UI_PlayerLobby.ui_GroupButton1_Images", 1),
                        ("UI_PlayerLobby.ui_GroupButton2_Images", 1), ("UI_PlayerLobby.ui_GroupButton3_Images", 1), ("UI_PlayerLobby.rightMenu_Buttons_Animator", 4), ("UI_PlayerLobby.rightMenu_Buttons", 4))
                        // The search group shows the search page's own canvas.
                        { setup = c => { UI_RoomSearch page = UnityEngine.Object.FindObjectOfType<UI_RoomSearch>();
                            Private(typeof(UI_PlayerLobby), "ui_SearchPage_Canvas").SetValue(c, Private(typeof(UI_Page<UI_RoomSearch>), "canvas").GetValue(page));
                            Private(typeof(UI_PlayerLobby), "ui_SearchPage_Raycaster").SetValue(c, Private(typeof(UI_Page<UI_RoomSearch>), "raycaster").GetValue(page)); } },
                    new SceneRoot(typeof(UI_VJLobby), ("UI_VJLobby.ui_SortButtonParent", 3), ("UI_VJLobby.ui_SortButton", 3), ("UI_VJLobby.ui_SortButton_Image", 3),
                        ("UI_VJLobby.rightMenu_Buttons_Animator", 3), ("UI_VJLobby.rightMenu_Buttons", 3)), typeof(UILobbyChannel),
                    typeof(UI_LobbyBackground), typeof(UI_RoomSearch), typeof(UI_CreateRoom),
                    new SceneRoot(typeof(UI_BotttomMenu)) { values = { { "bottomMenuList", new[] { "ui_achievement", "ui_shop", "quick_play", "ui_inbox", "ui_inventory" } } } }, typeof(UI_TopRightMenu),
                    new SceneRoot(typeof(UIShop), shopTabs),
                    new SceneRoot(typeof(UI_ItemPack), ("UI_ItemPack.ui_ItemList_ItemScript", 6)),
                    new SceneRoot(typeof(UIInventory), ("UIInventory.topMenu_Buttons", 3), ("UIInventory.topMenu_Buttons_Text", 3), ("UIInventory.rightMenu_Buttons_Animator", 4),
                        ("UIInventory.rightMenu_Buttons_Parent", 4), ("UIInventory.rightMenu_Buttons", 4), ("UIInventory.rightMenu_Buttons_Text", 4)), typeof(UI_OpenBoxAnimation),
                    new SceneRoot(typeof(UIInbox)) { setup = c => SnapPages(((UIInbox)c).scrollRectSnap, ((UIInbox)c).NewsScrollRect_OnValueChange) }, typeof(UIAchievement),
                    new SceneRoot(typeof(UI_DailyReward), ("UI_DailyReward.ui_RewardItems", 8)), new SceneRoot(typeof(UIAds), ("UIAds.uiAdsItems", 3)), typeof(UI_PopupMoneyNotEnough), typeof(UILobbyPlayerProfile), typeof(UI_Option),
                    new SceneRoot(typeof(UI_Tutorial)) { setup = c => SnapPages((ScrollRectSnap)Private(typeof(UI_Tutorial), "ui_ScrollRectSnap").GetValue(c), ((UI_Tutorial)c).TutorialScroller_OnValueChange) }, typeof(UIDailyMission), typeof(UI_Description), typeof(UI_PopupItemList), typeof(UICreateVJRoom));
            case "GamePlayScene":
                return Make(popups,
                    // Too few chips in the buy-in dialog leads to the shop, as the scene wires it.
                    new SceneRoot(typeof(GamePlayManager)) { setup = c => ((GamePlayManager)c).uiBuyin.onNotEnoughChipEvent.AddListener(((GamePlayManager)c).CallbackNotEnoughBuyinChip) },
                    // The seat the local player is turned to (FadeChair keeps seat 5 for it).
                    new SceneRoot(typeof(ChairManager), ("ChairManager.chairsMember", 9), ("ChairManager.normalNodePosition", 9)) { values = { { "myChairPointerMask", 5 } } },
                    new SceneRoot(typeof(CardManager), hands),
                    new SceneRoot(typeof(ChipManager), ("ChipManager.chipSlideObjs", 31), ("ChipManagerBase.chipsMaskPos", 9), ("ChipManagerBase.chipCenterMasks", 9), ("ChipManagerBase.chipsSprite", 8)), typeof(CharmManager),
                    // The wheel's slots: each multiplier it pays and the angles it shows at; the first is the 0 that
                    // BreakEnoughChip stops on.
                    new SceneRoot(typeof(WheelFortuneManager)) { values = { { "wheelSlot", new List<WheelData> {
                        new WheelData { double_reward = 0, radius = new float[] { 0f, 180f } }, new WheelData { double_reward = 1, radius = new float[] { 45f, 225f } },
                        new WheelData { double_reward = 2, radius = new float[] { 90f, 270f } }, new WheelData { double_reward = 5, radius = new float[] { 135f, 315f } } } } } },
                    typeof(Version), typeof(ThrowActionManager), new SceneRoot(typeof(UIWheelofFortunePopup)) { name = "WheelofFortuneRewardPopup" }, typeof(UIBuyin),
                    typeof(UIResultPanel), typeof(UIPlayerProfile), typeof(UIMenuOption), typeof(UIMenuAction), typeof(UIMenuCharm),
                    new SceneRoot(typeof(UIChat)) { setup = c => ((UIChat)c).chat_input.characterLimit = 100 }, typeof(UIShopAutoBuy), new SceneRoot(typeof(UIShop), shopTabs), typeof(UI_PopupMoneyNotEnough), typeof(UI_Tutorial));
            case "VJGameplayScene":
                return Make(popups, typeof(VJGameplayManager), new SceneRoot(typeof(VJChairManager), vjChairs),
                    new SceneRoot(typeof(VJChipManager), ("ChipManagerBase.chipsMaskPos", 9), ("ChipManagerBase.chipCenterMasks", 9), ("ChipManagerBase.chipsSprite", 8)),
                    new SceneRoot(typeof(VJCardManager), hands),
                    new SceneRoot(typeof(VJGiftManager), ("VJGiftManager.targetsPos", 4)), typeof(VJGiftPopup), typeof(UICreateVJRoom), typeof(UMenuVJHistoryPanel), typeof(UIMenuVJTopdonatePlayerRank),
                    typeof(UIResultPanel), typeof(UIVJResultCloseRoom), typeof(UIVJOption));
            case "ViewerVJScene":
                return Make(popups,
                    // The feed post that the share button makes.
                    new SceneRoot(typeof(ViewerManager)) { values = { { "facebook_Share_Config", new FacebookShareConfig { linkUrl = "https://example.com/game", linkName = "Live card room",
                        linkCaption = "Watch the host and play a round", linkDescription = "Come watch the host's live stream and challenge the host to a round of cards." } } } },
                    // The "your turn" popup's clip ends with its Finished event.
                    new SceneRoot(typeof(PlayerChallengeVJManager)) { setup = c => { AnimatorEvent a = ((PlayerChallengeVJManager)c).yourQueue_animevnt; a.onShowEvent.AddListener(() => a.Invoke("Finished", 1f)); } },
                    new SceneRoot(typeof(VJChairManager), vjChairs),
                    new SceneRoot(typeof(VJChipManager), ("VJChipManager.chipSlideObjs", 31), ("ChipManagerBase.chipsMaskPos", 9), ("ChipManagerBase.chipCenterMasks", 9)),
                    new SceneRoot(typeof(VJCardManager), hands),
                    new SceneRoot(typeof(VJMyCardManager), ("VJMyCardManager.cards", 3)), new SceneRoot(typeof(VJMyChairManager), ("VJMyChairManager.doubles_big_sp", 3)), typeof(VJMyChipManager), typeof(StreamingManager),
                    typeof(TopDonateManager), Tutorial("inVJGameplay", 13, () => UnityEngine.Object.FindObjectOfType<PlayerChallengeVJManager>().OnFinishedPopupTutorial(), null, 2, 4, 11, 7, 13),
                    // The result popup holds its texts, and a win it has shown calls the tutorial on.
                    new SceneRoot(typeof(UIViewerGameResultPopup)) { setup = c => { UIViewerGameResultPopup p = (UIViewerGameResultPopup)c;
                        foreach (UnityEngine.Component t in new UnityEngine.Component[] { p.head_result_txt, p.resultTotal_txt, p.tax_txt }) t.transform.SetParent(p.mainContent.transform);
                        p._onShow.AddListener(() => UnityEngine.Object.FindObjectOfType<PlayerChallengeVJManager>().CallbackFormTutorialResultPanel()); } },
                    typeof(UIViewVJProfile), typeof(UIMenuGift),
                    new SceneRoot(typeof(VJGiftManager), ("VJGiftManager.targetsPos", 4)), typeof(VJGiftPopup), typeof(UIResultCloseRoom), typeof(UIMenuOption), typeof(UIShopAutoBuy), new SceneRoot(typeof(UIShop), shopTabs),
                    typeof(UI_Tutorial));
            case "TutorialLobbyScene":
                return Make(popups, typeof(TutorialInLobby), Tutorial("inLobby", 5, null, () => UnityEngine.Object.FindObjectOfType<TutorialInLobby>().EndTutorial(), 1, 2, 3, 4, 5),
                    typeof(UI_TopRight_Tutorial_Lobby));
        }
        return new SceneRoot[0];
    }

    public static readonly string[] Names = { "LoginScene", "LobbyScene", "GamePlayScene", "VJGameplayScene", "ViewerVJScene", "TutorialLobbyScene" };
    static HashSet<Type> roots;

    // Whether the type is a root component of some scene.
    public static bool IsRoot(Type type)
    {
        if (roots == null)
            roots = new HashSet<Type>(Names.SelectMany(Roots).Select(r => r.type));
        return roots.Contains(type);
    }

    // A tutorial's guided pages: text i sits on page textPages[i], a page shown lets the next tap through (and runs
    // shown), and skip runs the scene's handler.
    static SceneRoot Tutorial(string mode, int pages, UnityEngine.Events.UnityAction shown, UnityEngine.Events.UnityAction skip, params int[] textPages)
    {
        return new SceneRoot(typeof(TutorialController), ("TutorialController.texts", 5), ("TutorialController.tutorialPages", pages), ("TutorialPage.showObjects", 1))
        {
            values = { { mode, true } },
            setup = c =>
            {
                TutorialController t = (TutorialController)c;
                for (int i = 0; i < textPages.Length; i++)
                    t.texts[i].transform.SetParent(t.tutorialPages[textPages[i] - 1].showObjects[0].tutorialObject.transform);
                foreach (TutorialPage page in t.tutorialPages)
                    page.onShow.AddListener(() => t.StartCoroutine(Shown(t, shown)));
                if (skip != null) t.onSkipEvent.AddListener(skip);
            }
        };
    }

    // A page's show animation, whose end reports the page shown.
    static IEnumerator Shown(TutorialController t, UnityEngine.Events.UnityAction shown)
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);
        t.OnShowed();
        if (shown != null) shown();
    }

    // A field that the scene file sets and the code keeps private.
    static System.Reflection.FieldInfo Private(Type type, string name)
    {
        return type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
    }

    // A snapping page view as the scene sets it: a snap speed, and its scroll view's moves reported to the page.
    static void SnapPages(ScrollRectSnap snap, UnityEngine.Events.UnityAction moved)
    {
        snap.snapSpeed = 10f;
        snap.GetComponent<UnityEngine.UI.ScrollRect>().onValueChanged.AddListener(v => moved());
    }

    // Each entry is a component type, or a SceneRoot where some of its lists are given a count.
    static SceneRoot[] Make(Type[] shared, params object[] own)
    {
        return own.Select(o => o as SceneRoot ?? new SceneRoot((Type)o)).Concat(shared.Select(t => new SceneRoot(t))).ToArray();
    }
}
