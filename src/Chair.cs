/*
 * Drives one seat at a card table: it shows either the local player's layout or another player's
 * layout, and swaps between occupied, empty and own-seat states. ChairManager calls InitChair
 * once. It then calls SetPlayerData and Sit when someone takes the seat, and Stand when they
 * leave. Between those calls, turn, dealer, charm, score and chat methods animate widgets for the
 * current occupant. Most branches pick among three widget sets: the "my_" set for the local
 * player, the right-side set for seat pointers 1 to 5, and the left-side set for any other
 * pointer. Every iTween call in the class shares the m_htTween table, and Update drives the turn
 * countdown each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Chair : ResultPopupUnit {
    [Header("Effect Scaling")]
    public Effect_BouncyEffect chairObject;

    [Header("Card group : Content")]
    public GameObject cardGroupContent;

    [Header("UI Sit")]
    public GameObject sit_arrow_obj;

    /// <summary>
    /// Exactly one of these three tab objects is active after ShowChair: the local player's seat,
    /// another player's seat, or the empty seat.
    /// </summary>
    [Header("Group tab")]
    public GameObject my_selected_obj;
    public GameObject selected_obj;
    public GameObject unselected_obj;

    [Header("UI PLAYER")]
    public Image top_bar_frame_img;
    public Image bottom_bar_frame_img;
    public Image chair_frame_img;
    public GameObject profile_area_btn;
    public RawImage profile_img;
    public Image countdown_fill_img;
    public GameObject left_charm_equip_frame;
    public GameObject right_charm_equip_frame;
    public Image left_charm_equip_img;
    public Image right_charm_equip_img;
    public GameObject left_charm_area_btn;    
    public GameObject right_charm_area_btn;
    public TMP_Text name_txt;
    public TMP_Text buyin_txt;
    public GameObject dealer_obj;
    public GameObject countdown_frame_obj;
    public GameObject left_charm_btn;
    public GameObject right_charm_btn;

    [Header("UI ME")]
    public Image my_bottom_bar_frame_img;
    public Image mychair_frame_img;
    public GameObject my_profile_area_btn;
    public RawImage my_profile_img;
    public Image my_countdown_fill_img;
    public GameObject my_charm_btn;
    public Image my_charm_equip_img;
    public GameObject my_charm_equip_frame;
    public GameObject my_charm_area_btn;
    public TMP_Text my_buyin_txt;
    public GameObject my_dealer_obj;
    public GameObject my_countdown_frame_obj;

    [Header("Balloon chat")]
    public Effect_Scaling left_balloon_offset;
    public Effect_Scaling right_balloon_offset;
    public Effect_Scaling me_balloon_offset;
    public TMP_Text left_balloon_chat_txt;
    public TMP_Text right_balloon_chat_txt;
    public TMP_Text me_balloon_chat_txt;

    /// <summary>
    /// Lookup table of chat shortcuts and their TextMeshPro sprite replacements, read by
    /// GetCovertEmoMessage.
    /// </summary>
    public EmojiWordScriptObject emo_word_data;

    /// <summary>
    /// Seconds a chat balloon stays up after the latest message before HideBalloonChat runs.
    /// </summary>
    private float time_hide_balloon = 5f;

    //PRIVATE
    private ChairManager chairManager;

    private MovePath movePath;

    /// <summary>
    /// Countdown state read by Update: current_time counts down from max_time, and start_countdown
    /// gates the whole per-frame block.
    /// </summary>
    private bool start_countdown;
    private float current_time;	
	private float max_time;
    /// <summary>
    /// Shared iTween argument table. It is cleared before every use because Hashtable.Add throws on
    /// a key that is already present, and stale keys such as "delay" would leak into the next
    /// tween.
    /// </summary>
    private System.Collections.Hashtable m_htTween = new System.Collections.Hashtable();

    /// <summary>
    /// Target scales the charm widgets are reset to before each pop tween. Other players' charms
    /// sit at 0.45 and the local player's at 0.75.
    /// </summary>
    private Vector3 m_default_player_charm_scale = new Vector3(0.45f,0.45f,1f);
    private Vector3 m_default_player_charm_button_scale = new Vector3(1f,1f,1f);

    private Vector3 m_default_my_charm_button_scale = new Vector3(1f,1f,1f);
    private Vector3 m_default_my_charm_scale = new Vector3(0.75f,0.75f,1f);
    /// <summary>
    /// Charm of the current occupant. ShowChair checks it to choose between showing the equipped
    /// charm or the empty charm button.
    /// </summary>
    private ItemBO charm_equip;

    /// <summary>
    /// Seat position that picks the side layout: 1 to 5 uses the right-side charm and balloon
    /// widgets, and anything else uses the left side. Unlike Number, it can be changed after
    /// InitChair.
    /// </summary>
    private int currentChairPointer;
    public int CurrentChairPointer{
        get{
            return currentChairPointer;
        }
        set{
            currentChairPointer = value;
        }
    }

    /// <summary>
    /// Returns 0 while the seat is empty.
    /// </summary>
    public int UID{
        get{
            if(playerData == null)
                return 0;

            return playerData.uid;
        }
    }

	/// <summary>
	/// Fixed seat id from InitChair. It is the value OnClickSit reports to ChairManager.
	/// </summary>
	private int number;
	public int Number{
		get{
			return number;
		}
	}

    private bool isSitting;
    public bool IsSitting{
        get{
            return isSitting;
        }
    }

    private bool isShowTurn;
    public bool IsShowTurn{
        get{
            return isShowTurn;
        }
    }

    /// <summary>
    /// Reports false for an empty seat. SetDealer only changes the flag, and PopupDealer and
    /// HideDealer change what is shown.
    /// </summary>
    public bool IsDealer{
        get{
            if(playerData != null){
                return playerData.isDealer;
            }
            return false;
        }
    }

    /// <summary>
    /// Buy-in text colour captured in Awake before anything recolours it, so UpdateStatus can undo
    /// SetSpecialTextColor and SetNormalTextColor.
    /// </summary>
    private Color m_defultColor;

	// Use this for initialization
	protected override void Awake () {
        // Base setup runs first so the inherited widgets such as life_img are ready before they
        // are hidden below.
        base.Awake();
		if (chairManager == null) {
			chairManager = FindObjectOfType<ChairManager> ();
		}
		if (movePath == null) {
			movePath = GetComponent<MovePath> ();
		}	
        isSitting = false;

        // Both defaults must be captured here, before any recolouring or tweening. The arrow
        // position in particular has to be read before TweenArrowIcon, which both resets to it and
        // moves relative to it.
        m_defultColor = buyin_txt.color;
        m_default_localPos = sit_arrow_obj.transform.localPosition;

        // Starts with every occupant-specific widget hidden; ShowChair later turns on the set that
        // fits the seat state.
        FENRARIXHelper.SetActive(my_life_img.gameObject,false);
        FENRARIXHelper.SetActive(life_img.gameObject,false);

        //PLAYER
        FENRARIXHelper.SetActive(my_profile_area_btn,false);
        FENRARIXHelper.SetActive(profile_area_btn,false);
        FENRARIXHelper.SetActive(left_charm_btn,false);
        FENRARIXHelper.SetActive(right_charm_btn,false);
        FENRARIXHelper.SetActive(my_charm_btn,false);
        FENRARIXHelper.SetActive(my_charm_equip_img.gameObject,false);
        FENRARIXHelper.SetActive(left_charm_equip_img.gameObject,false);
        FENRARIXHelper.SetActive(right_charm_equip_img.gameObject,false);
        FENRARIXHelper.SetActive(left_charm_equip_frame,false);
        FENRARIXHelper.SetActive(right_charm_equip_frame,false);
        FENRARIXHelper.SetActive(left_charm_area_btn,false);
        FENRARIXHelper.SetActive(right_charm_area_btn,false);
        FENRARIXHelper.SetActive(my_charm_area_btn,false);

        FENRARIXHelper.SetActive(me_balloon_offset.gameObject,false);
        FENRARIXHelper.SetActive(left_balloon_offset.gameObject,false);
        FENRARIXHelper.SetActive(right_balloon_offset.gameObject,false);

        TweenArrowIcon();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (start_countdown) {
            // Fill fraction is remaining over total time; the *100 and *0.01 cancel out. With
            // max_time 10, after 2.5 seconds current_time is 7.5 and both bars show 0.75.
            current_time -= Time.deltaTime * 1.0f;

            float temp_tf = (current_time * 100 / max_time) * 0.01f;
            countdown_fill_img.fillAmount = temp_tf;
            my_countdown_fill_img.fillAmount = temp_tf;

            // At expiry only the frame belonging to the occupant's layout is hidden. isShowTurn
            // stays true, so a later HideTurn still runs and hides both frames.
            if (current_time <= 0) {
                start_countdown = false;

                if(playerData != null && playerData.isMe){
                    my_countdown_frame_obj.SetActive(false);
                }else{
                    countdown_frame_obj.SetActive(false);
                }
            }
        }
	}

    /// <summary>
    /// Sets the fixed seat number and the starting side pointer to the same value, then hands the
    /// path position to the inherited SetCurrentNode.
    /// </summary>
    public void InitChair(int chairNumber,int nodePosition) {
		number = chairNumber;
		CurrentChairPointer = chairNumber;
        SetCurrentNode(nodePosition);
    }

    /// <summary>
    /// Loads everything visual for a new occupant: profile picture, seat and bar sprites, special
    /// label and charm. It ends with UpdateStatus for name and buy-in. It does not toggle widget
    /// visibility; Sit and ShowChair do that.
    /// </summary>
    public void SetPlayerData(PlayerData playerData) {
        // Fallback seat asset name, used only when the player has no seat equipped.
        string seat_name_str = "seat_0";
        string bar_name_str = string.Empty;
        string bar_key_str = string.Empty;
        Sprite bar_sprite;

        this.playerData = playerData;
        if (this.playerData.isMe) {
            // For the local player on a Facebook account, the picture is requested under the key
            // "Me" at 256x256, and the loaded picture also replaces chair_frame_img's sprite.
            // Every other case keys the picture by uid.
            if(GameManager.Instance.AccountPlatform == AccountType.FACEBOOK){
                AssetGameManager.Instance.GetPicture("Me",256,256,playerData.pic_url,(Texture2D tx2d) => {
                    SetUserImage(tx2d);
                    chair_frame_img.sprite = FENRARIXHelper.ConvertTextureToSprite(tx2d);
                });
            }else{
                AssetGameManager.Instance.GetPicture(playerData.uid.ToString(),playerData.pic_url,(Texture2D tx2d) => {
                    SetUserImage(tx2d);
                });
            }
        } else {
            AssetGameManager.Instance.GetPicture(playerData.uid.ToString(),playerData.pic_url,(Texture2D tx2d) => {
                    SetUserImage(tx2d);
                });
        }

        // Equipped seats come from the asset game lookups, and unequipped seats come from the
        // resource lookups with "seat_0". The bar sprite key is the seat name prefixed with
        // "bar_", so "seat_3" gives "bar_seat_3".
        if (playerData.seat_equip != null) {
            if (this.playerData.isMe) {
                seat_name_str = playerData.seat_equip.asset_name;
                mychair_frame_img.sprite = AssetGameManager.Instance.GetAssetMyChairGame(seat_name_str);
                bar_key_str = "bar_" + seat_name_str;
                bar_sprite = AssetGameManager.Instance.GetAssetMyChairGame(bar_key_str);
                my_bottom_bar_frame_img.sprite = bar_sprite;
            } else {
                seat_name_str = playerData.seat_equip.asset_name;
                chair_frame_img.sprite = AssetGameManager.Instance.GetAssetChairGame(seat_name_str);
                bar_key_str = "bar_" + seat_name_str;
                bar_sprite = AssetGameManager.Instance.GetAssetChairGame(bar_key_str);
                top_bar_frame_img.sprite = bar_sprite;
                bottom_bar_frame_img.sprite = bar_sprite;
            } 
        } else {
            if (this.playerData.isMe) {
                mychair_frame_img.sprite = AssetGameManager.Instance.GetResourceSpriteMyChair(seat_name_str);
                bar_key_str = "bar_" + seat_name_str;
                bar_sprite = AssetGameManager.Instance.GetResourceSpriteMyChair(bar_key_str);
                my_bottom_bar_frame_img.sprite = bar_sprite;
            } else {
                chair_frame_img.sprite = AssetGameManager.Instance.GetResourceSpritePlayerChair(seat_name_str);
                bar_key_str = "bar_" + seat_name_str;
                bar_sprite = AssetGameManager.Instance.GetResourceSpritePlayerChair(bar_key_str);
                top_bar_frame_img.sprite = bar_sprite;
                bottom_bar_frame_img.sprite = bar_sprite;
            }
        }

        // A special label unit is fetched from ChairManager only when this chair has none yet,
        // parented under the matching content object, and kept hidden. A later occupant with a
        // different label name keeps the existing unit. With no label equipped, "label_1" is
        // fetched instead.
        if (playerData.special_label_equip != null) {
            if (this.playerData.isMe) {
                if (this.my_special_animevnt == null) {
                    my_special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
                    my_special_animevnt.gameObject.transform.SetParent(this.my_special_content.transform);
                    my_special_animevnt.transform.localPosition = Vector3.one;
                    my_special_animevnt.transform.localScale = Vector3.one;
                    my_special_animevnt.gameObject.SetActive(false);
                }
            } else {
                if (this.special_animevnt == null) {
                    special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
                    special_animevnt.gameObject.transform.SetParent(this.special_content.transform);
                    special_animevnt.transform.localPosition = Vector3.one;
                    special_animevnt.transform.localScale = Vector3.one;
                    special_animevnt.gameObject.SetActive(false);
                }
            }
        } else {
            if (this.playerData.isMe) {
                if (this.my_special_animevnt == null) {
                    my_special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
                    my_special_animevnt.gameObject.transform.SetParent(this.my_special_content.transform);
                    my_special_animevnt.transform.localPosition = Vector3.one;
                    my_special_animevnt.transform.localScale = Vector3.one;
                    my_special_animevnt.gameObject.SetActive(false);
                }
            } else {
                if (this.special_animevnt == null) {
                    special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
                    special_animevnt.gameObject.transform.SetParent(this.special_content.transform);
                    special_animevnt.transform.localPosition = Vector3.one;
                    special_animevnt.transform.localScale = Vector3.one;
                    special_animevnt.gameObject.SetActive(false);
                }
            }
        }

        // A null charm is skipped here; Stand has already cleared the previous occupant's charm.
        if (playerData.charm_equip != null) {
            SetCharm(playerData.charm_equip);
        }        

        UpdateStatus();
    }

    /// <summary>
    /// Changes only the data flag; the dealer icon is shown by PopupDealer and hidden by
    /// HideDealer.
    /// </summary>
    public void SetDealer(bool isDealer){
        if(playerData != null){
            playerData.isDealer = isDealer;
        }
    }

    /// <summary>
    /// The layout is chosen from the current playerData, so an empty seat or another player fills
    /// the 72x72 image and the local player fills the 112x112 one.
    /// </summary>
    public void SetUserImage(Texture tx) {
        if(playerData != null && playerData.isMe){
            my_profile_img.texture = tx;
            my_profile_img.rectTransform.sizeDelta = new Vector2(112f, 112f);
        }else{
            profile_img.texture = tx;
            profile_img.rectTransform.sizeDelta = new Vector2(72f, 72f);
        }
    }

    /// <summary>
    /// Both buy-in texts are recoloured because either layout may be the visible one. UpdateStatus
    /// later restores m_defultColor.
    /// </summary>
    public override void SetSpecialTextColor() {
        base.SetSpecialTextColor();
        my_buyin_txt.color = resultSpecialColor;
        buyin_txt.color = resultSpecialColor;
    }

    public override void SetNormalTextColor(){
        base.SetNormalTextColor();
        my_buyin_txt.color = resultNormalColor;
        buyin_txt.color = resultNormalColor;
    }

    /// <summary>
    /// Loads the charm icon into all three charm images at once (100x100 for the local layout,
    /// 85x85 for the sides), so whichever layout ShowChair enables already has it. A null item only
    /// clears the stored charm and leaves the old sprites in place.
    /// </summary>
    public void SetCharm(ItemBO itemBO){
        if(itemBO != null){
            charm_equip = itemBO;

            Sprite temSprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemBO.asset_name);
            my_charm_equip_img.sprite = temSprite;
            my_charm_equip_img.rectTransform.sizeDelta = new Vector2(100f,100f);
            
            left_charm_equip_img.sprite = temSprite;
            left_charm_equip_img.rectTransform.sizeDelta = new Vector2(85f,85f);

            right_charm_equip_img.sprite = temSprite;
            right_charm_equip_img.rectTransform.sizeDelta = new Vector2(85f,85f);
        }else{
            charm_equip = itemBO;
        }
    }

    /// <summary>
    /// Replaces the charm button with the equipped charm and pops it in. The frame grows from zero
    /// over 0.2 s, and the icon waits 0.3 s and grows over 0.3 s, so the whole pop ends at 0.6 s.
    /// Scales are reset before ScaleFrom because ScaleFrom animates toward the current scale.
    /// </summary>
    public void PopupCharm(){
        if(playerData != null && playerData.isMe){
            if(my_charm_equip_img != null){
                my_charm_btn.SetActive(false);

                my_charm_equip_img.transform.localScale = m_default_my_charm_scale;
                my_charm_equip_img.gameObject.SetActive(true);

                my_charm_equip_frame.transform.localScale = Vector3.one;
                my_charm_equip_frame.SetActive(true);

                // Stopping running tweens first keeps a repeated call from stacking scale tweens
                // on the same objects.
                iTween.Stop(my_charm_equip_frame.gameObject);
                iTween.Stop(my_charm_equip_img.gameObject);

                m_htTween.Clear();
                m_htTween.Add("x",0);
                m_htTween.Add("y",0);
                m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                m_htTween.Add("time",1.0 * 0.2);
                iTween.ScaleFrom(my_charm_equip_frame.gameObject,m_htTween);
                
                m_htTween.Clear();
                m_htTween.Add("x",0);
                m_htTween.Add("y",0);
                m_htTween.Add("easeType",iTween.EaseType.easeOutSine);
                m_htTween.Add("delay",1.0 * 0.3);
                m_htTween.Add("time",1.0f * 0.3f);
                iTween.ScaleFrom(my_charm_equip_img.gameObject,m_htTween); 
            }
        }else{
            // Same sequence on the right-side widgets for seat pointers 1 to 5.
            if(CurrentChairPointer >= 1 && CurrentChairPointer <= 5){
                if(right_charm_equip_img != null){
                    right_charm_btn.SetActive(false);
                    right_charm_equip_img.transform.localScale = m_default_player_charm_scale;
                    right_charm_equip_img.gameObject.SetActive(true);

                    right_charm_equip_frame.transform.localScale = Vector3.one;
                    right_charm_equip_frame.SetActive(true);

                    iTween.Stop(right_charm_equip_frame.gameObject);
                    iTween.Stop(right_charm_equip_img.gameObject);

                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                    m_htTween.Add("time",1.0 * 0.2);
                    iTween.ScaleFrom(right_charm_equip_frame.gameObject,m_htTween);
                    
                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutSine);
                    m_htTween.Add("delay",1.0f * 0.3f);
                    m_htTween.Add("time",1.0f * 0.3f);

                    iTween.ScaleFrom(right_charm_equip_img.gameObject,m_htTween); 
                }
            }else{
                // Same sequence on the left-side widgets for every other pointer.
                if(left_charm_equip_img != null){
                    left_charm_btn.SetActive(false);
                    left_charm_equip_img.transform.localScale = m_default_player_charm_scale;
                    left_charm_equip_img.gameObject.SetActive(true);

                    left_charm_equip_frame.transform.localScale = Vector3.one;
                    left_charm_equip_frame.SetActive(true);

                    iTween.Stop(left_charm_equip_frame.gameObject);
                    iTween.Stop(left_charm_equip_img.gameObject);

                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                    m_htTween.Add("time",1.0 * 0.2);
                    iTween.ScaleFrom(left_charm_equip_frame.gameObject,m_htTween);
                    
                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutSine);
                    m_htTween.Add("delay",1.0 * 0.3);
                    m_htTween.Add("time",1.0f * 0.3f);

                    iTween.ScaleFrom(left_charm_equip_img.gameObject,m_htTween); 
                }
            }
        }
    }

    /// <summary>
    /// Reverse of PopupCharm: the charm frame shrinks to zero over 0.2 s with ScaleTo, then after
    /// 0.3 s the empty charm button grows in from zero. The equip image scale is reset but its
    /// active state is left unchanged.
    /// </summary>
    public void PopupCharmButton(){
        if(playerData != null && playerData.isMe){
            if(my_charm_equip_img != null){
                my_charm_btn.transform.localScale = m_default_my_charm_button_scale;
                my_charm_btn.SetActive(true);

                my_charm_equip_img.transform.localScale = m_default_my_charm_scale;

                my_charm_equip_frame.transform.localScale = Vector3.one;
    
                m_htTween.Clear();
                m_htTween.Add("x",0);
                m_htTween.Add("y",0);
                m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                m_htTween.Add("time",1.0 * 0.2);
                iTween.ScaleTo(my_charm_equip_frame.gameObject,m_htTween);
                
                m_htTween.Clear();
                m_htTween.Add("x",0);
                m_htTween.Add("y",0);
                m_htTween.Add("easeType",iTween.EaseType.easeOutSine);
                m_htTween.Add("delay",1.0 * 0.3);
                m_htTween.Add("time",1.0f * 0.3f);
                iTween.ScaleFrom(my_charm_btn.gameObject,m_htTween); 
            }
        }else{
            // Right-side widgets for pointers 1 to 5, left side otherwise, matching PopupCharm.
            if(CurrentChairPointer >= 1 && CurrentChairPointer <= 5){
                if(right_charm_equip_img != null){
                    right_charm_btn.transform.localScale = m_default_player_charm_button_scale;
                    right_charm_btn.SetActive(true);
                    right_charm_equip_img.transform.localScale = m_default_player_charm_scale;

                    right_charm_equip_frame.transform.localScale = Vector3.one;

                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                    m_htTween.Add("time",1.0 * 0.2);
                    iTween.ScaleTo(right_charm_equip_frame.gameObject,m_htTween);
                    
                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutSine);
                    m_htTween.Add("delay",1.0f * 0.3f);
                    m_htTween.Add("time",1.0f * 0.3f);
                    iTween.ScaleFrom(right_charm_btn.gameObject,m_htTween); 
                }
            }else{
                if(left_charm_equip_img != null){
                    left_charm_btn.transform.localScale = m_default_player_charm_button_scale;
                    left_charm_btn.SetActive(true);
                    left_charm_equip_img.transform.localScale = m_default_player_charm_scale;

                    left_charm_equip_frame.transform.localScale = Vector3.one;

                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                    m_htTween.Add("time",1.0 * 0.2);
                    iTween.ScaleTo(left_charm_equip_frame.gameObject,m_htTween);
                    
                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutSine);
                    m_htTween.Add("delay",1.0 * 0.3);
                    m_htTween.Add("time",1.0f * 0.3f);
                    iTween.ScaleFrom(left_charm_btn.gameObject,m_htTween); 
                }
            }
        }
    }

    private void HideCharmButton(){
        FENRARIXHelper.SetActive(left_charm_btn,false);
        FENRARIXHelper.SetActive(right_charm_btn,false);
        FENRARIXHelper.SetActive(my_charm_btn,false);
    }

    private void HideCharmImage(){
        FENRARIXHelper.SetActive(my_charm_equip_frame,false);
        FENRARIXHelper.SetActive(right_charm_equip_img,false);
        FENRARIXHelper.SetActive(right_charm_equip_frame,false);
        FENRARIXHelper.SetActive(left_charm_equip_img,false);
        FENRARIXHelper.SetActive(left_charm_equip_frame,false);
    }

    /// <summary>
    /// Ensures a special label unit exists with the same rules as SetPlayerData, then lets the base
    /// class show the score. If the score card's doubleReward is above 1 (for example 2), it pops
    /// the double frame after the given delay; otherwise it hides the double frames for the
    /// occupant's layout.
    /// </summary>
    public override void ShowScore(float delay) {
        if (playerData != null && playerData.special_label_equip != null) {
            if (playerData.isMe) {
                if (this.my_special_animevnt == null) {
                    my_special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
                    my_special_animevnt.gameObject.transform.SetParent(this.my_special_content.transform);
                    my_special_animevnt.transform.localPosition = Vector3.one;
                    my_special_animevnt.transform.localScale = Vector3.one;
                    my_special_animevnt.gameObject.SetActive(false);
                }
            } else {
                if (this.special_animevnt == null) {
                    special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
                    special_animevnt.gameObject.transform.SetParent(this.special_content.transform);
                    special_animevnt.transform.localPosition = Vector3.one;
                    special_animevnt.transform.localScale = Vector3.one;
                    special_animevnt.gameObject.SetActive(false);
                }
            }
        } else if (playerData != null) {
            if (playerData.isMe) {
                if (this.my_special_animevnt == null) {
                    my_special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
                    my_special_animevnt.gameObject.transform.SetParent(this.my_special_content.transform);
                    my_special_animevnt.transform.localPosition = Vector3.one;
                    my_special_animevnt.transform.localScale = Vector3.one;
                    my_special_animevnt.gameObject.SetActive(false);
                }
            } else {
                if (this.special_animevnt == null) {
                    special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
                    special_animevnt.gameObject.transform.SetParent(this.special_content.transform);
                    special_animevnt.transform.localPosition = Vector3.one;
                    special_animevnt.transform.localScale = Vector3.one;
                    special_animevnt.gameObject.SetActive(false);
                }
            }
        }

        // Without a score card nothing is shown and the double frames are left as they were.
        if(scoreCard != null){
            base.ShowScore(delay);

            if(scoreCard.doubleReward > 1){
                ShowDouble();
                if(playerData != null && playerData.isMe){
                    my_doubleFrame_obj.transform.localScale = Vector3.one;
                    my_doubleFrame_obj.SetActive(true);

                    m_htTween.Clear();
                    m_htTween.Add("x",0);
                    m_htTween.Add("y",0);
                    m_htTween.Add("delay",delay);
                    m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                    m_htTween.Add("time",1.0 * 0.3);
                    iTween.ScaleFrom(my_doubleFrame_obj.gameObject,m_htTween);
                    my_doubleFrame_obj.SetActive(true);
                }else{
                    // For pointers 1 to 5 the double frame used here is the left one, while
                    // PopupCharm uses the right-side widgets for the same range.
                    if(CurrentChairPointer >= 1 && CurrentChairPointer <= 5){
                        doubleFrame_left_obj.transform.localScale = Vector3.one;
                        doubleFrame_left_obj.SetActive(true);

                        m_htTween.Clear();
                        m_htTween.Add("x",0);
                        m_htTween.Add("y",0);
                        m_htTween.Add("delay",delay);
                        m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                        m_htTween.Add("time",1.0 * 0.3);
                        iTween.ScaleFrom(doubleFrame_left_obj.gameObject,m_htTween);
                        doubleFrame_left_obj.SetActive(true);
                    }else{
                        doubleFrame_right_obj.transform.localScale = Vector3.one;
                        doubleFrame_right_obj.SetActive(true);
                        
                        m_htTween.Clear();
                        m_htTween.Add("x",0);
                        m_htTween.Add("y",0);
                        m_htTween.Add("delay",delay);
                        m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
                        m_htTween.Add("time",1.0 * 0.3);
                        iTween.ScaleFrom(doubleFrame_right_obj.gameObject,m_htTween);
                        doubleFrame_right_obj.SetActive(true);
                    } 
                }
                
                // isShowDouble is inherited state; it is only ever set true here, never reset.
                if(!isShowDouble){
                    isShowDouble = true;
                }
            }else{
                if(playerData != null && playerData.isMe){
                    my_doubleFrame_obj.SetActive(false);
                }else{
                    doubleFrame_left_obj.SetActive(false);
                    doubleFrame_right_obj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Puts the score card's name into both buy-in texts, replacing the buy-in amount until
    /// UpdateStatus or ShowBuyinDetail writes the amount back.
    /// </summary>
    public override void ShowScoreDetail() {
        base.ShowScoreDetail();
        if (scoreCard != null) {
            buyin_txt.text = string.Empty + scoreCard.name;
            my_buyin_txt.text = string.Empty + scoreCard.name;
        }
    }

	public override void ShowBuyinDetail(){
		base.ShowBuyinDetail();
        if(playerData!= null){
            // Both texts are written so the value is right whichever layout is visible.
            my_buyin_txt.text = string.Empty +  FENRARIXHelper.ConvertShortCurrency(playerData.buyin, 4, true);
            buyin_txt.text = string.Empty +  FENRARIXHelper.ConvertShortCurrency(playerData.buyin, 4, true);
		}
    }

    /// <summary>
    /// Restores the default look: name, original buy-in colour and buy-in amount. Because
    /// ShowBuyinDetail runs last, any score name shown by ShowScoreDetail is overwritten.
    /// </summary>
    public void UpdateStatus() {
        if (playerData != null){
            name_txt.text = playerData.name;
        }
        buyin_txt.color = m_defultColor;
        my_buyin_txt.color = m_defultColor;
        ShowBuyinDetail();
    }

    /// <summary>
    /// The bounce plays only on the transition from empty to sitting; calling again just refreshes
    /// status and layout.
    /// </summary>
    public void Sit() {
        if (!isSitting) {
            isSitting = true;
            chairObject.Call();
        }
        UpdateStatus();
        ShowChair();
    }

    /// <summary>
    /// Drops all occupant references so SetPlayerData starts clean, clears both profile textures,
    /// and runs Clear before ShowChair switches to the empty-seat layout.
    /// </summary>
    public void Stand() {
        playerData = null;
        scoreCard = null;
        charm_equip = null;
        profile_img.texture = null;
        my_profile_img.texture = null;
        isSitting = false;
		Clear ();
        ShowChair();
    }

    /// <summary>
    /// Clamps negative amounts to 0 (for example -50 becomes 0) but does not refresh the text. A
    /// caller must follow with UpdateStatus or ShowBuyinDetail to show the new value.
    /// </summary>
    public void UpdateBuyin(int buyin) {
        if(playerData != null){
            playerData.buyin = buyin;

            if (playerData.buyin < 0) {
                playerData.buyin = 0;
            }
        }
    }

    /// <summary>
    /// Stores the bet with the same clamp to 0, then refreshes status.
    /// </summary>
    public void UpdateBetChip(int betChip) {
        if(playerData != null){
            playerData.cost = betChip;

            if (playerData.cost < 0) {
                playerData.cost = 0;
            }
            UpdateStatus();
        }
    }

    /// <summary>
    /// Resets the icon to full scale before ScaleFrom so the pop always ends at scale 1, even if an
    /// earlier tween left it part-way.
    /// </summary>
    public void PopupDealer() {
        if(playerData != null && playerData.isMe){
            my_dealer_obj.transform.localScale = Vector3.one;
            my_dealer_obj.SetActive(true);

            m_htTween.Clear();
            m_htTween.Add("x",0);
            m_htTween.Add("y",0);
            m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
            m_htTween.Add("time",1.0 * 0.3);
            iTween.ScaleFrom(my_dealer_obj.gameObject,m_htTween);
        }else{
            dealer_obj.transform.localScale = Vector3.one;
            dealer_obj.SetActive(true);

            m_htTween.Clear();
            m_htTween.Add("x",0);
            m_htTween.Add("y",0);
            m_htTween.Add("easeType",iTween.EaseType.easeOutQuart);
            m_htTween.Add("time",1.0 * 0.3);
            iTween.ScaleFrom(dealer_obj.gameObject,m_htTween);
        }
    }

    /// <summary>
    /// Starts a turn timer of the given seconds. Only the player fill bar is reset to 1 here; the
    /// local player's bar catches up on the next Update. A time of 0 gives a zero max_time, which
    /// the fill calculation in Update divides by.
    /// </summary>
    public void OpenCountdownTurn(int time) {
        current_time = time;
        max_time = time;

        countdown_fill_img.fillAmount = 1.0f;
        // Both countdown frames are turned on regardless of layout; Update's expiry branch turns
        // off only the one matching the occupant.
        countdown_frame_obj.SetActive(true);

        my_countdown_frame_obj.SetActive(true);

        this.isShowTurn = true;
        start_countdown = true;
    }

    /// <summary>
    /// Does nothing unless a turn was opened, so repeated calls are harmless. It stops the timer
    /// and hides both countdown frames.
    /// </summary>
    public void HideTurn() {
        if(isShowTurn){
            this.isShowTurn = false;
            start_countdown = false;
            
            countdown_frame_obj.SetActive(false);
            my_countdown_frame_obj.SetActive(false);
        }
    }

	/// <summary>
	/// Runs Clear and then UpdateStatus, so name, buy-in text and colour return to the defaults
	/// after a result.
	/// </summary>
	public void HideResult () {
        Clear();
        UpdateStatus();
	}

    public override void Clear(){
        base.Clear();
    }

    /// <summary>
    /// Scale is reset to 1 so that the next PopupDealer, which tweens from zero to the current
    /// scale, ends at full size.
    /// </summary>
    public void HideDealer() {
        my_dealer_obj.transform.localScale = Vector3.one;
        my_dealer_obj.SetActive(false);

        dealer_obj.transform.localScale = Vector3.one;
        dealer_obj.SetActive(false);
    }

    /// <summary>
    /// Sets widget visibility for the three seat states: local occupant, other occupant, or empty.
    /// Within an occupied seat, charm_equip picks between the equipped-charm frame and the empty
    /// charm button, and the pointer picks left or right.
    /// </summary>
    public void ShowChair(){
        if(isSitting){
            if(playerData != null && playerData.isMe){
                my_selected_obj.SetActive(true);
                selected_obj.SetActive(false);
                unselected_obj.SetActive(false);

                FENRARIXHelper.SetActive(my_profile_area_btn,true);
                FENRARIXHelper.SetActive(profile_area_btn,false);
                
                    if(charm_equip != null){
                        FENRARIXHelper.SetActive(my_charm_btn,false);
                        FENRARIXHelper.SetActive(my_charm_equip_img.gameObject,true);
                        FENRARIXHelper.SetActive(my_charm_equip_frame,true);
                    }else{
                        FENRARIXHelper.SetActive(my_charm_btn,true);
                        FENRARIXHelper.SetActive(my_charm_equip_img.gameObject,false);
                        FENRARIXHelper.SetActive(my_charm_equip_frame,false);
                    }

                FENRARIXHelper.SetActive(right_charm_btn,false);
                FENRARIXHelper.SetActive(left_charm_btn,false);

                FENRARIXHelper.SetActive(left_charm_equip_frame,false);
                FENRARIXHelper.SetActive(right_charm_equip_frame,false);
                FENRARIXHelper.SetActive(left_charm_equip_img.gameObject,false);
                FENRARIXHelper.SetActive(right_charm_equip_img.gameObject,false);

                FENRARIXHelper.SetActive(my_charm_area_btn,true);
                FENRARIXHelper.SetActive(left_charm_area_btn,false);
                FENRARIXHelper.SetActive(right_charm_area_btn,false);
            }else{
                my_selected_obj.SetActive(false);
                selected_obj.SetActive(true);
                unselected_obj.SetActive(false);

                FENRARIXHelper.SetActive(my_profile_area_btn,false);
                FENRARIXHelper.SetActive(profile_area_btn,true);

                FENRARIXHelper.SetActive(my_charm_btn,false);
                FENRARIXHelper.SetActive(my_charm_equip_img.gameObject,false);
                FENRARIXHelper.SetActive(my_charm_equip_frame,false);

                FENRARIXHelper.SetActive(my_charm_area_btn,false);
                // Other players at pointers 1 to 5 get right-side charm widgets; all other
                // pointers use the left side.
                if(CurrentChairPointer >= 1 && CurrentChairPointer <= 5){
                    FENRARIXHelper.SetActive(left_charm_area_btn,false);
                    FENRARIXHelper.SetActive(right_charm_area_btn,true);

                    if(charm_equip != null){
                        FENRARIXHelper.SetActive(left_charm_btn,false);
                        FENRARIXHelper.SetActive(right_charm_btn,false);

                        FENRARIXHelper.SetActive(left_charm_equip_frame,false);
                        FENRARIXHelper.SetActive(right_charm_equip_frame,true);

                        FENRARIXHelper.SetActive(left_charm_equip_img.gameObject,false);
                        FENRARIXHelper.SetActive(right_charm_equip_img.gameObject,true);
                    }else{
                        FENRARIXHelper.SetActive(left_charm_btn,false);
                        FENRARIXHelper.SetActive(right_charm_btn,true);

                        FENRARIXHelper.SetActive(left_charm_equip_frame,false);
                        FENRARIXHelper.SetActive(right_charm_equip_frame,false);
                        
                        FENRARIXHelper.SetActive(left_charm_equip_img.gameObject,false);
                        FENRARIXHelper.SetActive(right_charm_equip_img.gameObject,false);
                    }
                }else{
                    FENRARIXHelper.SetActive(left_charm_area_btn,true);
                    FENRARIXHelper.SetActive(right_charm_area_btn,false);

                    if(charm_equip != null){
                        FENRARIXHelper.SetActive(left_charm_btn,false);
                        FENRARIXHelper.SetActive(right_charm_btn,false);

                        FENRARIXHelper.SetActive(left_charm_equip_frame,true);
                        FENRARIXHelper.SetActive(right_charm_equip_frame,false);

                        FENRARIXHelper.SetActive(left_charm_equip_img.gameObject,true);
                        FENRARIXHelper.SetActive(right_charm_equip_img.gameObject,false);
                    }else{
                        FENRARIXHelper.SetActive(left_charm_btn,true);
                        FENRARIXHelper.SetActive(right_charm_btn,false);

                        FENRARIXHelper.SetActive(left_charm_equip_frame,false);
                        FENRARIXHelper.SetActive(right_charm_equip_frame,false);
                        
                        FENRARIXHelper.SetActive(left_charm_equip_img.gameObject,false);
                        FENRARIXHelper.SetActive(right_charm_equip_img.gameObject,false);
                    }
                }
            }
        }else{
            my_selected_obj.SetActive(false);
            selected_obj.SetActive(false);
            unselected_obj.SetActive(true);

            FENRARIXHelper.SetActive(my_profile_area_btn,false);
            FENRARIXHelper.SetActive(profile_area_btn,false);

            FENRARIXHelper.SetActive(my_charm_btn,false);
            FENRARIXHelper.SetActive(my_charm_equip_img.gameObject,false);
            FENRARIXHelper.SetActive(my_charm_equip_frame,false);

            FENRARIXHelper.SetActive(right_charm_btn,false);
            FENRARIXHelper.SetActive(left_charm_btn,false);

            FENRARIXHelper.SetActive(left_charm_equip_frame,false);
            FENRARIXHelper.SetActive(right_charm_equip_frame,false);
            FENRARIXHelper.SetActive(left_charm_equip_img.gameObject,false);
            FENRARIXHelper.SetActive(right_charm_equip_img.gameObject,false);

            FENRARIXHelper.SetActive(my_charm_area_btn,false);
            FENRARIXHelper.SetActive(left_charm_area_btn,false);
            FENRARIXHelper.SetActive(right_charm_area_btn,false);
        }
    }

    /// <summary>
    /// Unlike ShowChair's empty state, this also hides the unselected tab, so the seat disappears
    /// entirely. It does nothing while someone is sitting.
    /// </summary>
    public void HideChair(){
		if (!isSitting) {
            my_selected_obj.SetActive(false);
            selected_obj.SetActive(false);
            unselected_obj.SetActive(false);

			if (my_profile_area_btn != null) {
				my_profile_area_btn.SetActive (false);
			}
            if (profile_area_btn != null) {
                profile_area_btn.SetActive(false);
            }
            if (my_charm_btn != null) {
				my_charm_btn.SetActive (false);
			}
			if (right_charm_btn != null) {
				right_charm_btn.SetActive (false);
			}
            if (left_charm_btn != null) {
                left_charm_btn.SetActive(false);
            }
            if (left_charm_area_btn != null) {
                left_charm_area_btn.gameObject.SetActive(false);
            }
            if (right_charm_area_btn != null) {
                right_charm_area_btn.gameObject.SetActive(false);
            }
            if (my_charm_area_btn != null) {
				my_charm_area_btn.gameObject.SetActive (false);
			}
			if(my_charm_equip_frame != null){
				my_charm_equip_frame.SetActive (false);
			}
            if(left_charm_equip_frame != null){
                left_charm_equip_frame.SetActive(false);
            }
			if(right_charm_equip_frame != null){
                right_charm_equip_frame.SetActive(false);
			}
		}
    }

    /// <summary>
    /// Replaces each shortcut with a TextMeshPro sprite tag, in list order. For example, a shortcut
    /// ":)" with asset "emoji" and code 3 becomes &lt;sprite="emoji" index=3&gt;. Later entries
    /// also search text produced by earlier ones, so list order matters. A null emo_word_data
    /// throws when the loop starts.
    /// </summary>
    public string GetCovertEmoMessage(string message){
        string temMessage = message;
        foreach(EmojiWord emo_word in emo_word_data.emojiWordList){
            temMessage = temMessage.Replace(emo_word.shortCut,"<sprite=\"" + emo_word.spriteAssetName + "\" index=" + emo_word.spriteCode + ">");
        }
        return temMessage;
    }

    /// <summary>
    /// Shows the converted message in the balloon for the occupant's layout and hides the other two
    /// balloons.
    /// </summary>
    public void PopupBalloonChat(string message) {
        message = GetCovertEmoMessage(message);
 
        if(playerData != null && playerData.isMe){
            FENRARIXHelper.SetActive(this.me_balloon_offset.gameObject,true);
            this.me_balloon_offset.ScaleIn();

            FENRARIXHelper.SetActive(this.left_balloon_offset.gameObject,false);
            FENRARIXHelper.SetActive(this.right_balloon_offset.gameObject,false);
            me_balloon_chat_txt.text = message;
        }else{
            if(CurrentChairPointer >= 1 && CurrentChairPointer <= 5){
                FENRARIXHelper.SetActive(this.me_balloon_offset.gameObject,false);
                FENRARIXHelper.SetActive(this.left_balloon_offset.gameObject,false);
                FENRARIXHelper.SetActive(this.right_balloon_offset.gameObject,true);
                this.right_balloon_offset.ScaleIn();

                right_balloon_chat_txt.text = message;
            }else{
                FENRARIXHelper.SetActive(this.me_balloon_offset.gameObject,false);
                FENRARIXHelper.SetActive(this.left_balloon_offset.gameObject,true);
                FENRARIXHelper.SetActive(this.right_balloon_offset.gameObject,false);
                this.left_balloon_offset.ScaleIn();

                left_balloon_chat_txt.text = message;
            }
        }

        // Cancelling first restarts the 5-second hide timer, so a quick second message stays up a
        // full 5 seconds instead of vanishing with the first. Invoke finds the method by name, so
        // renaming HideBalloonChat breaks the timer without a compile error.
        CancelInvoke("HideBalloonChat");
        Invoke("HideBalloonChat",time_hide_balloon);
    }

    /// <summary>
    /// The balloon for the current layout is set active before ScaleOut so its close animation can
    /// run on an active object. The other two balloons are switched off immediately.
    /// </summary>
    public void HideBalloonChat() {
        if(playerData != null && playerData.isMe){
            FENRARIXHelper.SetActive(this.me_balloon_offset.gameObject,true);
            FENRARIXHelper.SetActive(this.left_balloon_offset.gameObject,false);
            FENRARIXHelper.SetActive(this.right_balloon_offset.gameObject,false);
            this.me_balloon_offset.ScaleOut();
        }else{
            if(CurrentChairPointer >= 1 && CurrentChairPointer <= 5){
                FENRARIXHelper.SetActive(this.me_balloon_offset.gameObject,false);
                FENRARIXHelper.SetActive(this.left_balloon_offset.gameObject,false);
                FENRARIXHelper.SetActive(this.right_balloon_offset.gameObject,true);
                this.right_balloon_offset.ScaleOut();
            }else{
                FENRARIXHelper.SetActive(this.me_balloon_offset.gameObject,false);
                FENRARIXHelper.SetActive(this.left_balloon_offset.gameObject,true);
                FENRARIXHelper.SetActive(this.right_balloon_offset.gameObject,false);
                this.left_balloon_offset.ScaleOut();
            }
        }
    }

    private Vector3 m_default_localPos;
     /// <summary>
     /// Makes the sit arrow bob forever: it moves 10 units up in local space over 0.5 s and back
     /// with pingPong.
     /// </summary>
     private void TweenArrowIcon(){
        // Stopping and resetting to the captured position first means the +10 target is measured
        // from the resting spot, not from wherever a running tween left the arrow.
        iTween.Stop(sit_arrow_obj.gameObject);
        sit_arrow_obj.transform.localPosition = m_default_localPos;
        sit_arrow_obj.gameObject.SetActive(true);
        m_htTween.Clear();
        m_htTween.Add("y",sit_arrow_obj.transform.localPosition.y + 10f);
        m_htTween.Add("isLocal",true);
        m_htTween.Add("looptype","pingPong");
        m_htTween.Add("easeType",iTween.EaseType.easeOutSine);
        m_htTween.Add("time",0.5);
        iTween.MoveTo(sit_arrow_obj.gameObject,m_htTween);
    }


#region BUTTON
    /// <summary>
    /// Reports the fixed seat Number rather than CurrentChairPointer, so the manager always
    /// receives the seat's own id.
    /// </summary>
    public void OnClickSit() {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button",false);
        chairManager.OnClickSelect(number);
    }

    public void OnClickedOpenProfile(){
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button",false);
        if(playerData != null){
            // Does nothing beyond the click sound for an empty seat.
            chairManager.OnClickedOpenProfile(1,playerData.uid);
        }
    }

    public void OnClickedOpenCharmMenu(){
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button",false);
        if(playerData != null){
            // Same call as OnClickedOpenProfile except the first argument is 2 instead of 1.
            chairManager.OnClickedOpenProfile(2,playerData.uid);
        }
    }
#endregion
}
