/*
 * Displays one incoming gift as an on-screen popup with the sender's avatar, seat frame, item
 * icon, quantity and combo count. SetData fills the visuals, Show makes the popup visible and
 * starts a countdown that Update decrements each frame, and when the countdown reaches zero an
 * iTween fade-out runs whose completion callback clears the popup and notifies the VJGiftManager
 * found in Awake. Moves between the transforms stored by SetMovePosition are tweened by Move,
 * MoveIn and MoveOut, so SetMovePosition must come first. UpdateAlpha drives the opacity of all
 * seven graphics together during every fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VJGiftPopup : MonoBehaviour
{
    public int Queue
    {
        get
        {
            return this.queue;
        }
        set
        {
            this.queue = value;
        }
    }

    public bool IsMoving
    {
        get
        {
            return this.isMoving;
        }
    }

    public bool IsShow
    {
        get
        {
            return this.isShow;
        }
    }

    /// <summary>
    /// Clear does not reset this, so OnFinished can still pass the last gift to the manager after
    /// clearing.
    /// </summary>
    public GiftPopupData giftPopupData { get; set; }

    public void SetData(GiftPopupData giftPopup)
    {
        // The sprite and picture loads are skipped only when uid, seat asset name and the item
        // reference all match; the object casts force a reference comparison rather than any
        // overloaded equality on the item type.
        if (this.giftPopupData != null && this.giftPopupData.uid == giftPopup.uid && (object)this.giftPopupData.itemBO == (object)giftPopup.itemBO && this.giftPopupData.seat_equip_asset_name == giftPopup.seat_equip_asset_name)
        {
            this.giftPopupData = giftPopup;
        }
        else
        {
            this.giftPopupData = giftPopup;
            if (!string.IsNullOrEmpty(this.giftPopupData.seat_equip_asset_name))
            {
                this.player_frame.sprite = AssetGameManager.Instance.GetAssetChairGame(this.giftPopupData.seat_equip_asset_name);
            }
            else
            {
                // An empty or null seat asset name falls back to the "seat_0" resource sprite.
                string seatLevel = "seat_0";
                this.player_frame.sprite = AssetGameManager.Instance.GetResourceSpritePlayerChair(seatLevel);
            }
            // The picture arrives through a callback, so the avatar texture may be set after this
            // method has already returned.
            AssetGameManager.Instance.GetPicture(this.giftPopupData.uid.ToString(), this.giftPopupData.pic_url, delegate(Texture2D tx2d)
            {
                this.SetUserImage(tx2d);
            });
            this.item_img.sprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(giftPopup.itemBO.asset_name);
            this.item_img.SetNativeSize();
        }
        // The counters and texts are refreshed on both branches, so a repeated gift from the same
        // sender still updates its combo and quantity.
        this.m_combo = giftPopup.combo;
        this.m_qty = giftPopup.itemBO.amount;
        this.name_txt.text = string.Empty + FENRARIXHelper.FormatShortName(giftPopup.player_name, 11);
        this.qty_txt.text = "x" + FENRARIXHelper.ConvertCurrency(this.m_qty);
        this.combo_popup_text.text = "x" + FENRARIXHelper.ConvertCurrency(this.m_combo);
        // The combo badge stays hidden here; only PopupCombo decides whether to show it.
        FENRARIXHelper.SetActive(this.combo_popup_obj, false);
        FENRARIXHelper.ScalingFormText(this.qty_txt);
    }

    public void SetUserImage(Texture tx)
    {
        this.player_rwimg.texture = tx;
    }

    private void Awake()
    {
        this.vjGiftManager = FindObjectOfType<VJGiftManager>();
    }

    /// <summary>
    /// The popup starts hidden, with no combo badge or particle, until Show is called.
    /// </summary>
    private void Start()
    {
        this.content.SetActive(false);
        FENRARIXHelper.SetActive(this.combo_popup_obj, false);
        FENRARIXHelper.SetActive(this.combo_particle, false);
    }
    private void Update()
    {
        if (this.IsShow)
        {
            // The countdown is in seconds: after Retime sets it to 5, at 60 frames per second it
            // reaches zero after about 300 frames. Calling Retime again while the popup is shown
            // extends the display.
            if (this.m_limit_show_time > 0f)
            {
                this.m_limit_show_time -= Time.deltaTime * 1f;
            }
            else
            {
                // isShow is cleared before the fade starts, so the fade-out is started only once
                // per Show.
                this.isShow = false;
                this.TweenFadeOut();
            }
        }
    }

    public void SetMovePosition(Transform startPosition, Transform destinationPosition)
    {
        this.startPosition = startPosition;
        this.destinationPosition = destinationPosition;
    }

    /// <summary>
    /// Returns the popup to its idle state: hidden, fully opaque, queue 0 and no stored positions.
    /// SetMovePosition is therefore needed again before the next move.
    /// </summary>
    public void Clear()
    {
        this.queue = 0;
        this.startPosition = null;
        this.destinationPosition = null;
        this.content.SetActive(false);
        this.isShow = false;
        this.isMoving = false;
        this.player_rwimg.color = new Color(1f, 1f, 1f, 1f);
        this.name_txt.color = new Color(1f, 1f, 1f, 1f);
        this.qty_txt.color = new Color(1f, 1f, 1f, 1f);
        this.item_img.color = new Color(1f, 1f, 1f, 1f);
        this.tab_bar.color = new Color(1f, 1f, 1f, 1f);
        this.player_frame.color = new Color(1f, 1f, 1f, 1f);
        this.player_panel.color = new Color(1f, 1f, 1f, 1f);
    }

    public void DefualtPosition()
    {
        // This reads startPosition, so it needs a SetMovePosition call since the last Clear.
        base.gameObject.transform.localPosition = this.startPosition.localPosition;
    }

    public void Retime()
    {
        this.m_limit_show_time = this.limit_show_time;
    }

    public void ResetAmount()
    {
        this.vjGiftManager.ResetAmount(this.giftPopupData);
    }

    public void Move()
    {
        // Full opacity is restored first because stopping a running fade can leave the graphics
        // partly transparent.
        this.player_rwimg.color = new Color(1f, 1f, 1f, 1f);
        this.name_txt.color = new Color(1f, 1f, 1f, 1f);
        this.qty_txt.color = new Color(1f, 1f, 1f, 1f);
        this.item_img.color = new Color(1f, 1f, 1f, 1f);
        this.player_frame.color = new Color(1f, 1f, 1f, 1f);
        this.tab_bar.color = new Color(1f, 1f, 1f, 1f);
        this.player_panel.color = new Color(1f, 1f, 1f, 1f);
        // Stopping the running tweens on this object first keeps an earlier move or fade from
        // competing with the new one.
        iTween.Stop(base.gameObject);
        this.TweenMove();
    }

    public void MoveIn()
    {
        iTween.Stop(base.gameObject);
        this.TweenFadein();
        this.TweenMove();
    }

    /// <summary>
    /// The fade-out's completion runs OnFinished, which calls ResetAmount again, so the manager
    /// receives this gift's ResetAmount both here and when the fade ends.
    /// </summary>
    public void MoveOut()
    {
        iTween.Stop(base.gameObject);
        this.TweenFadeOut();
        this.TweenMove();
        this.ResetAmount();
    }

    public void PopupCombo()
    {
        Hashtable hashtable = new Hashtable();
        FENRARIXHelper.SetActive(this.qty_txt, true);
        this.qty_txt.transform.localScale = Vector3.one;
        hashtable.Clear();
        // ScaleFrom with x and y at 0 grows the text from zero to its current scale; easeOutBack
        // gives a short overshoot over 0.3 seconds.
        hashtable.Add("x", 0);
        hashtable.Add("y", 0);
        hashtable.Add("delay", 0);
        hashtable.Add("easeType", iTween.EaseType.easeOutBack);
        hashtable.Add("time", 0.3f);
        hashtable.Add("islocal", true);
        iTween.ScaleFrom(this.qty_txt.gameObject, hashtable);
        // The combo badge only appears from a combo of 2 upward. Turning the particle object off
        // and on again restarts its effect on each combo.
        if (this.m_combo > 1)
        {
            this.combo_particle.SetActive(false);
            this.combo_particle.SetActive(true);
            this.combo_popup_obj.transform.localScale = Vector3.one;
            FENRARIXHelper.SetActive(this.combo_popup_obj, true);
            hashtable.Clear();
            hashtable.Add("x", 0);
            hashtable.Add("y", 0);
            hashtable.Add("delay", 0);
            hashtable.Add("easeType", iTween.EaseType.easeOutBack);
            hashtable.Add("time", 0.2f);
            hashtable.Add("islocal", true);
            iTween.ScaleFrom(this.combo_popup_obj.gameObject, hashtable);
        }
        else
        {
            FENRARIXHelper.SetActive(this.combo_popup_obj, false);
        }
    }

    public void Show()
    {
        this.isShow = true;
        this.content.SetActive(true);
        this.Retime();
    }

    /// <summary>
    /// isMoving is set here and cleared only by Clear. The move takes 0.2 seconds, works in local
    /// coordinates and reports completion through a message named OnFinishedMove sent to this
    /// object.
    /// </summary>
    private void TweenMove()
    {
        this.isMoving = true;
        Hashtable hashtable = new Hashtable();
        hashtable.Add("x", this.destinationPosition.localPosition.x);
        hashtable.Add("y", this.destinationPosition.localPosition.y);
        hashtable.Add("delay", 0);
        hashtable.Add("easeType", iTween.EaseType.linear);
        hashtable.Add("time", 0.2f);
        hashtable.Add("islocal", true);
        hashtable.Add("oncompletetarget", base.gameObject);
        hashtable.Add("oncomplete", "OnFinishedMove");
        iTween.MoveTo(base.gameObject, hashtable);
    }

    private void TweenFadein()
    {
        Hashtable hashtable = new Hashtable();
        // Every graphic is set to transparent before the tween starts, so nothing flashes at full
        // opacity before the first UpdateAlpha call.
        this.player_rwimg.color = new Color(1f, 1f, 1f, 0f);
        this.name_txt.color = new Color(1f, 1f, 1f, 0f);
        this.qty_txt.color = new Color(1f, 1f, 1f, 0f);
        this.item_img.color = new Color(1f, 1f, 1f, 0f);
        this.tab_bar.color = new Color(1f, 1f, 1f, 0f);
        this.player_panel.color = new Color(1f, 1f, 1f, 0f);
        this.player_frame.color = new Color(1f, 1f, 1f, 0f);
        this.player_rwimg.gameObject.SetActive(true);
        hashtable.Add("from", 0);
        hashtable.Add("to", 1);
        hashtable.Add("time", 0.1f);
        hashtable.Add("easeType", iTween.EaseType.linear);
        hashtable.Add("onupdatetarget", base.gameObject);
        // iTween invokes the callback by its name, so renaming UpdateAlpha would silently stop the
        // fade.
        hashtable.Add("onupdate", "UpdateAlpha");
        iTween.ValueTo(base.gameObject, hashtable);
    }

    private void TweenFadeOut()
    {
        Hashtable hashtable = new Hashtable();
        this.player_rwimg.color = new Color(1f, 1f, 1f, 1f);
        this.name_txt.color = new Color(1f, 1f, 1f, 1f);
        this.qty_txt.color = new Color(1f, 1f, 1f, 1f);
        this.item_img.color = new Color(1f, 1f, 1f, 1f);
        this.tab_bar.color = new Color(1f, 1f, 1f, 1f);
        this.player_panel.color = new Color(1f, 1f, 1f, 1f);
        this.player_frame.color = new Color(1f, 1f, 1f, 1f);
        this.player_rwimg.gameObject.SetActive(true);
        hashtable.Add("from", 1);
        hashtable.Add("to", 0);
        hashtable.Add("time", 0.1f);
        hashtable.Add("easeType", iTween.EaseType.linear);
        hashtable.Add("onupdatetarget", base.gameObject);
        hashtable.Add("onupdate", "UpdateAlpha");
        hashtable.Add("oncompletetarget", base.gameObject);
        // When the 0.1 second fade ends, OnFinished resets the popup and informs the manager.
        hashtable.Add("oncomplete", "OnFinished");
        iTween.ValueTo(base.gameObject, hashtable);
    }

    /// <summary>
    /// Receives each value iTween produces between the from and to bounds (0 to 1 or 1 to 0) and
    /// applies it to all seven graphics.
    /// </summary>
    private void UpdateAlpha(float alpha)
    {
        this.player_rwimg.color = new Color(1f, 1f, 1f, alpha);
        this.name_txt.color = new Color(1f, 1f, 1f, alpha);
        this.qty_txt.color = new Color(1f, 1f, 1f, alpha);
        this.item_img.color = new Color(1f, 1f, 1f, alpha);
        this.tab_bar.color = new Color(1f, 1f, 1f, alpha);
        this.player_panel.color = new Color(1f, 1f, 1f, alpha);
        this.player_frame.color = new Color(1f, 1f, 1f, alpha);
    }
    private void OnFinished()
    {
        // Clear runs before the manager is notified, so the manager sees this popup already hidden
        // and idle.
        this.Clear();
        this.vjGiftManager.OnPopupFadeOut();
        this.ResetAmount();
    }
    [Header("UI")]
    public GameObject content;
    public Image player_frame;
    public Image tab_bar;
    public Image player_panel;
    public RawImage player_rwimg;
    public Text name_txt;
    public Text qty_txt;
    public Image item_img;
    public Image combo_popup_obj;
    public Text combo_popup_text;
    [Header("Particle")]
    public GameObject combo_particle;
    [Header("Sprite")]
    public Sprite nm_frame_sp;
    public Sprite vip_frame_sp;
    public Sprite top_frame_sp;
    /// <summary>
    /// The Queue property reads and writes this same public field.
    /// </summary>
    public int queue;
    private bool isMoving;
    private bool isShow;
    private VJGiftManager vjGiftManager;
    private Transform startPosition;
    private Transform destinationPosition;
    /// <summary>
    /// Full display time in seconds, copied into m_limit_show_time by Retime.
    /// </summary>
    private float limit_show_time = 5f;
    private float m_limit_show_time;
    private int m_combo;
    private int m_qty;
}
