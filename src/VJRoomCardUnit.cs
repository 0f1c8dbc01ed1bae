/*
 * Drives one playing card's image on the table. It stores which seat and slot the card belongs to
 * and uses iTween to move it from wherever it sits into a face-down hold slot or a face-up open
 * slot taken from a HandCard. It can then flip the card to show its front sprite, and later send
 * it back to a deck transform and reset itself. A caller sets the back sprite, then calls SetData
 * (seat, slot order, HandCard, delay), then SetCard (card and front sprite), then MoveCard or
 * Replacement, and FlipCard once the card should be shown. Progress is reported through two
 * UnityEvents, move-success and flip-success, which fire from iTween completion callbacks; iTween
 * reaches those callbacks and Invoke reaches Display by method name, so renaming them silently
 * breaks the chain. Most slot lookups depend on handCard.qty: 2 selects the two-card arrays and
 * any other value selects the three-card arrays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VJRoomCardUnit : MonoBehaviour
{
    // =================================== OFFSET ========================================
    //ตำแหน่งด้านบนในกรณีเรียง3ใบ
    public const float POSITION_ONE_OFFSETX   = 0;
    public const float POSITION_TWO_OFFSETX   = 0;
    public const float POSITION_THREE_OFFSETX = 0;

    public const float POSITION_ONE_OFFSETY   = 0;
    public const float POSITION_TWO_OFFSETY   = 0;
    public const float POSITION_THREE_OFFSETY = 0;

    // =================================== OBJECT ========================================    
    private VJCardManager cardManager;

    /// <summary>
    /// Assigned in the Inspector. Awake hides it at once, so a missing reference throws before
    /// anything else runs.
    /// </summary>
    public Image card_img;

    /// <summary>
    /// The parent that OnBackwardCompelete returns the card to; only MoveBack sets it.
    /// </summary>
    private GameObject cardGroup;

    //Data
    private int chairNumber;
    private Card card;                      //Card Data
    /// <summary>
    /// Source of every slot transform used below (hold2card_trm, hold3card_trm, open2card_trm,
    /// open3card_trm). MoveCard and Replacement return early while it is null, but ChangePosition,
    /// PopupCard and FlipCard read it directly.
    /// </summary>
    private HandCard handCard;              //พิกัดของไพ่บนโต๊ะ
    private Sprite frontCard_sp;            //หน้าไพ่
    private Sprite backCard_sp;             //ด้านหลังไพ่

    //Settings
    //order is 1,2,3
    public int order;
    /// <summary>
    /// Seconds to wait before the deal tweens start and before Display makes the image visible. The
    /// move, rotate and scale tweens all get the same delay, so they start together.
    /// </summary>
    private float delay;                      //การ delay การ tween
    private bool isMain;                    //เช็คว่าเป็นไพ่ตัวเอง
    private bool haveOwner;                 //เช็คข้อมูลของไพ่ใบนี้
    /// <summary>
    /// True from MoveCard or Replacement until OnFinishMove runs; Update watches it while onOpening
    /// is set.
    /// </summary>
    private bool isMoving;                  //เช็คสถานะว่าอยู่ระหว่าง Move
    private bool isFliped;                  //เช็คว่าหงายไพ่เสร็จรึยัง
    /// <summary>
    /// Set by OpenCard. Update raises move-success once isMoving is false and then clears this
    /// flag, so an OpenCard request made during a move waits for the tween to finish.
    /// </summary>
    private bool onOpening;                 //เช็คระหว่างหงายไพ่
    private bool onPlaySound = true;                    //ให้แสดงเสียงไหม
    /// <summary>
    /// Chooses between the open (face-up) and hold (face-down) slot arrays, and decides whether
    /// Display shows the front sprite.
    /// </summary>
    private bool isOpen;                    //ว่าเป็นไพ่คว่ำหรือหงาย
    private bool haveData;                  //เช็คข้อมูลของไพ่

    private Transform target_trm;           //ตำแหน่งที่จะ Tween กลับไป
    private Transform chairTarget_trm;      //ตำแหน่งที่นั่นของ player
    /// <summary>
    /// Duration in seconds of the deal move and rotation in MoveCard.
    /// </summary>
    private float move_speed_time = 0.8f;
    /// <summary>
    /// Duration of the first half-turn of the flip (to 90 degrees on y), before OnShowTween swaps
    /// the sprites.
    /// </summary>
    private float flip_open_speed_time = 0.5f;

    // Event =================================================================================
    public CardMoveSuccessEvent cardMoveSuccessEvent;
    public CardFlipSuccessEvent cardFlipSuccessEvent;
    public class CardMoveSuccessEvent : UnityEvent { }
    public class CardFlipSuccessEvent : UnityEvent { }


    public int ChairNumber     { get { return chairNumber; } }
    public Card Card              { get { return card; } }
    public int Order            { get { return order; } }
    public float Delay          { get { return delay; } }
    /// <summary>
    /// Exposes isMain, which selects the offset-based position and the extra scale tween in
    /// MoveCard.
    /// </summary>
    public bool IsMine           {  get { return isMain; } }
    /// <summary>
    /// True once SetData or SetCard has run, false after Clear.
    /// </summary>
    public bool HaveOwener       { get { return haveOwner; } }
    public bool IsMoving        { get { return isMoving; } }
    public bool IsFliped        { get { return isFliped; } }
    public bool IsOpen          { get { return isOpen; } }
    /// <summary>
    /// Set only by SetCard and cleared by Clear.
    /// </summary>
    public bool HaveData        { get { return haveData; } }
  
    void Awake() 
    { 
        if (cardManager == null)
        {
            // FindObjectOfType searches the loaded scenes, so a card created before any manager
            // exists keeps a null reference.
            cardManager = FindObjectOfType<VJCardManager>();
        }

        // The card starts invisible; Display is the only method here that turns the image on
        // again.
        card_img.gameObject.SetActive(false);
    }

    void Start() { }

    // Update is called once per frame
    void Update()
    {
        if (onOpening)
        {
            // If OpenCard was called while a move tween ran, listeners get one call from
            // OnFinishMove and another from here in the same or the next frame.
            if (IsMoving == false)
            {
                OnMoveSuccess();
                onOpening = false;
            }            
        }
    }

    // Event Function ============================================
    public void AddMoveSuccess(UnityAction action)
    {
        if (cardMoveSuccessEvent == null)
        {
            // Created lazily, so listeners can be added even when no event was serialized or after
            // Clear has nulled it.
            cardMoveSuccessEvent = new CardMoveSuccessEvent();
        }

        cardMoveSuccessEvent.AddListener(action);
    }

    public void RemoveMoveSuccess(UnityAction action)
    {
        // Does nothing after Clear, because Clear drops the event object together with its
        // listeners.
        if (cardMoveSuccessEvent != null)
        {
            cardMoveSuccessEvent.RemoveListener(action);
        }
    }

    public void OnMoveSuccess()
    {
        // Reached from OnFinishMove at the end of a move tween, and from Update after OpenCard.
        if (cardMoveSuccessEvent != null)
        {
            cardMoveSuccessEvent.Invoke();
        }
    }

    public void AddFlipSuccess(UnityAction action)
    {
        if (cardFlipSuccessEvent == null)
        {
            cardFlipSuccessEvent = new CardFlipSuccessEvent();
        }

        cardFlipSuccessEvent.AddListener(action);
    }
    
    public void RemoveFlipSuccess(UnityAction action)
    {
        if (cardFlipSuccessEvent != null)
        {
            cardFlipSuccessEvent.RemoveListener(action);
        }
    }

    public void OnFlipSuccess()
    {
        // Within this class only OnFinishShow raises it, after the second half of the flip
        // rotation ends.
        if (cardFlipSuccessEvent != null)
        {
            cardFlipSuccessEvent.Invoke();
        }
    }
    // END Event Function


    //กำหนดหน้าไพ่
    public void SetSpriteBackcard(Sprite backCardSprite)
    {
        backCard_sp = backCardSprite;
        // The sprite is shown at once, so this call replaces whatever face is displayed now.
        // SetCard, MoveCard, Clear and OnBackwardTween all restore this sprite later.
        card_img.sprite = backCard_sp;
    }

    /// <summary>
    /// Set Settings card data(don't care value [this.card])
    /// </summary>
    /// <param name="order">waiting for card order</param>
    /// <param name="delay">delay before the tween starts</param>
    /// <param name="handCard">reference data of HandCard script</param>
    /// <param name="isMain">return true when local player</param>
    public void SetData(int chairNumber, int order, HandCard handCard, float delay, bool isMain, bool onPlaySound = true)
    {
        // Only placement settings change here; the card, its sprites and the face-up flag keep
        // their values. Scale is reset to 1, so a card reused from an earlier round starts at full
        // size.
        this.onPlaySound = onPlaySound;

        this.chairNumber = chairNumber;
        this.order = order;
        this.handCard = handCard;
        this.delay = delay;

        transform.localScale = new Vector3(1, 1, 1);

        haveOwner = true;
        this.isMain = isMain;
    }

    /// <summary>
    /// Set Card data
    /// </summary>
    /// <param name="card">reference data of Card script</param>
    /// <param name="frontCardSprite">reference FrontCard from SpriteContainer</param>
    /// <param name="openCard">Is opening card</param>
    public void SetCard(Card card, Sprite frontCardSprite, bool openCard = false, bool onPlaySound = true)
    {
        this.onPlaySound = onPlaySound;
        this.card = card;
        frontCard_sp = frontCardSprite;
        // The back stays visible even when openCard is true. The front appears only when Display
        // runs with isOpen set, or when OnShowTween swaps the sprite mid-flip.
        card_img.sprite = backCard_sp;
        haveOwner = true;
        haveData = true;
        isOpen = openCard;
    }

    public void Display()
    {
        // A face-up card switches to its front sprite; a face-down card keeps its current sprite,
        // which MoveCard has just set to the back.
        if (isOpen)
        {            
            card_img.sprite = frontCard_sp;
        }
        card_img.gameObject.SetActive(true);
    }

    //จำลองตำแหน่งไพ่
    public void ChangePosition()
    {
        // Snaps the card to its slot in one frame, with no tween. Position, rotation and scale all
        // come from the chosen slot transform.
        Vector3 target_v3 = Vector3.zero;
        if (isOpen)
        {
            if (isMain)
            {                
                // For example, qty 2 with order 2 reads open2card_trm[1] and applies the order-2
                // offsets.
                if (handCard.qty == 2)
                {
                    if (order == 1)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_ONE_OFFSETX,POSITION_ONE_OFFSETY,0);
                    }
                    else if (order == 2)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_TWO_OFFSETX,POSITION_TWO_OFFSETY,0);
                    }
                    else if (order == 3)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_THREE_OFFSETX,POSITION_THREE_OFFSETY,0);
                    }

                    // Rotation is copied straight from the slot; only position goes through the
                    // offsets.
                    gameObject.transform.eulerAngles = handCard.open2card_trm[order - 1].eulerAngles;    
                }
                else
                {
                    if (order == 1)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_ONE_OFFSETX,POSITION_ONE_OFFSETY,0);
                    }
                    else if (order == 2)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_TWO_OFFSETX,POSITION_TWO_OFFSETY,0);
                    }
                    else if (order == 3)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_THREE_OFFSETX,POSITION_THREE_OFFSETY,0);
                    }

                    gameObject.transform.eulerAngles = handCard.open3card_trm[order - 1].eulerAngles;
                }

                //position
                gameObject.transform.position = target_v3;

                gameObject.transform.localScale = handCard.open3card_trm[order - 1].transform.localScale;
            }
            else
            {
                if (handCard.qty == 2)
                {
                    // Other players' face-up cards sit exactly on the slot position, with no
                    // offsets.
                    gameObject.transform.position = handCard.open2card_trm[order - 1].position;
                    gameObject.transform.eulerAngles = handCard.open2card_trm[order - 1].eulerAngles;
                }
                else
                {
                    gameObject.transform.position = handCard.open3card_trm[order - 1].position;
                    gameObject.transform.eulerAngles = handCard.open3card_trm[order - 1].eulerAngles;
                }

                gameObject.transform.localScale = handCard.open3card_trm[order - 1].transform.localScale;
            }
        }
        else
        {
            // Face-down cards take position, rotation and scale from the hold slots.
            if (handCard.qty == 2)
            {
                gameObject.transform.position = handCard.hold2card_trm[order - 1].position;
                gameObject.transform.eulerAngles = handCard.hold2card_trm[order - 1].eulerAngles;
                gameObject.transform.localScale = handCard.hold2card_trm[order - 1].transform.localScale;
            }
            else
            {
                gameObject.transform.position = handCard.hold3card_trm[order - 1].position;
                gameObject.transform.eulerAngles = handCard.hold3card_trm[order - 1].eulerAngles;
                gameObject.transform.localScale = handCard.hold3card_trm[order - 1].transform.localScale;
            }
        }
    }

    //เมื่อ show ค้างไว้ มีการ popup ไพ่ซ้ำ
    public void PopupCard()
    {
        // Cancels every running tween on this object first, so an earlier deal or flip cannot keep
        // changing the scale while the pop plays.
        iTween.Stop(gameObject);

        if (isOpen)
        {
            if (handCard.qty == 2)
            {
                gameObject.transform.localScale = handCard.open2card_trm[order - 1].localScale;
            }
            else
            {
                gameObject.transform.localScale = handCard.open3card_trm[order - 1].localScale;
            }
        }
        else
        {
            if (handCard.qty == 2)
            {
                gameObject.transform.localScale = handCard.hold2card_trm[order - 1].localScale;
            }
            else
            {
                gameObject.transform.localScale = handCard.hold3card_trm[order - 1].localScale;
            }
        }

        // ScaleFrom with x and y at 0 starts the card at zero width and height and grows it back
        // to the slot scale set just above over 0.2 seconds. The z scale is left as it is.
        Hashtable popup_ht = new Hashtable();
        popup_ht.Add("x", 0);
        popup_ht.Add("y", 0);
        popup_ht.Add("easeType", iTween.EaseType.linear);
        popup_ht.Add("time", 0.2f);
        popup_ht.Add("islocal", true);

        iTween.ScaleFrom(gameObject, popup_ht);
    }

    // stop move tween
    public void StopMove()
    {
        // Clearing onOpening as well keeps Update from raising a late move-success after the tween
        // has been cancelled.
        onOpening = false;
        isMoving = false;
        iTween.Stop(gameObject);
    }

    public void MoveCard()
    {
        // Without a HandCard there are no slots to move to, so the call is ignored and isMoving
        // keeps its value.
        if (handCard == null) { return; }

        isMoving = true;
        // A deal always ends face down. The flag is cleared and the back sprite set before Display
        // runs, so Display will not show the front.
        isOpen = false;

        card_img.gameObject.SetActive(false);
        card_img.sprite = backCard_sp;       

        // Invoke calls Display by name after the same delay the tweens wait, so the card appears
        // just as it starts moving. Clear cancels this pending call.
        Invoke("Display", delay);

        // Earlier tweens are stopped first so they do not fight the new ones over the transform.
        iTween.Stop(gameObject);

        Vector3 target_v3;

        Hashtable moveTo_ht = new Hashtable();

        if (handCard.qty == 2)
        {
            // Only x and y of this scale are used, by the local player's ScaleTo below.
            target_v3 = handCard.hold2card_trm[order - 1].localScale;

            moveTo_ht.Add("x", handCard.hold2card_trm[order - 1].position.x);
            moveTo_ht.Add("y", handCard.hold2card_trm[order - 1].position.y);
            moveTo_ht.Add("z", handCard.hold2card_trm[order - 1].position.z);
        }
        else
        {
            target_v3 = handCard.hold3card_trm[order - 1].localScale;

            moveTo_ht.Add("x", handCard.hold3card_trm[order - 1].position.x);
            moveTo_ht.Add("y", handCard.hold3card_trm[order - 1].position.y);
            moveTo_ht.Add("z", handCard.hold3card_trm[order - 1].position.z);
        }

        moveTo_ht.Add("easeType", iTween.EaseType.easeOutQuad);
        moveTo_ht.Add("time", move_speed_time);
        moveTo_ht.Add("delay", delay);
        moveTo_ht.Add("oncompletetarget", gameObject);
        // iTween sends this message when the move ends; the handler clears isMoving and raises
        // move-success. Only the move tween carries the callback, and the rotation shares its
        // delay and time while the 0.5 s scale ends sooner, so the whole deal counts as done when
        // the move finishes.
        moveTo_ht.Add("oncomplete", "OnFinishMove");

        iTween.MoveTo(gameObject, moveTo_ht);

        // The table is emptied and refilled for the rotation tween.
        moveTo_ht.Clear();

        if (handCard.qty == 2)
        {
            moveTo_ht.Add("x", handCard.hold2card_trm[order - 1].eulerAngles.x);
            moveTo_ht.Add("y", handCard.hold2card_trm[order - 1].eulerAngles.y);
            moveTo_ht.Add("z", handCard.hold2card_trm[order - 1].eulerAngles.z);
        }
        else
        {
            moveTo_ht.Add("x", handCard.hold3card_trm[order - 1].eulerAngles.x);
            moveTo_ht.Add("y", handCard.hold3card_trm[order - 1].eulerAngles.y);
            moveTo_ht.Add("z", handCard.hold3card_trm[order - 1].eulerAngles.z);
        }

        moveTo_ht.Add("easeType", iTween.EaseType.linear);
        moveTo_ht.Add("time", move_speed_time);
        moveTo_ht.Add("delay", delay);

        iTween.RotateTo(gameObject, moveTo_ht);

        // Only the local player's cards are rescaled to the hold slot's x and y scale. Cards at
        // other seats keep their current scale, which SetData set to 1.
        if (isMain)
        {
            moveTo_ht.Clear();

            moveTo_ht.Add("x", target_v3.x);
            moveTo_ht.Add("y", target_v3.y);
            moveTo_ht.Add("easeType", iTween.EaseType.linear);
            moveTo_ht.Add("time", 0.5f);
            moveTo_ht.Add("delay", delay);
            moveTo_ht.Add("islocal", true);

            iTween.ScaleTo(gameObject, moveTo_ht);
        }
    }

    ///during the case card replacement
    public void Replacement()        
    {       
        // Moves a card that is already dealt into the open or hold slot that matches its current
        // isOpen. It takes 0.1 s and has no delay.
        if (handCard == null) { return; }

        Vector3 target_v3 = Vector3.zero;

        isMoving = true;

        iTween.Stop(gameObject);

        Hashtable ht = new Hashtable();

        if (isOpen)
        {
            if (isMain)
            {
                if (handCard.qty == 2)
                {
                    if (order == 1)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_ONE_OFFSETX,POSITION_ONE_OFFSETY,0);
                    }
                    else if (order == 2)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_TWO_OFFSETX,POSITION_TWO_OFFSETY,0);
                    }
                    else if (order == 3)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_THREE_OFFSETX,POSITION_THREE_OFFSETY,0);
                    }

                    // Scale is applied at once, not tweened; only position and rotation are
                    // animated.
                    gameObject.transform.localScale = handCard.open2card_trm[order - 1].transform.localScale;
                }
                else
                {
                    if (order == 1)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_ONE_OFFSETX,POSITION_ONE_OFFSETY,0);
                    }
                    else if (order == 2)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_TWO_OFFSETX,POSITION_TWO_OFFSETY,0);
                    }
                    else if (order == 3)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_THREE_OFFSETX,POSITION_THREE_OFFSETY,0);
                    }

                    gameObject.transform.localScale = handCard.open3card_trm[order - 1].transform.localScale;
                }

                ht.Add("x", target_v3.x);
                ht.Add("y", target_v3.y);
                ht.Add("z", target_v3.z);
            }
            else
            {
                if (handCard.qty == 2)
                {
                    ht.Add("x", handCard.open2card_trm[order - 1].position.x);
                    ht.Add("y", handCard.open2card_trm[order - 1].position.y);
                    ht.Add("z", handCard.open2card_trm[order - 1].position.z);

                    gameObject.transform.localScale = handCard.open2card_trm[order - 1].localScale;
                }
                else
                {
                    ht.Add("x", handCard.open3card_trm[order - 1].position.x);
                    ht.Add("y", handCard.open3card_trm[order - 1].position.y);
                    ht.Add("z", handCard.open3card_trm[order - 1].position.z);

                    gameObject.transform.localScale = handCard.open3card_trm[order - 1].localScale;
                }                
            }

            // Only the face-up branch schedules Display after the card's delay, so the front
            // sprite appears. A face-down card keeps its current visibility.
            Invoke("Display", delay);
        }
        else
        {
            if (handCard.qty == 2)
            {
                ht.Add("x", handCard.hold2card_trm[order - 1].position.x);
                ht.Add("Y", handCard.hold2card_trm[order - 1].position.y);

                gameObject.transform.localScale = handCard.hold2card_trm[order - 1].transform.localScale;
            }
            else
            {
                ht.Add("x", handCard.hold3card_trm[order - 1].position.x);
                ht.Add("Y", handCard.hold3card_trm[order - 1].position.y);

                gameObject.transform.localScale = handCard.hold3card_trm[order - 1].transform.localScale;
            }            
        }

        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", 0.1f);

        // This move has no completion callback. The rotation tween below, with the same 0.1 s
        // time, clears isMoving through OnFinishMove.
        iTween.MoveTo(gameObject, ht);

        ht.Clear();

        if (isOpen)
        {
            if (handCard.qty == 2)
            {
                ht.Add("x", handCard.open2card_trm[order - 1].eulerAngles.x);
                ht.Add("y", handCard.open2card_trm[order - 1].eulerAngles.y);
                ht.Add("z", handCard.open2card_trm[order - 1].eulerAngles.z);
            }
            else
            {
                ht.Add("x", handCard.open3card_trm[order - 1].eulerAngles.x);
                ht.Add("y", handCard.open3card_trm[order - 1].eulerAngles.y);
                ht.Add("z", handCard.open3card_trm[order - 1].eulerAngles.z);
            }
        }
        else
        {
            if (handCard.qty == 2)
            {
                ht.Add("x", handCard.hold2card_trm[order - 1].eulerAngles.x);
                ht.Add("y", handCard.hold2card_trm[order - 1].eulerAngles.y);
                ht.Add("z", handCard.hold2card_trm[order - 1].eulerAngles.z);
            }
            else
            {
                ht.Add("x", handCard.hold3card_trm[order - 1].eulerAngles.x);
                ht.Add("y", handCard.hold3card_trm[order - 1].eulerAngles.y);
                ht.Add("z", handCard.hold3card_trm[order - 1].eulerAngles.z);
            }
        }

        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", 0.1f);
        ht.Add("oncompletetarget", gameObject);
        ht.Add("oncomplete", "OnFinishMove");

        iTween.RotateTo(gameObject, ht);
    }

    //เมื่อหงายการ์ด
    public void OpenCard()
    {
        // Only records the request. Update raises move-success once no move is running, which is
        // the next frame if the card is already still.
        onOpening = true;
    }

    //หงายไพ่
    public void FlipCard()        
    {        
        // A face-up card is ignored, so the flip runs once per deal. MoveCard, Clear and
        // OnBackwardTween reset isOpen, which lets the card flip again.
        if (isOpen == false)
        { 
            isOpen = true;

            // Stops only the position tween. A deal rotation or scale that is still running goes
            // on while the card slides to the open slot.
            iTween.Stop(gameObject, "MoveTo");
            
            Vector3 target_v3 = Vector3.zero;
            Vector3 target_scale = Vector3.one;

            Hashtable posHt = new Hashtable();
            
            if (isMain)
            {
                if (handCard.qty == 2)
                {
                    if (order == 1)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_ONE_OFFSETX,POSITION_ONE_OFFSETY,0);
                    }
                    else if (order == 2)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_TWO_OFFSETX,POSITION_TWO_OFFSETY,0);
                    }
                    else if (order == 3)
                    {
                        target_v3 = handCard.open2card_trm[order - 1].transform.TransformPoint(POSITION_THREE_OFFSETX,POSITION_THREE_OFFSETY,0);
                    }

                    target_scale = handCard.open2card_trm[order - 1].transform.localScale;
                }
                else
                {
                    if (order == 1)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_ONE_OFFSETX,POSITION_ONE_OFFSETY,0);
                    }
                    else if (order == 2)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_TWO_OFFSETX,POSITION_TWO_OFFSETY, 0);
                    }
                    else if (order == 3)
                    {
                        target_v3 = handCard.open3card_trm[order - 1].transform.TransformPoint(POSITION_THREE_OFFSETX,POSITION_THREE_OFFSETY, 0);
                    }

                    target_scale = handCard.open3card_trm[order - 1].transform.localScale;
                }

                posHt.Add("x", target_v3.x);
                posHt.Add("y", target_v3.y);
                posHt.Add("z", target_v3.z);
            }
            else
            {
                if (handCard.qty == 2)
                {
                    posHt.Add("x", handCard.open2card_trm[order - 1].position.x);
                    posHt.Add("y", handCard.open2card_trm[order - 1].position.y);
                    posHt.Add("z", handCard.open2card_trm[order - 1].position.z);

                    target_scale = handCard.open2card_trm[order - 1].transform.localScale;
                }
                else
                {
                    posHt.Add("x", handCard.open3card_trm[order - 1].position.x);
                    posHt.Add("y", handCard.open3card_trm[order - 1].position.y);
                    posHt.Add("z", handCard.open3card_trm[order - 1].position.z);

                    target_scale = handCard.open3card_trm[order - 1].transform.localScale;
                }
            }
            // The slide to the open slot takes 0.2 s and the half-turn waits the same 0.2 s, so
            // the card reaches the slot before it turns.
            posHt.Add("time", 0.2f);
            posHt.Add("easeType", iTween.EaseType.linear);

            iTween.MoveTo(gameObject, posHt);

            posHt.Clear();

            // Turns to 90 degrees on local y, which puts the image edge-on, so the sprite swap in
            // OnShowTween is not seen. The z angle follows the slot; x is not given and keeps its
            // value.
            posHt.Add("y", 90);

            if (handCard.qty == 2)
            {
                posHt.Add("z", handCard.open2card_trm[order - 1].eulerAngles.z);
            }
            else
            {
                posHt.Add("z", handCard.open3card_trm[order - 1].eulerAngles.z);
            }

            posHt.Add("delay", 0.2f);
            posHt.Add("easeType", iTween.EaseType.linear);
            posHt.Add("time", flip_open_speed_time);
            posHt.Add("islocal", true);
            posHt.Add("oncompletetarget", gameObject);
            posHt.Add("oncomplete", "OnShowTween");

            // Timing: the slide runs from 0 to 0.2 s, the scale from 0.1 to 0.3 s and the
            // half-turn from 0.2 to 0.7 s. OnShowTween then waits 0.1 s and turns back over 0.6 s,
            // so flip-success fires about 1.4 s after FlipCard.
            iTween.RotateTo(gameObject, posHt);

            posHt.Clear();

            posHt.Add("x", target_scale.x);
            posHt.Add("y", target_scale.y);
            posHt.Add("easeType", iTween.EaseType.linear);
            posHt.Add("time", 0.2f);
            posHt.Add("delay", 0.1f);
            posHt.Add("islocal", true);

            iTween.ScaleTo(gameObject, posHt);

            // The sound plays when the flip starts, not when it ends. Passing onPlaySound false to
            // SetData or SetCard silences it.
            if (onPlaySound == true)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_card hand reveal", false);
            } 
        }
    }

    //ย้อนการ์ดกลับไปตำแหน่งของเด็ค
    public void MoveBack(GameObject cardGroupParent, Transform targetTransform)        
    {
        // Both values are kept in fields because OnBackwardTween and OnBackwardCompelete run
        // later, from iTween callbacks.
        cardGroup = cardGroupParent;
        target_trm = targetTransform;

        Hashtable flip_ht = new Hashtable();
        flip_ht.Add("y", -90);
        flip_ht.Add("easeType", iTween.EaseType.linear);
        flip_ht.Add("time", 0.1f);
        // Waits 3 seconds, then turns to -90 on local y over 0.1 s, which turns the face away
        // before OnBackwardTween swaps in the back sprite.
        flip_ht.Add("delay", 3);
        flip_ht.Add("islocal", true);
        flip_ht.Add("oncompletetarget", gameObject);
        flip_ht.Add("oncomplete", "OnBackwardTween");

        iTween.RotateTo(gameObject, flip_ht);        
    }

    public void Clear()
    {
        // Resets the card to an unowned state for reuse. Order becomes 0, so SetData must run
        // again before any positioning method, or the order - 1 slot lookup throws.
        chairNumber = 0;
        order = 0;
        card = null;
        gameObject.transform.localScale = Vector3.one;

        haveOwner = false;
        haveData = false;
        isMoving = false;
        isOpen = false;
        isFliped = false;
        // The listeners go with the event objects, so callers must add them again after the card
        // is reused.
        cardMoveSuccessEvent = null;
        cardFlipSuccessEvent = null;

        // Cancels a Display still pending from MoveCard or Replacement, so a cleared card cannot
        // reappear after its delay.
        CancelInvoke("Display");
        iTween.Stop(gameObject);

        card_img.gameObject.SetActive(false);
        card_img.sprite = backCard_sp;

        frontCard_sp = null;
    }

    public void Hide()
    {
        // Clears only isMoving and hides the image. Tweens already running keep going and can
        // still trigger their callbacks.
        isMoving = false;
        card_img.gameObject.SetActive(false);
    }

    void OnFinishMove()
    {   
        // Reached through iTween's oncomplete message, either from MoveCard's move tween or from
        // Replacement's rotation tween.
        isMoving = false;       
        OnMoveSuccess();
    }

    void OnShowTween()
    {        
        // Runs while the card is edge-on at 90 degrees. Swapping to the front here and turning
        // back to 0 makes the card look as if it flipped over.
        card_img.sprite = frontCard_sp;
        Hashtable ht = new Hashtable();
        ht.Add("y", 0);
        // easeOutBack overshoots past 0 and settles back, which gives the end of the flip a slight
        // bounce.
        ht.Add("easeType", iTween.EaseType.easeOutBack);
        ht.Add("delay", 0.1);
        ht.Add("time", 0.6);
        ht.Add("islocal", true);
        ht.Add("oncompletetarget", gameObject);
        ht.Add("oncomplete", "OnFinishShow");

        iTween.RotateTo(gameObject, ht);
    }

    void OnFinishShow()
    {       
        // Only this method sets isFliped; Clear resets it.
        isFliped = true;
        OnFlipSuccess();
    }

    void OnBackwardTween()        
    {        
        // The reverse of OnShowTween: the card is edge-on at -90 degrees, so the back sprite goes
        // on and the card turns back to 0 over 0.1 s.
        card_img.sprite = backCard_sp;
        Hashtable ht = new Hashtable();
        ht.Add("y", 0);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", 0.1f);
        ht.Add("islocal", true);

        iTween.RotateTo(gameObject, ht);

        // A second rotation, starting after 0.1 s, turns the card towards the target transform's
        // world angles.
        ht.Clear();
        ht.Add("x", target_trm.eulerAngles.x);
        ht.Add("Y", target_trm.eulerAngles.y);
        ht.Add("z", target_trm.eulerAngles.z);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", 0.1);
        ht.Add("delay", 0.1f);

        iTween.RotateTo(gameObject, ht);

        // The scale back to 1 and the move to the target both start at 0.3 s. The move lasts 0.2 s
        // and its completion calls OnBackwardCompelete, so the card is done about 0.5 s after this
        // method runs.
        ht.Clear();
        ht.Add("x", 1);        
        ht.Add("y", 1);        
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("delay", 0.3);
        ht.Add("time", 0.15);
        ht.Add("islocal", true);

        iTween.ScaleTo(gameObject, ht);


        ht.Clear();        
        ht.Add("x", target_trm.position.x);
        ht.Add("y", target_trm.position.y);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("delay", 0.3);
        ht.Add("time", 0.2);
        ht.Add("oncompletetarget", gameObject);
        ht.Add("oncomplete", "OnBackwardCompelete");

        iTween.MoveTo(gameObject, ht);        

        // The card is marked face down at once, while its tweens are still running.
        isOpen = false;
    }

    void OnBackwardCompelete()
    {
        // Clear stops every tween and hides the image. The card then moves under the stored group
        // as its last child, so cardGroup must have been set by MoveBack.
        Clear();
        transform.SetParent(cardGroup.transform);
        transform.SetAsLastSibling();
    }
}
