/*
 * Fills a lobby header from GM.Me with the local player's name, chip and diamond counts and
 * picture, once at Start. The picture is requested under the key "Me" for Facebook accounts and
 * under the uid string otherwise. The callback puts the returned texture on player_rwimg.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TopRight_Tutorial_Lobby : FENRARIXBase
{

    [Header("UI")]
    public Text name_txt;
    public Text chip_txt;
    public Text diamond_txt;
    public RawImage player_rwimg;

    void Start()
    {
        Init();
    }

    void Update()
    {

    }

    void Init()
    {
        if(GM.Me != null)
        {
            name_txt.text = GM.Me.name;
            chip_txt.text = FENRARIXHelper.ConvertCurrency(GM.Me.currentChip);
            diamond_txt.text = FENRARIXHelper.ConvertCurrency(GM.Me.current_diamond);
            if (GM.AccountPlatform == AccountType.FACEBOOK)
            {
                AssetGameManager.Instance.GetPicture("Me", GM.Me.pic_url, texture =>
                {
                    player_rwimg.texture = (texture);
                });
            }
            else
            {
                AssetGameManager.Instance.GetPicture(GM.Me.uid.ToString(), GM.Me.pic_url, texture =>
                {
                    player_rwimg.texture = (texture);
                });
            }
        }

    }
}
