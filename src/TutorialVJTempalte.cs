/*
 * Static source for the sample VJ in the tutorial: fixed view count and room rate limits, plus one
 * shared UserDataBO whose fields Initialize sets.
 */
using UnityEngine;

public static class TutorialVJTempalte
{

    private static UserDataBO vj_profile_userDataBO = new UserDataBO();
    private static int vjCurrentView = 25000;
    private static int vjRoomLimitMinRate = 100;
    private static int vjRoomLimitMaxRate = 2000;

    public static int CurrentView
    {
        get
        {
            return vjCurrentView;
        }
    }
    public static int RoomLimitMinRate
    {
        get
        {
            return vjRoomLimitMinRate;
        }
    }
    public static int RoomLimitMaxRate
    {
        get
        {
            return vjRoomLimitMaxRate;
        }
    }


    /// <summary>
    /// Writes into the same static object on every call; reading GetVJProfileData before this
    /// yields whatever UserDataBO's constructor left.
    /// </summary>
    public static void Initialize()
    {
        vj_profile_userDataBO.uid = 0;
        vj_profile_userDataBO.name = "VJ Sara";
        vj_profile_userDataBO.buy_in_chip = 2000;
        vj_profile_userDataBO.seat_position = 0;
        vj_profile_userDataBO.bet_chip = 0;
        vj_profile_userDataBO.cards_on_hands_length = 0;
        vj_profile_userDataBO.receive_chip = 0;
        vj_profile_userDataBO.is_playing = 1;
        vj_profile_userDataBO.avatar = "VJ@1";

        vj_profile_userDataBO.life = 1;
    }

    /// <summary>
    /// Returns the shared instance itself, so a caller's changes remain until Initialize overwrites
    /// the listed fields.
    /// </summary>
    public static UserDataBO GetVJProfileData()
    {
        return vj_profile_userDataBO;
    }
}
