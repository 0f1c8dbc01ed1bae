/*
 * Drives one seat at a card table, with two parallel sets of widgets: one for other players and
 * one prefixed "my_" for the local player, chosen by playerData.isMe. A seat gets its number from
 * InitChair, is filled by SetPlayerData (picture, chair sprites, label unit, charm, text), and is
 * then shown or hidden through Sit, Stand and ShowChair, which read isSitting and charm_equip. A
 * turn timer runs in Update from the values set by OpenCountdownTurn until it runs out or
 * HideTurn, PauseCountdown or Stand stop it. Result display builds on the base class: ShowScore
 * first makes sure a special label unit exists, then shows the score and any double-reward frame,
 * and HideResult returns the text to the buy-in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VJRoomChair : ResultPopupUnit {

	[Header("Card group : Content")]
	public GameObject cardGroupContent;

	// ui property
	[Header("Group tab")]
	public GameObject selected_obj;
	public GameObject mySelected_obj;


    [Header("UI PLAYER")]
	public Image top_bar_frame;
	public Image bottom_bar_frame;
	public Image chair_frame;
	public RawImage profile_img;
	public GameObject charm_btn;
	public Image countdown_fill_img;
	public GameObject charm_equip_frame;
	public GameObject charm_area_btn;
	public Image charm_equip_img;
	public TMP_Text name_txt;
	public TMP_Text detail_txt;
	public GameObject countdown_frame_obj;

	[Header("UI ME")]
	public Image my_bottom_bar_frame;
	public Image my_chair_frame;
	public RawImage my_profile_img;
	public GameObject my_charm_btn;
	public Image my_countdown_fill_img;
	public GameObject my_charm_equip_frame;
	public GameObject my_charm_area_btn;
	public Image my_charm_equip_img;
	public TMP_Text my_detail_txt;
	public GameObject my_countdown_frame_obj;

	/// <summary>
	/// Found in the scene during Awake if not assigned, and used to hand out special label units,
	/// so a VJChairManager must exist before SetPlayerData or ShowScore runs.
	/// </summary>
	private VJChairManager chairManager;
	/// <summary>
	/// One table reused for every iTween call in this class, and cleared before each tween so keys
	/// from the previous tween don't carry over.
	/// </summary>
	private Hashtable m_htTween = new Hashtable();

	/// <summary>
	/// Every charm icon is forced to this size after its sprite is swapped, so icons of any source
	/// size fill the same box.
	/// </summary>
	private Vector2 m_default_charm_img_size = new Vector2(120, 120);
	/// <summary>
	/// Starting scales for the charm image in PopupCharm; the local player's seat uses the larger
	/// 0.75 against 0.45 for others.
	/// </summary>
	private Vector3 m_default_player_charm_scale = new Vector3(0.45f, 0.45f, 1);
	private Vector3 m_default_my_charm_scale = new Vector3(0.75f, 0.75f, 1);

	private ItemBO charm_equip;

	private bool start_countdown;
	private float current_time;
	private float max_time;
	/// <summary>
	/// Text color captured in Awake; UpdateStatus puts it back after the result colors have been
	/// applied.
	/// </summary>
	private Color m_defultColor;
	private Vector3 m_default_localPos;

	public int number;
	public int Number
    {
        get { return number; }
    }

	private bool isSitting;
	public bool IsSitting
    {
        get { return isSitting; }
    }

	/// <summary>
	/// Returns 0 while the seat is empty, so callers can compare against 0 instead of checking
	/// playerData.
	/// </summary>
	public int UID
    {
        get
        {
			if(playerData == null)
            {
				return 0;
            }

			return playerData.uid;
        }

    }

	private bool isShowTurn;
	public bool IsShowTurn
    {
        get { return isShowTurn; }
    }

	/// <summary>
	/// False for an empty seat as well as for a player who is not the dealer.
	/// </summary>
	public bool IsDealer
    {
        get
        {
			if(playerData != null)
            {
				return playerData.isDealer;
            }

			return false;
        }
    }

	/// <summary>
	/// Stores the starting text color and hides the selection frames and every charm widget of both
	/// sets, so an unused seat starts blank until ShowChair decides what to show.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		if (chairManager == null)
		{
			chairManager = GameObject.FindObjectOfType<VJChairManager>();
		}

		FENRARIXHelper.SetActive(selected_obj.gameObject, false);
		FENRARIXHelper.SetActive(mySelected_obj, false);

		isSitting = false;

		m_defultColor = detail_txt.color;

		// charm
		FENRARIXHelper.SetActive(charm_btn, false);
		FENRARIXHelper.SetActive(charm_equip_frame, false);
		FENRARIXHelper.SetActive(charm_equip_img, false);
		FENRARIXHelper.SetActive(charm_area_btn, false);

		FENRARIXHelper.SetActive(my_charm_btn, false);
		FENRARIXHelper.SetActive(my_charm_equip_frame, false);
		FENRARIXHelper.SetActive(my_charm_equip_img, false);
		FENRARIXHelper.SetActive(my_charm_area_btn, false);
	}


	void Start()
	{
	}

	void Update()
	{
		// The fill runs from 1 down to 0 as time passes; with max_time 10 and 2.5 seconds gone,
		// current_time is 7.5 and the fill is (7.5 * 100 / 10) * 0.01 = 0.75.
		if (start_countdown)
		{
			current_time -= Time.deltaTime * 1;
			float cal_val = (current_time * 100 / max_time) * 0.01f;
			countdown_fill_img.fillAmount = cal_val;
			my_countdown_fill_img.fillAmount = cal_val;

			// On timeout only the frame of the set matching isMe is hidden, and isShowTurn stays
			// true until HideTurn is called.
			if (current_time <= 0)
			{
				start_countdown = false;

				if (playerData != null && playerData.isMe)
				{
					FENRARIXHelper.SetActive(my_countdown_frame_obj, false);
				}
				else
				{
					FENRARIXHelper.SetActive(countdown_frame_obj, false);
				}
			}
		}
	}

	public void InitChair(int chairNumber)
	{
		number = chairNumber;
	}

	/// <summary>
	/// playerData must not be null, since it is read without a check. The picture is loaded through
	/// a callback that calls SetPlayerImage when the texture arrives, so the image may appear after
	/// this method has returned.
	/// </summary>
	public void SetPlayerData(PlayerData playerData)
	{
		Sprite frameSprite;
		string spriteName = "seat_0";
		string spriteBarName = string.Empty;

		this.playerData = playerData;

		this.current_play_life = playerData.play_life;

		if (this.playerData.isMe)
		{
			// The local player on a Facebook account is fetched under the key "Me" at 256 by 256;
			// every other case is keyed by the player's uid as text.
			if (GameManager.Instance.AccountPlatform == AccountType.FACEBOOK)
			{
				AssetGameManager.Instance.GetPicture("Me", 256,256, playerData.pic_url, (Texture2D tx2d) =>
				{
					SetPlayerImage(tx2d);
				});
			}
			else
			{
				AssetGameManager.Instance.GetPicture(playerData.uid.ToString(), playerData.pic_url, (Texture2D tx2d) =>
				{
					SetPlayerImage(tx2d);
				});
			}
		}
		else
		{
			AssetGameManager.Instance.GetPicture(playerData.uid.ToString(), playerData.pic_url, (Texture2D tx2d) =>
			{
				SetPlayerImage(tx2d);
			});
		}

		// The chair sprite name comes from the equipped seat or falls back to "seat_0", and the
		// bar sprite adds the "bar_" prefix, so the default gives "bar_seat_0". Other players get
		// the same bar sprite on both top and bottom bars, while the local player has only a
		// bottom bar.
		if (playerData.seat_equip != null)
		{
			if (this.playerData.isMe)
			{
				spriteName = playerData.seat_equip.asset_name;
				my_chair_frame.sprite = AssetGameManager.Instance.GetAssetMyChairGame(spriteName);

				spriteBarName = "bar_" + spriteName;
				frameSprite = AssetGameManager.Instance.GetAssetMyChairGame(spriteBarName);
				my_bottom_bar_frame.sprite = frameSprite;
			}
			else
			{
				spriteName = playerData.seat_equip.asset_name;
				chair_frame.sprite = AssetGameManager.Instance.GetAssetChairGame(spriteName);

				spriteBarName = "bar_" + spriteName;
				frameSprite = AssetGameManager.Instance.GetAssetChairGame(spriteBarName);
				bottom_bar_frame.sprite = frameSprite;
				top_bar_frame.sprite = frameSprite;
			}
		}
		else
		{
			if (this.playerData.isMe)
			{
				my_chair_frame.sprite = AssetGameManager.Instance.GetResourceSpriteMyChair(spriteName);
				spriteBarName = "bar_" + spriteName;
				frameSprite = AssetGameManager.Instance.GetResourceSpriteMyChair(spriteBarName);
				my_bottom_bar_frame.sprite = frameSprite;
			}
			else
			{
				chair_frame.sprite = AssetGameManager.Instance.GetResourceSpritePlayerChair(spriteName);

				spriteBarName = "bar_" + spriteName;
				frameSprite = AssetGameManager.Instance.GetResourceSpritePlayerChair(spriteBarName);
				bottom_bar_frame.sprite = frameSprite;
				top_bar_frame.sprite = frameSprite;
			}
		}

		// special effect
		if (playerData.special_label_equip != null)
		{
			if(this.playerData.isMe)
            {
				my_special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
				my_special_animevnt.gameObject.transform.SetParent(my_special_content.transform);
				my_special_animevnt.transform.localPosition = Vector3.one;
				my_special_animevnt.transform.localScale = Vector3.one;
				my_special_animevnt.gameObject.SetActive(false);
			}
            else
            {
				special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
				special_animevnt.gameObject.transform.SetParent(special_content.transform);
				special_animevnt.transform.localPosition = Vector3.one;
				special_animevnt.transform.localScale = Vector3.one;
				special_animevnt.gameObject.SetActive(false);
			}
		}
		else
		{
			if (this.playerData.isMe)
			{
				if (my_special_animevnt == null)
				{
					my_special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
					my_special_animevnt.gameObject.transform.SetParent(my_special_content.transform);
					my_special_animevnt.transform.localPosition = Vector3.one;
					my_special_animevnt.transform.localScale = Vector3.one;
					my_special_animevnt.gameObject.SetActive(false);
				}
			}
			else
			{
				if (special_animevnt == null)
				{
					special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
					special_animevnt.gameObject.transform.SetParent(special_content.transform);
					special_animevnt.transform.localPosition = Vector3.one;
					special_animevnt.transform.localScale = Vector3.one;
					special_animevnt.gameObject.SetActive(false);
				}
			}
		}

		// The charm is only set when one is equipped; charm_equip is reset to null by Clear, which
		// Stand and HideResult call.
		if (playerData.charm_equip != null)
		{
			SetCharm(playerData.charm_equip);
		}

		// Refreshes the name and buy-in text, but does not change which widgets are visible; Sit
		// or ShowChair does that.
		UpdateStatus();
	}

	/// <summary>
	/// The same sprite goes to both the player and local-player images, so whichever set ShowChair
	/// turns on already holds the icon.
	/// </summary>
	public void SetCharm(ItemBO itemBO)
	{
		charm_equip = itemBO;

		Sprite spr = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemBO.asset_name);
		charm_equip_img.sprite = spr;
		charm_equip_img.rectTransform.sizeDelta = m_default_charm_img_size;

		my_charm_equip_img.sprite = spr;
		my_charm_equip_img.rectTransform.sizeDelta = m_default_charm_img_size;
	}

    /// <summary>
    /// Reads isMe when the texture arrives rather than when it was requested, so a seat that has
    /// emptied by then writes to profile_img.
    /// </summary>
    public void SetPlayerImage(Texture tx)
    {
        if (this.playerData != null && this.playerData.isMe == true)
        {
			my_profile_img.texture = tx;
		}
        else
        {
			profile_img.texture = tx;
		}
	}

	/// <summary>
	/// Copies only cost and buyin from the given player and clamps negatives to 0, so a cost of -50
	/// is stored as 0. On an empty seat the call does nothing.
	/// </summary>
	public void UpdateBetChip(PlayerData player)
	{
		if (this.playerData != null)
		{
			playerData.cost = player.cost;
			playerData.buyin = player.buyin;

			if (playerData.cost < 0)
			{
				playerData.cost = 0;
			}

			if (playerData.buyin < 0)
			{
				playerData.buyin = 0;
			}

			UpdateStatus();
		}
	}

	/// <summary>
	/// Resets only the cost; buyin and the shown text stay as they are apart from UpdateStatus
	/// redrawing them.
	/// </summary>
	public void ClearBetChip()
    {
		if(playerData != null)
        {
			playerData.cost = 0;
			UpdateStatus();
		}
	}

	/// <summary>
	/// ScaleFrom with x and y of 0 makes each object grow from nothing to the scale set just
	/// before. The frame pops over 0.2 seconds, then the icon starts after a 0.3 second delay, once
	/// the frame has settled.
	/// </summary>
	public void PopupCharm()
	{
		if (playerData != null && playerData.isMe)
		{
			if (my_charm_equip_img != null)
			{
				my_charm_equip_img.transform.localScale = m_default_my_charm_scale;
				my_charm_equip_img.gameObject.SetActive(true);

				my_charm_equip_frame.transform.localScale = Vector3.one;
				my_charm_equip_frame.SetActive(true);

				m_htTween.Clear();
				m_htTween.Add("x", 0);
				m_htTween.Add("y", 0);
				m_htTween.Add("easeType", iTween.EaseType.easeOutElastic);
				m_htTween.Add("time", 0.2);
				// iTween calls HideCharmButton by name on this object when the frame tween starts,
				// and OnFinishMove when the icon tween ends; other players' seats get neither
				// call.
				m_htTween.Add("onstart", "HideCharmButton");
				m_htTween.Add("onstarttarget", gameObject);
				iTween.ScaleFrom(my_charm_equip_frame.gameObject, m_htTween);

				m_htTween.Clear();
				m_htTween.Add("x", 0);
				m_htTween.Add("y", 0);
				m_htTween.Add("easeType", iTween.EaseType.linear);
				m_htTween.Add("delay", 0.3);
				m_htTween.Add("time", 0.3f);
				m_htTween.Add("oncompletetarget", this.gameObject);
				m_htTween.Add("oncomplete", "OnFinishMove");
				iTween.ScaleFrom(my_charm_equip_img.gameObject, m_htTween);
			}
		}
		else
		{
			if (charm_equip_img != null)
			{
				charm_equip_img.transform.localScale = m_default_player_charm_scale;
				charm_equip_img.gameObject.SetActive(true);

				charm_equip_frame.transform.localScale = Vector3.one;
				charm_equip_frame.gameObject.SetActive(true);

				m_htTween.Clear();
				m_htTween.Add("x", 0);
				m_htTween.Add("y", 0);
				m_htTween.Add("easeType", iTween.EaseType.easeOutElastic);
				m_htTween.Add("time", 0.2);
				iTween.ScaleFrom(charm_equip_frame.gameObject, m_htTween);


				m_htTween.Clear();
				m_htTween.Add("x", 0);
				m_htTween.Add("y", 0);
				m_htTween.Add("easeType", iTween.EaseType.linear);
				m_htTween.Add("delay", 0.3);
				m_htTween.Add("time", 0.3f);
				iTween.ScaleFrom(charm_equip_img.gameObject, m_htTween);
			}
		}
	}

	/// <summary>
	/// The detail text shows the buy-in in short currency form on both sets; the color is reset
	/// even on an empty seat.
	/// </summary>
	public void UpdateStatus()
	{
		if (this.playerData != null)
		{
			name_txt.text = playerData.name;
			
			detail_txt.text = FENRARIXHelper.ConvertShortCurrency(playerData.buyin, 4, true);
			my_detail_txt.text = FENRARIXHelper.ConvertShortCurrency(playerData.buyin, 4, true);
		}

		detail_txt.color = m_defultColor;
		my_detail_txt.color = m_defultColor;
	}

	public void Sit()
	{
		isSitting = true;
		UpdateStatus();
		ShowChair();
	}

	/// <summary>
	/// Clears player, life and score card, then Clear resets charm_equip, so that ShowChair, with
	/// isSitting now false, hides every selection and charm widget.
	/// </summary>
	public void Stand()
	{
		playerData = null;
		current_play_life = 0;
		scoreCard = null;

		profile_img.texture = null;

        isSitting = false;

		Clear();
		ShowChair();
	}

	/// <summary>
	/// For a seated player, the matching set shows its charm area; an equipped charm shows its
	/// frame and image, otherwise the empty charm button shows. Every charm widget of the other set
	/// is hidden.
	/// </summary>
	public void ShowChair()
	{
		if (isSitting)
		{
			if(playerData != null && playerData.isMe)
            {
				FENRARIXHelper.SetActive(mySelected_obj, true);
				FENRARIXHelper.SetActive(selected_obj, false);

				// charm
				if (charm_equip != null)
				{
					FENRARIXHelper.SetActive(my_charm_btn, false);
					FENRARIXHelper.SetActive(my_charm_equip_frame, true);
					FENRARIXHelper.SetActive(my_charm_equip_img, true);
					FENRARIXHelper.SetActive(my_charm_area_btn, true);
				}
				else
				{
					FENRARIXHelper.SetActive(my_charm_btn, true);
					FENRARIXHelper.SetActive(my_charm_equip_frame, false);
					FENRARIXHelper.SetActive(my_charm_equip_img, false);
					FENRARIXHelper.SetActive(my_charm_area_btn, true);
				}
				FENRARIXHelper.SetActive(charm_btn, false);
				FENRARIXHelper.SetActive(charm_equip_frame, false);
				FENRARIXHelper.SetActive(charm_equip_img, false);
				FENRARIXHelper.SetActive(charm_area_btn, false);
			}
            else
            {
				FENRARIXHelper.SetActive(mySelected_obj, false);
				FENRARIXHelper.SetActive(selected_obj, true);

				// charm
				if (charm_equip != null)
				{
					FENRARIXHelper.SetActive(charm_btn, false);
					FENRARIXHelper.SetActive(charm_equip_frame, true);
					FENRARIXHelper.SetActive(charm_equip_img, true);
					FENRARIXHelper.SetActive(charm_area_btn, true);
				}
				else
				{
					FENRARIXHelper.SetActive(charm_btn, true);
					FENRARIXHelper.SetActive(charm_equip_frame, false);
					FENRARIXHelper.SetActive(charm_equip_img, false);
					FENRARIXHelper.SetActive(charm_area_btn, true);
				}

				FENRARIXHelper.SetActive(my_charm_btn, false);
				FENRARIXHelper.SetActive(my_charm_equip_frame, false);
				FENRARIXHelper.SetActive(my_charm_equip_img, false);
				FENRARIXHelper.SetActive(my_charm_area_btn, false);
			}

            ShowLife();
		}
        else
        {
			FENRARIXHelper.SetActive(mySelected_obj, false);
			FENRARIXHelper.SetActive(selected_obj, false);
			FENRARIXHelper.SetActive(charm_btn, false);
			FENRARIXHelper.SetActive(charm_equip_frame, false);
			FENRARIXHelper.SetActive(charm_equip_img, false);
			FENRARIXHelper.SetActive(charm_area_btn, false);

			FENRARIXHelper.SetActive(my_charm_btn, false);
			FENRARIXHelper.SetActive(my_charm_equip_frame, false);
			FENRARIXHelper.SetActive(my_charm_equip_img, false);
			FENRARIXHelper.SetActive(my_charm_area_btn, false);
        }
	}

	/// <summary>
	/// Running tweens on both selection frames are stopped first, so repeated calls restart the pop
	/// instead of stacking. Nothing happens when the seat is empty.
	/// </summary>
	public void PopupChair()
	{
		if (isSitting)
		{
			if (playerData != null && playerData.isMe)
			{
				iTween.Stop(selected_obj.gameObject);
				iTween.Stop(mySelected_obj.gameObject);
				mySelected_obj.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
				mySelected_obj.gameObject.SetActive(true);

				Hashtable param = new Hashtable();
				param.Add("x", 0);
				param.Add("y", 0);
				param.Add("delay", 0.1f);
				param.Add("easeType", iTween.EaseType.easeOutElastic);
				param.Add("time", 0.3);
				iTween.ScaleFrom(mySelected_obj.gameObject, param);
			}
			else
            {
				iTween.Stop(selected_obj.gameObject);
				iTween.Stop(mySelected_obj.gameObject);
				selected_obj.transform.localScale = new Vector3(1f, 1f, 1f);
				selected_obj.gameObject.SetActive(true);

				Hashtable param = new Hashtable();
				param.Add("x", 0);
				param.Add("y", 0);
				param.Add("delay", 0.1f);
				param.Add("easeType", iTween.EaseType.easeOutElastic);
				param.Add("time", 0.3);
				iTween.ScaleFrom(selected_obj.gameObject, param);
			}

		}
	}

	/// <summary>
	/// Both sets of countdown frames are turned on, with the fill reset to full; time is in
	/// seconds, since Update takes Time.deltaTime away from it.
	/// </summary>
	public void OpenCountdownTurn(int time)
	{
		current_time = time;
		max_time = time;
		countdown_fill_img.fillAmount = 1.0f;
		countdown_frame_obj.SetActive(true);

		my_countdown_fill_img.fillAmount = 1.0f;
		my_countdown_frame_obj.SetActive(true);

		isShowTurn = true;
		start_countdown = true;
	}

	/// <summary>
	/// Does nothing unless a turn was opened, so calling it twice is harmless.
	/// </summary>
	public void HideTurn()
	{
		if (isShowTurn)
		{
			isShowTurn = false;
			start_countdown = false;
			countdown_frame_obj.SetActive(false);
			my_countdown_frame_obj.SetActive(false);
		}
	}

	/// <summary>
	/// Pause and continue only flip the flag and keep current_time, so the fill resumes where it
	/// stopped.
	/// </summary>
	public void ContinueCountdown()
    {
		start_countdown = true;
	}

	public void PauseCountdown()
    {
		start_countdown = false;
    }

	/// <summary>
	/// Clear comes first so the charm is dropped, then UpdateStatus puts the buy-in text and
	/// default color back in place of the score card name.
	/// </summary>
	public void HideResult()
    {
		Clear();
		UpdateStatus();
	}

	public override void Clear()
	{
		base.Clear();

		charm_equip = null;
	}

	/// <summary>
	/// Applies the base class's result colors to both detail texts; UpdateStatus later resets them
	/// to the color stored in Awake.
	/// </summary>
	public override void SetSpecialTextColor()
    {
		base.SetSpecialTextColor();

		detail_txt.color = resultSpecialColor;
		my_detail_txt.color = resultSpecialColor;
	}

	public override void SetNormalTextColor()
    {
		base.SetNormalTextColor();

		detail_txt.color = resultNormalColor;
		my_detail_txt.color = resultNormalColor;
	}

    /// <summary>
    /// The label unit is only fetched here if SetPlayerData left none, with the equipped label or
    /// "label_1" as fallback. The rest needs a score card.
    /// </summary>
    public override void ShowScore(float delay)
    {
		if(playerData != null && playerData.special_label_equip != null)
        {
			if(playerData.isMe)
            {
				if(my_special_animevnt == null)
                {
					my_special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
					my_special_animevnt.gameObject.transform.SetParent(my_special_content.transform);
					my_special_animevnt.transform.localPosition = Vector3.one;
					my_special_animevnt.transform.localScale = Vector3.one;
					my_special_animevnt.gameObject.SetActive(false);
				}
			}
            else
            {
				if (special_animevnt == null)
				{
					special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
					special_animevnt.gameObject.transform.SetParent(special_content.transform);
					special_animevnt.transform.localPosition = Vector3.one;
					special_animevnt.transform.localScale = Vector3.one;
					special_animevnt.gameObject.SetActive(false);
				}
			}
        }
        else if (playerData != null)
        {
			if (playerData.isMe)
			{
				if (my_special_animevnt == null)
				{
					my_special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
					my_special_animevnt.gameObject.transform.SetParent(my_special_content.transform);
					my_special_animevnt.transform.localPosition = Vector3.one;
					my_special_animevnt.transform.localScale = Vector3.one;
					my_special_animevnt.gameObject.SetActive(false);
				}
			}
			else
			{
				if (special_animevnt == null)
				{
					special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
					special_animevnt.gameObject.transform.SetParent(special_content.transform);
					special_animevnt.transform.localPosition = Vector3.one;
					special_animevnt.transform.localScale = Vector3.one;
					special_animevnt.gameObject.SetActive(false);
				}
			}
		}

		if (scoreCard != null)
        {
			base.ShowScore(delay);

			// A doubleReward above 1 shows a frame; a value of exactly 1 hides the frames of the
			// matching set.
			if (scoreCard.doubleReward > 1)
			{
				ShowDouble();

				if (playerData != null && playerData.isMe)
				{
					my_doubleFrame_obj.transform.localScale = Vector3.one;
					my_doubleFrame_obj.SetActive(true);

					m_htTween.Clear();
					m_htTween.Add("x", 0);
					m_htTween.Add("y", 0);
					m_htTween.Add("delay", delay);
					m_htTween.Add("easeType", iTween.EaseType.easeOutElastic);
					m_htTween.Add("time", 0.3);
					iTween.ScaleFrom(my_doubleFrame_obj.gameObject, m_htTween);

					my_doubleFrame_obj.SetActive(true);
				}
				else
				{
					// Seats 6 to 9 use the left frame and all others the right, so seat 7 gets the
					// left frame and seat 2 the right.
					if (number >= 6 && number <= 9)
					{
						doubleFrame_left_obj.transform.localScale = Vector3.one;
						doubleFrame_left_obj.SetActive(true);

						m_htTween.Clear();
						m_htTween.Add("x", 0);
						m_htTween.Add("y", 0);
						m_htTween.Add("delay", delay);
						m_htTween.Add("easeType", iTween.EaseType.easeOutElastic);
						m_htTween.Add("time", 0.3);
						iTween.ScaleFrom(doubleFrame_left_obj.gameObject, m_htTween);

						doubleFrame_left_obj.SetActive(true);
					}
					else
					{
						doubleFrame_right_obj.transform.localScale = Vector3.one;
						doubleFrame_right_obj.SetActive(true);

						m_htTween.Clear();
						m_htTween.Add("x", 0);
						m_htTween.Add("y", 0);
						m_htTween.Add("delay", delay);
						m_htTween.Add("easeType", iTween.EaseType.easeOutElastic);
						m_htTween.Add("time", 0.3);
						iTween.ScaleFrom(doubleFrame_right_obj.gameObject, m_htTween);

						doubleFrame_right_obj.SetActive(true);
					}
				}

				if (isShowDouble == false)
				{
					isShowDouble = true;
				}
			}
			else
			{
				if (playerData != null && playerData.isMe)
				{
					my_doubleFrame_obj.SetActive(false);
				}
				else
				{
					doubleFrame_left_obj.SetActive(false);
					doubleFrame_right_obj.SetActive(false);
				}
			}
		}
    }

    /// <summary>
    /// String concatenation with string.Empty turns a null card name into an empty string, so the
    /// text is never set to null.
    /// </summary>
    public override void ShowScoreDetail()
    {
        base.ShowScoreDetail();

		if(scoreCard != null)
        {
			detail_txt.text = string.Empty + scoreCard.name;

			my_detail_txt.text = string.Empty + scoreCard.name;
		}
	}
}
