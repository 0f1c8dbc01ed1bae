// Stands in for the Unity player's scene files: for each scene name, the root components it holds
// (SceneManager builds a scene from this table; nothing else of a scene is written).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public static class SceneTable
{
    // Pages that every scene shows over its own screens.
    static readonly Type[] popups = { typeof(UI_ClickBlocker), typeof(UI_LoadingPage), typeof(UI_PopupConfirm), typeof(UI_PopupResultPage) };

    public static SceneRoot[] Roots(string scene)
    {
        switch (scene)
        {
            case "LoginScene":
                return Make(popups, typeof(LoginManager), typeof(Version), typeof(UI_Login_PopupMenu), typeof(UI_CreateCharacter),
                    typeof(AssetBundleLoader), typeof(DebugController),
                    // The managers kept across scenes by DontDestroyOnLoad start in the first scene.
                    typeof(GameManager), typeof(FENRARIXSoundManager), typeof(AdsManager), typeof(AlertManager), typeof(AssetGameManager),
                    typeof(FirebaseManager), typeof(GameAnalyticSlackBot), typeof(FENRARIX.AssetBundles.FENRARIXAssetBundleManager));
            case "LobbyScene":
                return Make(popups, typeof(IAPManager), typeof(LobbyManager), typeof(UI_Lobby), typeof(UI_PlayerLobby), typeof(UI_VJLobby), typeof(UILobbyChannel),
                    typeof(UI_LobbyBackground), typeof(UI_RoomSearch), typeof(UI_CreateRoom), typeof(UI_BotttomMenu), typeof(UI_TopRightMenu),
                    typeof(UIShop), typeof(UI_ItemPack), typeof(UIInventory), typeof(UI_OpenBoxAnimation), typeof(UIInbox), typeof(UIAchievement),
                    typeof(UI_DailyReward), typeof(UIAds), typeof(UI_PopupMoneyNotEnough), typeof(UILobbyPlayerProfile), typeof(UI_Option),
                    typeof(UI_Tutorial), typeof(UIDailyMission), typeof(UI_Description), typeof(UI_PopupItemList), typeof(UICreateVJRoom));
            case "GamePlayScene":
                return Make(popups, typeof(GamePlayManager), typeof(ChairManager), typeof(CardManager), typeof(ChipManager), typeof(CharmManager),
                    typeof(WheelFortuneManager), typeof(Version), typeof(ThrowActionManager), typeof(UIWheelofFortunePopup), typeof(UIBuyin),
                    typeof(UIResultPanel), typeof(UIPlayerProfile), typeof(UIMenuOption), typeof(UIMenuAction), typeof(UIMenuCharm), typeof(UIChat),
                    typeof(UIShopAutoBuy), typeof(UIShop), typeof(UI_PopupMoneyNotEnough), typeof(UI_Tutorial));
            case "VJGameplayScene":
                return Make(popups, typeof(VJGameplayManager), typeof(VJChairManager), typeof(VJChipManager), typeof(VJCardManager),
                    typeof(VJGiftManager), typeof(VJGiftPopup), typeof(UICreateVJRoom), typeof(UMenuVJHistoryPanel), typeof(UIMenuVJTopdonatePlayerRank),
                    typeof(UIResultPanel), typeof(UIVJResultCloseRoom), typeof(UIVJOption));
            case "ViewerVJScene":
                return Make(popups, typeof(ViewerManager), typeof(PlayerChallengeVJManager), typeof(VJChairManager), typeof(VJChipManager),
                    typeof(VJCardManager), typeof(VJMyCardManager), typeof(VJMyChairManager), typeof(VJMyChipManager), typeof(StreamingManager),
                    typeof(TopDonateManager), typeof(TutorialController), typeof(UIViewerGameResultPopup), typeof(UIViewVJProfile), typeof(UIMenuGift),
                    typeof(VJGiftManager), typeof(VJGiftPopup), typeof(UIResultCloseRoom), typeof(UIMenuOption), typeof(UIShopAutoBuy), typeof(UIShop),
                    typeof(UI_Tutorial));
            case "TutorialLobbyScene":
                return Make(popups, typeof(TutorialInLobby), typeof(TutorialController), typeof(UI_TopRight_Tutorial_Lobby));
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

    // Each entry is a component type, or a SceneRoot where some of its lists are given a count.
    static SceneRoot[] Make(Type[] shared, params object[] own)
    {
        return own.Select(o => o as SceneRoot ?? new SceneRoot((Type)o)).Concat(shared.Select(t => new SceneRoot(t))).ToArray();
    }
}
