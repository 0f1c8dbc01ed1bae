/*
 * Fills one donor row with an asynchronously loaded avatar, the donor's name and formatted gift
 * value, and a rank badge. The badge is shown only when rank_sprites holds a sprite for that rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIViewVJTopDonate : MonoBehaviour
{
    public RawImage player_img;
    public Text name_txt;
    public Text total_txt;
    public Image top_rank_img;
    public Sprite[] rank_sprites;


    [Header("Variable : data")]
    private TopDonateBO topDonateBO;
    public int gift_value;
    public int gift_count;
    public int rank;

    private void Awake()
    {
        // The badge stays hidden until SetData finds a sprite for the rank.
        FENRARIXHelper.SetActive(top_rank_img, false);
    }

    public void SetData(int uid, TopDonateBO topDonateBO, int rank)
    {
        if (topDonateBO.uid == topDonateBO.uid)
        {
            if (GameManager.Instance.AccountPlatform == AccountType.FACEBOOK)
            {
                // The avatar is requested by the donor's uid string and avatar value, and is
                // applied whenever the callback arrives.
                AssetGameManager.Instance.GetPicture(topDonateBO.uid.ToString(), topDonateBO.avatar, delegate (Texture2D tx2d)
                {
                    SetUserImage(tx2d);
                });
            }
            else
            {
                AssetGameManager.Instance.GetPicture(topDonateBO.uid.ToString(), topDonateBO.avatar, delegate (Texture2D tx2d)
                {
                    SetUserImage(tx2d);
                });
            }

        }
        else
        {
            AssetGameManager.Instance.GetPicture(topDonateBO.uid.ToString(), topDonateBO.avatar, delegate (Texture2D tx2d)
            {
                SetUserImage(tx2d);
            });
        }

        this.rank = rank;
        gift_value = topDonateBO.gift_value;
        name_txt.text = topDonateBO.name;
        total_txt.text = FENRARIXHelper.ConvertCurrency(topDonateBO.gift_value);
        // Hidden first so a recycled row does not keep the badge from an earlier rank.
        FENRARIXHelper.SetActive(top_rank_img, false);



        // rank_sprites[i] is used for rank i+1. With three sprites, rank 2 shows rank_sprites[1]
        // and rank 4 shows no badge.
        for (int i = 0; i < rank_sprites.Length; i++)
        {
            if (this.rank == i + 1)
            {
                FENRARIXHelper.SetActive(top_rank_img, true);
                top_rank_img.sprite = rank_sprites[i];
                // Resizes the badge image to the chosen sprite's own size.
                top_rank_img.SetNativeSize();
                break;
            }
        }


    }

    private void SetUserImage(Texture2D tx2d)
    {
        player_img.texture = tx2d;
        // Each loaded avatar is shown at 80 by 80, whatever the texture's size.
        player_img.rectTransform.sizeDelta = new Vector2(80f, 80f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
