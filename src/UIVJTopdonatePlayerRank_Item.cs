/*
 * Fills one ranking row from a TopDonateBO. It requests the donor's avatar and puts it on
 * player_img when the callback returns, then writes the name, an x-prefixed gift total and the
 * rank number. Ranks from 1 up to the number of rank_sprites show the matching sprite as a badge
 * in place of the numbered frame; other ranks keep the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVJTopdonatePlayerRank_Item : MonoBehaviour
{
    public RawImage player_img;

    public Text name_txt;
    public Text total_txt;
    public Image top_rank_img;

    public GameObject rank_frame;

    public Text rank_txt;

    public Sprite[] rank_sprites;

    [Header("Variable : data")]
    private TopDonateBO topDonateBO;

    private int gift_value;
    private int gift_count;
    private int rank;

    private void Awake()
    {
        FENRARIXHelper.SetActive(this.top_rank_img, false);
    }

    public void SetData(int uid, TopDonateBO topDonateBO, int rank)
    {
        // Only the viewer's own row on a Facebook account asks for a 256 by 256 picture; every
        // other row uses the overload without a size.
        bool isPlayer = uid == topDonateBO.uid;
        if (isPlayer)
        {
            if (GameManager.Instance.AccountPlatform == AccountType.FACEBOOK)
            {
                AssetGameManager.Instance.GetPicture(topDonateBO.uid.ToString(), 256, 256, topDonateBO.avatar, (tx2d) =>
                {
                    this.SetUserImage(tx2d);
                });
            }
            else
            {
                AssetGameManager.Instance.GetPicture(topDonateBO.uid.ToString(), topDonateBO.avatar, (tx2d) =>
                {
                    this.SetUserImage(tx2d);
                });
            }
        }
        else
        {
            AssetGameManager.Instance.GetPicture(topDonateBO.uid.ToString(), topDonateBO.avatar, (tx2d) =>
            {
                this.SetUserImage(tx2d);
            });
        }

        this.rank = rank;
        this.gift_value = topDonateBO.gift_value;
        this.name_txt.text = topDonateBO.name;
        this.total_txt.text = "x" + FENRARIXHelper.ConvertCurrency(topDonateBO.gift_value);
        this.rank_txt.text = this.rank.ToString();

        // Badge and frame are reset before choosing, since a reused row may still show the badge
        // from an earlier rank.
        FENRARIXHelper.SetActive(this.top_rank_img, false);
        FENRARIXHelper.SetActive(this.rank_frame, true);

        // With three sprites, rank 2 shows rank_sprites[1] at native size, while rank 4 finds no
        // match and keeps the frame.
        for (int i = 0; i < this.rank_sprites.Length; i++)
        {
            if (this.rank == i + 1)
            {
                FENRARIXHelper.SetActive(this.top_rank_img, true);
                FENRARIXHelper.SetActive(this.rank_frame, false);
                this.top_rank_img.sprite = this.rank_sprites[i];
                this.top_rank_img.SetNativeSize();
                break;
            }
        }
    }

    private void SetUserImage(Texture2D tx2d)
    {
        this.player_img.texture = tx2d;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
