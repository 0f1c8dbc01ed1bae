/*
 * A pooled image panel that wraps an Effect_Move on its object. A controller sets a sprite, start
 * and end positions, speed or time, ease and delay, then calls Move. Move hands the path to
 * Effect_Move, and after the delay OnMove shows the panel and starts the motion. Effect_Move
 * reports the end through OnFinishedMove. Panels marked previous are the outgoing ones: when they
 * finish they are reset, deactivated and the controller's callback runs, while incoming panels
 * stay shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Effect ImageMovePooling
/// </summary>
[RequireComponent(typeof(Effect_Move))]
public class ImageMovePooling : MonoBehaviour {

    public Effect_Move move_sfx;
    public Image image;
    [SerializeField]
    private bool isPrevious;
    [SerializeField]
    private bool isFirst;
    [SerializeField]
    private bool isMoving;
    [SerializeField]
    private bool isShowing;
    /// <summary>
    /// Seconds between Move and the actual start of motion.
    /// </summary>
    private float delay;
    private Vector3 moveFormPosition;
    private Vector3 moveToPosition;
    /// <summary>
    /// Holds the registered handler only so Initilize registers OnFinishedMove with Effect_Move
    /// once.
    /// </summary>
    private UnityAction onFinished;
    private UnityAction callback;
    /// <summary>
    /// IsPrevious
    /// </summary>
    public bool IsPrevious {
        get { return isPrevious; }
    }
    /// <summary>
    /// IsFirst
    /// </summary>
    public bool IsFirst {
        get { return isFirst; }
    }
    /// <summary>
    /// IsMoving
    /// </summary>
    public bool IsMoving {
        get { return isMoving; }
    }
    /// <summary>
    /// IsShowing
    /// </summary>
    public bool IsShowing {
        get { return isShowing; }
    }

    /// <summary>
    /// OnAwake
    /// </summary>
    private void Awake() {
        // Components are looked up on this object when not assigned, and the object then
        // deactivates itself until shown.
        Initilize();
    }

    /// <summary>
    /// Initilize
    /// </summary>
    private void Initilize() {
        if (move_sfx == null) {
            move_sfx = GetComponent<Effect_Move>();
        }
        if (image == null) {
            image = GetComponent<Image>();
        }
        if (onFinished == null) {
            onFinished = OnFinishedMove;
            move_sfx.AddOnFinishedEvent(OnFinishedMove);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// SetCallbackFinished
    /// </summary>
    public void SetCallbackFinished(UnityAction action) {
        this.callback = action;
    }

    /// <summary>
    /// SetPrevious
    /// </summary>
    public void SetPrevious() {
        this.isPrevious = true;
    }

    /// <summary>
    /// SetFirst
    /// </summary>
    public void SetFirst() {
        this.isFirst = true;
        // Unlike the text panel, first-time state is also forwarded to Effect_Move.
        this.move_sfx.SetFirstTime(true);
    }


    /// <summary>
	/// Set Speed
	/// </summary>
	/// <param name="speed"></param>
	public void SetSpeed(bool isUseSpeed, float speed) {
        move_sfx.SetSpeed(isUseSpeed, speed);
    }

    /// <summary>
	/// SetTime
	/// </summary>
	public void SetTime(float time) {
        move_sfx.SetTime(time);
    }

    /// <summary>
    /// SetDelay Move
    /// </summary>
    /// <param name="delay"></param>
    public void SetDelay(float delay) {
        this.delay = delay;
    }

    /// <summary>
    /// SetFormPosition
    /// </summary>
    /// <param name="form"></param>
    public void SetFormPosition(Vector3 form) {
        // Places the panel at the start immediately so it already sits there during the delay
        // before moving.
        move_sfx.transform.localPosition = form;
        moveFormPosition = form;
    }

    /// <summary>
    /// SetToPosition
    /// </summary>
    /// <param name="to"></param>
    public void SetToPosition(Vector3 to) {
        this.moveToPosition = to;
    }

    /// <summary>
    /// Set Ease Type
    /// </summary>
    /// <param name="easeType"></param>
    public void SetEaseType(iTween.EaseType easeType) {
        move_sfx.SetEaseType(easeType);
    }

    /// <summary>
    /// Show
    /// </summary>
	public void Show(Sprite sprite) {
        image.sprite = sprite;
        move_sfx.gameObject.SetActive(true);
        this.isShowing = true;
    }

    /// <summary>
    /// OnMove
    /// </summary>
    public void OnMove() {
        move_sfx.gameObject.SetActive(true);
        this.isShowing = true;
        move_sfx.MoveIn();
    }

    /// <summary>
    /// Clear
    /// </summary>
    public void Clear() {
        // Returns Effect_Move to its default state and clears every flag, making the panel free
        // for reuse.
        move_sfx.Default();
        isMoving = false;
        isPrevious = false;
        isShowing = false;
        isFirst = false;
        Hide();
    }

    /// <summary>
    /// Hide
    /// </summary>
    public void Hide() {
        move_sfx.gameObject.SetActive(false);
    }

    /// <summary>
    /// Move
    /// </summary>
    public void Move() {
        move_sfx.SetPathPosition(moveFormPosition, moveToPosition);
        this.isMoving = true;
        // Invoked by name, so OnMove must keep its name; isMoving is already true during the
        // delay.
        Invoke("OnMove", delay);
    }

    /// <summary>
    /// OnFinishedMove
    /// </summary>
    private void OnFinishedMove() {
        isMoving = false;
        // Only an outgoing panel is reset and reported; an incoming one keeps isShowing true after
        // arriving.
        if (isPrevious) {
            isPrevious = false;
            isShowing = false;
            isFirst = false;
            gameObject.SetActive(false);
            if (callback != null) {
                callback();
            }
        }
    }
}
