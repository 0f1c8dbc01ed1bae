/*
 * A pooled text panel that moves itself with the Effect_Move on its object, as driven by
 * Effect_TextScolling. The controller sets text, start and end positions, speed or time, ease and
 * delay, and calls Move. After the delay, OnMove reactivates the panel and starts Effect_Move,
 * which reports the end through OnFinishedMove. Outgoing panels, marked with SetPrevious, are then
 * reset, deactivated and report to the controller's callback. Incoming panels stay shown and at
 * rest, which is how the controller finds the one to push out next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Effect TextMovePooling
/// </summary>
[RequireComponent(typeof(Effect_Move))]
[RequireComponent(typeof(Text))]
public class TextMovePooling : MonoBehaviour
{
    public Effect_Move move_sfx;
    public Text message_txt;
    [SerializeField]
    private bool isPrevious;
    [SerializeField]
    private bool isMoving;
    [SerializeField]
    private bool isShowing;
    private float delay;
    private Vector3 moveFormPosition;
    private Vector3 moveToPosition;
    /// <summary>
    /// Only a guard so OnFinishedMove is registered with Effect_Move once.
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
        Initilize();
    }

    /// <summary>
    /// Init
    /// </summary>
    private void Initilize() {
        if (move_sfx == null) {
            move_sfx = GetComponent<Effect_Move>();
        }
        if (message_txt == null) {
            // Falls back to the Text required on this object; the panel then deactivates itself
            // until Show or OnMove.
            message_txt = GetComponent<Text>();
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
        // Moving the transform now keeps the panel at its start point while it waits out the
        // delay.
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
    public void Show(string message) {
        message_txt.text = message;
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
        // Resets Effect_Move and all three flags so the controller treats this panel as free.
        move_sfx.Default();
        isMoving = false;
        isPrevious = false;
        isShowing = false;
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
        // Called by name after delay seconds; isMoving stays true through the wait so the
        // controller will not reassign the panel.
        this.Invoke("OnMove", delay);
    }

    /// <summary>
    /// OnFinishedMove
    /// </summary>
    private void OnFinishedMove() {        
        isMoving = false;
        // Only outgoing panels are freed and report back; that callback is what lets
        // Effect_TextScolling take its next message.
        if (isPrevious) {
            isPrevious = false;
            isShowing = false;
            gameObject.SetActive(false);
            if (callback != null) {
                callback();
            }
        }
    }
}
