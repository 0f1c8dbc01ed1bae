/*
 * Drives one card's on-screen life using iTween hashtable animations. It takes seat, order and
 * hand data plus the card's identity, deals the card face down to a hold slot of its HandCard,
 * flips it face up into an open slot, snaps or re-tweens it to its current slot, and finally sends
 * it back to a target transform, where it is reparented and reset. Slot transforms are chosen by
 * handCard.qty (2 selects the two-card arrays, any other value the three-card arrays) and by order
 * minus one, so order is 1-based. Tween completions chain through methods named by string
 * (OnFinishMove, OnShowTween, OnFinishShow, OnBackwardTween, OnBackwardCompelete), updating
 * isMoving, isOpen and isFliped along the way. Listeners hear about results through move-success
 * and flip-success events, which are created on first subscription and dropped by Clear.
 * SetSpriteBackcard and SetData should run before SetCard and MoveCard, since those read the back
 * sprite and handCard.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CardUnit : MonoBehaviour {
    public enum CardMode
    {
        NORMAL,
        VJ
    }

    // Cords
    public const float POSITION_ONE_OFFSETX = -5f;
    public const float POSITION_TWO_OFFSETX = 0f;
    public const float POSITION_THREE_OFFSETX = 4f;
    public const float POSITION_ONE_OFFSETY = 0f;
    public const float POSITION_TWO_OFFSETY = 0f;
    public const float POSITION_THREE_OFFSETY = 0f;

    /// <summary>
    /// Seconds for the deal tweens in MoveCard. The MoveTo and the RotateTo share this value so
    /// they end together, and the rotate's completion marks the move as done.
    /// </summary>
    private float move_speed_time = 0.6f;
    /// <summary>
    /// Seconds for the first half of a flip, in which the card turns edge-on to local y 90 before
    /// its sprite is swapped.
    /// </summary>
    private float flip_open_speed_time = 0.5f;

    /// <summary>
    /// Looked up in Awake when it is not already set.
    /// </summary>
    private CardManager cardManager;

    /// <summary>
    /// The visible card image. Its sprite switches between back and front, and its GameObject is
    /// toggled to show or hide the card. Awake dereferences it, so it must be assigned before the
    /// object wakes.
    /// </summary>
    [HideInInspector]
	public Image card_img;

	private int chairNumber;

	private Card card;

	private HandCard handCard;

	private Sprite frontCard_sp;

    private Sprite backCard_sp;

	/// <summary>
	/// 1-based slot index within the hand. Every slot lookup reads the transform arrays at order -
	/// 1, so order must be at least 1 before any positioning call.
	/// </summary>
	public int order;

	/// <summary>
	/// Seconds before the deal tween starts and before Display shows the card. Giving each card a
	/// larger delay deals the cards one after another.
	/// </summary>
	private float delay;

	/// <summary>
	/// Together with card_type 0, selects the larger scale of 4 and the offset open positions.
	/// Other cards use scale 2.5 and the plain open slot position.
	/// </summary>
	private bool isMine;

	private bool haveOwner;

	private bool isMoving;

	private bool isFliped;

	/// <summary>
	/// Set by OpenCard and polled in Update. Once no move is running, the move-success event fires
	/// once and the flag turns off.
	/// </summary>
	private bool onOpening;

	/// <summary>
	/// Whether the card should be face up. It decides between the open and hold slot families and
	/// whether Display shows the front sprite.
	/// </summary>
	private bool isOpen;

	private bool haveData;

	/// <summary>
	/// Stored by MoveBack and used by OnBackwardCompelete as the new parent.
	/// </summary>
	private Transform parent;

	/// <summary>
	/// Stored by MoveBack; OnBackwardTween reads its rotation and position as the return
	/// destination.
	/// </summary>
	private Transform target_trm;

    private Transform chairTarget_trm;

    private int card_type;

    /// <summary>
    /// Parameterless event types. Instances are created on the first Add call, not in Awake.
    /// </summary>
    public class CardMoveSuccessEvent : UnityEvent
	{

	}

	public class CardFlipSuccessEvent : UnityEvent
	{

	}

	public CardMoveSuccessEvent cardMoveSuccessEvent;

	public CardFlipSuccessEvent cardFlipSuccessEvent;

	public int ChairNumber {
		get {
			return chairNumber;
		}
	}

	public Card Card {
		get {
			return card;
		}
	}

	public int Order {
		get {
			return order;
		}
	}

	public float Delay {
		get {
			return delay;
		}
	}

	public bool IsMine {
		get {
			return isMine;
		}
	}

	public bool HaveOwener {
		get {
			return haveOwner;
		}
	}

	public bool IsMoving {
		get {
			return isMoving;
		}
	}

	public bool IsFliped {
		get {
			return isFliped;
		}
	}

	public bool IsOpen {
		get {
			return isOpen;
		}
	}

	public bool HaveData {
		get {
			return haveData;
		}
	}

	/// <summary>
	/// Hides the card image at start, so nothing is visible until Display runs.
	/// </summary>
	void Awake() {
        if (this.cardManager == null)
        {
            this.cardManager = FindObjectOfType<CardManager>();
        }
		this.card_img.gameObject.SetActive (false);
	}

	void Start() {

	}

	void Update() {
		// An open request waits here for any running move to finish. If nothing is moving, the
		// event fires on the very next frame.
		if (this.onOpening) {
			if (!this.isMoving) {
				this.OnMoveSuccess ();
				this.onOpening = !this.onOpening;
			}
		}
	}

	/// <summary>
	/// Creates the event on first subscription. Clear sets both events to null, so listeners must
	/// be added again after every Clear.
	/// </summary>
	public void AddMoveSuccess(UnityAction action) {
		if (this.cardMoveSuccessEvent == null) {
			this.cardMoveSuccessEvent = new CardMoveSuccessEvent ();
		}
		this.cardMoveSuccessEvent.AddListener (action);
	}

	public void RemoveMoveSuccess(UnityAction action) {
		if (this.cardMoveSuccessEvent != null) {
			this.cardMoveSuccessEvent.RemoveListener (action);
		}
	}

	/// <summary>
	/// Does nothing when no listener has been added since creation or since the last Clear.
	/// </summary>
	public void OnMoveSuccess() {
		if (this.cardMoveSuccessEvent != null) {
			this.cardMoveSuccessEvent.Invoke ();
		}
	}

	public void AddFlipSuccess(UnityAction action) {
		if (this.cardFlipSuccessEvent == null) {
			this.cardFlipSuccessEvent = new CardFlipSuccessEvent ();
		}
		this.cardFlipSuccessEvent.AddListener (action);
	}

	public void RemoveFlipSuccess(UnityAction action) {
		if (this.cardFlipSuccessEvent != null) {
			this.cardFlipSuccessEvent.RemoveListener (action);
		}
	}

	public void OnFlipSuccess() {
		if (this.cardFlipSuccessEvent != null) {
			this.cardFlipSuccessEvent.Invoke ();
		}
	}

	/// <summary>
	/// Also shows the back at once. SetCard, MoveCard, Clear and OnBackwardTween all reuse this
	/// sprite.
	/// </summary>
	public void SetSpriteBackcard (Sprite backCardSprite) {
		this.backCard_sp = backCardSprite;
		this.card_img.sprite = this.backCard_sp;
	}

    /// <summary>
    /// Binds the card to a seat and slot, resets its scale to 1 so a dealt card starts at hold
    /// size, and marks it as owned. It leaves isOpen and the sprites untouched.
    /// </summary>
    public void SetData(int chairNumber, int order, HandCard handCard, float delay, bool isMine, int card_type)
    {
        this.card_type = card_type;
        this.chairNumber = chairNumber;
        this.order = order;
        this.handCard = handCard;
        this.delay = delay;
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        this.haveOwner = true;
        this.isMine = isMine;
    }

	/// <summary>
	/// Stores the front sprite but keeps showing the back. The front appears only through Display
	/// when openCard is true, or after a flip through OnShowTween.
	/// </summary>
	public void SetCard(Card card, Sprite frontCardSprite, bool openCard) {
		this.card = card;
		this.frontCard_sp = frontCardSprite;
        this.card_img.sprite = backCard_sp;
        this.haveOwner = true;
		this.haveData = true;
		this.isOpen = openCard;
	}

	/// <summary>
	/// Invoked after a delay by MoveCard and Replacement. Because MoveCard clears isOpen first, a
	/// freshly dealt card appears showing its back.
	/// </summary>
	public void Display() {
        if (this.isOpen) {
			this.card_img.sprite = this.frontCard_sp;
		}
		this.card_img.gameObject.SetActive (true);
	}

    /// <summary>
    /// Places the card instantly with no tween. Example: for the player's own type-0 card with qty
    /// 3 and order 2, vec3 is open3card_trm[1].TransformPoint((0,0)), which is that slot's world
    /// position; the card copies the slot's rotation and gets scale 4.
    /// </summary>
    public void ChangePosition()
    {
        Vector3 vec3 = Vector3.zero;
        if (isOpen)
        {

            if (isMine && card_type == 0)
            {
                if (handCard.qty == 2)
                {
                    if (order == 1)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_ONE_OFFSETX, POSITION_ONE_OFFSETY));
                    }
                    else if (order == 2)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_TWO_OFFSETX, POSITION_TWO_OFFSETY));
                    }
                    else if (order == 3)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_THREE_OFFSETX, POSITION_THREE_OFFSETY));
                    }
                    // Rotation comes straight from the slot, so the offset moves the card without
                    // tilting it.
                    this.gameObject.transform.eulerAngles = handCard.open2card_trm[order - 1].eulerAngles;
                }
                else
                {

                    if (order == 1)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_ONE_OFFSETX, POSITION_ONE_OFFSETY));
                    }
                    else if (order == 2)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_TWO_OFFSETX, POSITION_TWO_OFFSETY));
                    }
                    else if (order == 3)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_THREE_OFFSETX, POSITION_THREE_OFFSETY));
                    }
                    this.gameObject.transform.eulerAngles = handCard.open3card_trm[order - 1].eulerAngles;
                }
                this.gameObject.transform.position = vec3;
                this.gameObject.transform.localScale = new Vector3(4, 4, 1);
            }
            else
            {
                if (handCard.qty == 2)
                {
                    // Other open cards sit exactly on the slot at scale 2.5.
                    this.gameObject.transform.position = handCard.open2card_trm[order - 1].position;
                    this.gameObject.transform.eulerAngles = handCard.open2card_trm[order - 1].eulerAngles;
                    this.gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 1);
                }
                else
                {
                    this.gameObject.transform.position = handCard.open3card_trm[order - 1].position;
                    this.gameObject.transform.eulerAngles = handCard.open3card_trm[order - 1].eulerAngles;
                    this.gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 1);
                }
            }
            
        }
        else
        {
            // Face-down placement sets only position and rotation; the current scale is kept.
            if (handCard.qty == 2)
            {
                this.gameObject.transform.position = handCard.hold2card_trm[order - 1].position;
                this.gameObject.transform.eulerAngles = handCard.hold2card_trm[order - 1].eulerAngles;
            }
            else
            {
                this.gameObject.transform.position = handCard.hold3card_trm[order - 1].position;
                this.gameObject.transform.eulerAngles = handCard.hold3card_trm[order - 1].eulerAngles;
            }
        }


    }

    /// <summary>
    /// Stops running tweens and sets the final scale. ScaleFrom then grows x and y from 0 up to
    /// that scale over 0.2 s in local space, giving a pop-in effect while z stays at 1.
    /// </summary>
    public void PopupCard()
    {
        iTween.Stop(this.gameObject);

        if (isOpen)
        {
            if (isMine && card_type == 0)
            {
                this.gameObject.transform.localScale = new Vector3(4, 4, 1);
            }
            else
            {
                this.gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 1);
            }
            Hashtable ht = new Hashtable();
            ht.Add("x", 0);
            ht.Add("y", 0);
            ht.Add("easeType", iTween.EaseType.linear);
            ht.Add("time", 0.2f);
            ht.Add("islocal", true);

            iTween.ScaleFrom(this.gameObject, ht);
        }
        else
        {
            this.gameObject.transform.localScale = new Vector3(1, 1, 1);
            Hashtable ht = new Hashtable();
            ht.Add("x", 0);
            ht.Add("y", 0);
            ht.Add("easeType", iTween.EaseType.linear);
            ht.Add("time", 0.2f);
            ht.Add("islocal", true);

            iTween.ScaleFrom(this.gameObject, ht);
        }


    }

	/// <summary>
	/// Cancels a pending open notification and every tween. OnFinishMove will not run, so no
	/// move-success event fires for the stopped move.
	/// </summary>
	public void StopMove() {
		this.onOpening = false;
		this.isMoving = false;
		iTween.Stop (this.gameObject);
	}

	/// <summary>
	/// Deal sequence: hide the card, show its back, schedule Display after delay, then start MoveTo
	/// and RotateTo toward the hold slot with the same delay and duration. Only the rotate has an
	/// oncomplete. Example: with delay 0.3 the card appears at 0.3 s and arrives at 0.9 s.
	/// </summary>
	public void MoveCard() {
		if (handCard == null) {
			return;
		}
		this.isMoving = true;
		// Cleared so that Display shows the back and later positioning uses the hold slots.
		this.isOpen = false;
		this.card_img.gameObject.SetActive (false);
        this.card_img.sprite = backCard_sp;
        Invoke ("Display",this.delay);
		// Stops earlier tweens so a previous deal or flip cannot pull against the new ones.
		iTween.Stop (this.gameObject);
		Hashtable ht = new Hashtable ();

        if (handCard.qty == 2)
        {
            ht.Add("x", handCard.hold2card_trm[this.order - 1].position.x);
            ht.Add("y", handCard.hold2card_trm[this.order - 1].position.y);
            ht.Add("z", handCard.hold2card_trm[this.order - 1].position.z);
        }
        else
        {
            ht.Add("x", handCard.hold3card_trm[this.order - 1].position.x);
            ht.Add("y", handCard.hold3card_trm[this.order - 1].position.y);
            ht.Add("z", handCard.hold3card_trm[this.order - 1].position.z);
        }
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", move_speed_time);
		ht.Add("delay",this.delay);
		iTween.MoveTo (this.gameObject, ht);
        ht.Clear();
        if (handCard.qty == 2)
        {
            ht.Add("x", handCard.hold2card_trm[this.order - 1].eulerAngles.x);
            ht.Add("y", handCard.hold2card_trm[this.order - 1].eulerAngles.y);
            ht.Add("z", handCard.hold2card_trm[this.order - 1].eulerAngles.z);
        }
        else
        {
            ht.Add("x", handCard.hold3card_trm[this.order - 1].eulerAngles.x);
            ht.Add("y", handCard.hold3card_trm[this.order - 1].eulerAngles.y);
            ht.Add("z", handCard.hold3card_trm[this.order - 1].eulerAngles.z);
        }
        ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", move_speed_time);
		ht.Add("delay", this.delay);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("oncomplete", "OnFinishMove");
		iTween.RotateTo (this.gameObject, ht);

	}

	/// <summary>
	/// Tweens the card in 0.1 s, with no delay, to the slot matching its current open or hold
	/// state. Display is rescheduled only when the card is open. OnFinishMove runs when the rotate
	/// completes.
	/// </summary>
	public void Replacement() {
		if (handCard == null) {
			return;
		}
		Vector3 vec3 = Vector3.zero;
		this.isMoving = true;
		iTween.Stop (this.gameObject);
		Hashtable ht = new Hashtable ();
		if (isOpen) {
            // The player's own type-0 cards go to the offset point, matching ChangePosition and
            // FlipCard.
            if (isMine && card_type == 0)
            {
                if (handCard.qty == 2)
                {
                    if (order == 1)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_ONE_OFFSETX, POSITION_ONE_OFFSETY));
                    }
                    else if (order == 2)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_TWO_OFFSETX, POSITION_TWO_OFFSETY));
                    }
                    else if (order == 3)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_THREE_OFFSETX, POSITION_THREE_OFFSETY));
                    }
                }
                else
                {
                    if (order == 1)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_ONE_OFFSETX, POSITION_ONE_OFFSETY));
                    }
                    else if (order == 2)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_TWO_OFFSETX, POSITION_TWO_OFFSETY));
                    }
                    else if (order == 3)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_THREE_OFFSETX, POSITION_THREE_OFFSETY));
                    }
                }
                
                ht.Add("x", vec3.x);
                ht.Add("y", vec3.y);
                ht.Add("z", vec3.z);
            }
            else {
                if (handCard.qty == 2)
                {
                    ht.Add("x", handCard.open2card_trm[order - 1].position.x);
                    ht.Add("y", handCard.open2card_trm[order - 1].position.y);
                    ht.Add("z", handCard.open2card_trm[order - 1].position.z);
                }
                else
                {
                    ht.Add("x", handCard.open3card_trm[order - 1].position.x);
                    ht.Add("y", handCard.open3card_trm[order - 1].position.y);
                    ht.Add("z", handCard.open3card_trm[order - 1].position.z);
                }
                
            }
			
			Invoke ("Display",this.delay);
		} else {
            if (handCard.qty == 2)
            {
                ht.Add("x", handCard.hold2card_trm[order - 1].position.x);
                ht.Add("Y", handCard.hold2card_trm[order - 1].position.y);
                
            }
            else
            {
                ht.Add("x", handCard.hold3card_trm[order - 1].position.x);
                ht.Add("Y", handCard.hold3card_trm[order - 1].position.y);
            }
		}
		ht.Add ("easeType", iTween.EaseType.linear);
		ht.Add ("time", 0.1f);
		iTween.MoveTo (this.gameObject, ht);
		ht.Clear ();
		// The rotation target follows isOpen on its own, taken from the plain slot even when the
		// position used an offset.
		if (isOpen) {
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
		} else {
            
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
		ht.Add ("easeType", iTween.EaseType.linear);
		ht.Add ("time", 0.1f);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("oncomplete", "OnFinishMove");
		iTween.RotateTo (this.gameObject, ht);
	}

	/// <summary>
	/// Only defers a move-success notification until the current move ends; it does not flip the
	/// card.
	/// </summary>
	public void OpenCard() {
		this.onOpening = true;
	}

	/// <summary>
	/// The isOpen check makes repeat calls do nothing. Steps: move to the open position in 0.2 s;
	/// after a 0.2 s delay, turn locally to y 90 over flip_open_speed_time while keeping the slot's
	/// z angle; at the same time, scale up to 4 or 2.5. OnShowTween then finishes the flip.
	/// </summary>
	public void FlipCard() {
		if (!isOpen) {
			isOpen = true;
			// Stops only MoveTo tweens, so a deal's RotateTo, and the OnFinishMove it triggers,
			// can still complete.
			iTween.Stop(this.gameObject,"MoveTo");

			Vector3 vec3 = Vector3.zero;
			Hashtable ht = new Hashtable ();
            if (isMine && card_type == 0)
            {
                if (handCard.qty == 2)
                {
                    if (order == 1)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_ONE_OFFSETX, POSITION_ONE_OFFSETY));
                    }
                    else if (order == 2)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_TWO_OFFSETX, POSITION_TWO_OFFSETY));
                    }
                    else if (order == 3)
                    {
                        vec3 = handCard.open2card_trm[order - 1].TransformPoint(new Vector3(POSITION_THREE_OFFSETX, POSITION_THREE_OFFSETY));
                    }
                }
                else
                {
                    if (order == 1)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_ONE_OFFSETX, POSITION_ONE_OFFSETY));
                    }
                    else if (order == 2)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_TWO_OFFSETX, POSITION_TWO_OFFSETY));
                    }
                    else if (order == 3)
                    {
                        vec3 = handCard.open3card_trm[order - 1].TransformPoint(new Vector3(POSITION_THREE_OFFSETX, POSITION_THREE_OFFSETY));
                    }
                }
                

				ht.Add ("x", vec3.x);
				ht.Add ("y", vec3.y);
				ht.Add ("z", vec3.z);
			} else {
                if (handCard.qty == 2)
                {
                    ht.Add("x", handCard.open2card_trm[order - 1].position.x);
                    ht.Add("y", handCard.open2card_trm[order - 1].position.y);
                    ht.Add("z", handCard.open2card_trm[order - 1].position.z);
                }
                else
                {
                    ht.Add("x", handCard.open3card_trm[order - 1].position.x);
                    ht.Add("y", handCard.open3card_trm[order - 1].position.y);
                    ht.Add("z", handCard.open3card_trm[order - 1].position.z);
                }
                
			}
			ht.Add ("time", 0.2f);
			ht.Add ("easeType", iTween.EaseType.linear);

			iTween.MoveTo (this.gameObject, ht);
			ht.Clear ();

			ht.Add ("delay", 0.2f);
			// At local y 90 the card is edge-on, which hides the sprite swap done in OnShowTween.
			ht.Add ("y", 90);
            if (handCard.qty == 2)
            {
                ht.Add("z", handCard.open2card_trm[order - 1].eulerAngles.z);
            }
            else
            {
                ht.Add("z", handCard.open3card_trm[order - 1].eulerAngles.z);
            }
			ht.Add ("easeType", iTween.EaseType.linear);
			ht.Add ("time", this.flip_open_speed_time);
			ht.Add ("islocal", true);
			ht.Add ("oncompletetarget", this.gameObject);
			ht.Add ("oncomplete", "OnShowTween");

			iTween.RotateTo (this.gameObject, ht);
			ht.Clear ();
			if (isMine && card_type == 0) {
				ht.Add ("x", 4f);
				ht.Add ("y", 4f);
			} else {
				ht.Add ("x", 2.5f);
				ht.Add ("y", 2.5f);
			}
			ht.Add ("easeType", iTween.EaseType.linear);
			ht.Add ("time", 0.2f);
			ht.Add ("delay", 0.2f);
			ht.Add ("islocal", true);

			iTween.ScaleTo (this.gameObject, ht);
            // Plays a reveal sound effect each time a flip starts.
            FENRARIXSoundManager.Instance.PlaySFX("SFX_card hand reveal", false);
        }
	}

	/// <summary>
	/// Saves where the card should return, then after 3 s turns it edge-on (local y -90) in 0.1 s.
	/// OnBackwardTween continues the sequence.
	/// </summary>
	public void MoveBack(Transform parentGroup, Transform targetTransform) {
		this.parent = parentGroup;
		this.target_trm = targetTransform;
		Hashtable ht = new Hashtable ();
		ht.Add ("y", -90);
		ht.Add ("easeType", iTween.EaseType.linear);
		ht.Add ("time", 0.1f);
		ht.Add ("delay", 3);
		ht.Add ("islocal", true);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("oncomplete", "OnBackwardTween");

		iTween.RotateTo (this.gameObject, ht);
	}

	/// <summary>
	/// Returns the card to an unowned, unused state: data and flags reset, events and their
	/// listeners dropped, pending Display calls cancelled, tweens stopped, and the image hidden
	/// with the back sprite.
	/// </summary>
	public void Clear() {
		this.chairNumber = 0;
		this.order = 0;
		this.card = null;
		this.gameObject.transform.localScale = Vector3.one;
		this.haveOwner = false;
		this.haveData = false;
		this.isMoving = false;
		this.isOpen = false;
		this.isFliped = false;
		this.cardMoveSuccessEvent = null;
		this.cardFlipSuccessEvent = null;
		this.CancelInvoke ("Display");
		iTween.Stop (this.gameObject);
		this.card_img.gameObject.SetActive (false);
		this.card_img.sprite = this.backCard_sp;
		this.frontCard_sp = null;
	}

	/// <summary>
	/// Hides the image and clears isMoving without stopping tweens, so a running tween can still
	/// finish and call its callback.
	/// </summary>
	public void Hide() {
		this.isMoving = false;
		this.card_img.gameObject.SetActive (false);
	}

	/// <summary>
	/// iTween calls this by name from MoveCard and Replacement. Renaming it would break the link
	/// without a compile error.
	/// </summary>
	private void OnFinishMove() {
		this.isMoving = false;
		this.OnMoveSuccess ();
	}

	/// <summary>
	/// Runs while the card is edge-on. It swaps in the front sprite, then turns local y back to 0
	/// over 0.6 s after 0.1 s, and easeOutBack makes it overshoot slightly. OnFinishShow follows.
	/// </summary>
	private void OnShowTween() {
		this.card_img.sprite = this.frontCard_sp;
		Hashtable ht = new Hashtable ();
		ht.Add ("y", 0);
		ht.Add ("easeType", iTween.EaseType.easeOutBack);
		ht.Add ("delay", 0.1);
		ht.Add ("time", 0.6);
		ht.Add ("islocal", true);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("oncomplete", "OnFinishShow");

		iTween.RotateTo (this.gameObject, ht);
	}

	/// <summary>
	/// isFliped is set only here and reset only by Clear.
	/// </summary>
	private void OnFinishShow() {
		this.isFliped = true;
		this.OnFlipSuccess ();
	}

	/// <summary>
	/// Runs edge-on: swaps in the back sprite and starts staged tweens. Local y returns to 0 in 0.1
	/// s; the world rotation turns to the target after 0.1 s; scale returns to 1 from 0.3 s over
	/// 0.15 s; and the position moves to the target's x and y from 0.3 s over 0.2 s.
	/// </summary>
	private void OnBackwardTween() {
		this.card_img.sprite = this.backCard_sp;
		Hashtable ht = new Hashtable ();
		ht.Add ("y", 0);
		ht.Add ("easeType", iTween.EaseType.linear);
		ht.Add ("time", 0.1f);
		ht.Add ("islocal", true);

		iTween.RotateTo (this.gameObject, ht);

		ht.Clear ();

		ht.Add ("x", target_trm.eulerAngles.x);
		ht.Add ("Y", target_trm.eulerAngles.y);
		ht.Add ("z", target_trm.eulerAngles.z);
		ht.Add ("easeType", iTween.EaseType.linear);
		ht.Add ("time", 0.1);
		ht.Add ("delay", 0.1f);

		iTween.RotateTo (this.gameObject, ht);

		ht.Clear ();

		ht.Add ("x", 1);
		ht.Add ("y", 1);
		ht.Add ("easeType", iTween.EaseType.linear);
		ht.Add ("delay", 0.3);
		ht.Add ("time", 0.15);
		ht.Add ("islocal", true);

		iTween.ScaleTo (this.gameObject, ht);

		ht.Clear ();

		// Only x and y are set, so the card keeps its current z. This tween's completion ends the
		// return sequence.
		ht.Add ("x", target_trm.position.x);
		ht.Add ("y", target_trm.position.y);
		ht.Add ("easeType", iTween.EaseType.linear);
		ht.Add ("delay", 0.3);
		ht.Add ("time", 0.2);
		ht.Add ("oncompletetarget", this.gameObject);
		ht.Add ("oncomplete", "OnBackwardCompelete");

		iTween.MoveTo (this.gameObject, ht);
		// Cleared at once, before the return tweens finish.
		this.isOpen = false;
	}

	/// <summary>
	/// Reparents the card under the stored parent as the last sibling, which draws it on top in UI
	/// order, then resets it with Clear for reuse.
	/// </summary>
	private void OnBackwardCompelete() {
		this.gameObject.transform.SetParent (parent);
		this.gameObject.transform.SetAsLastSibling ();
		Clear ();
	}

}
