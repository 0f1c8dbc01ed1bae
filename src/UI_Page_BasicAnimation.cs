/*
 * Base page class that animates opening and closing with iTween. The content scales between 0.01
 * and full size over 0.3 s with back easing, while the dimmer fades between clear and a
 * translucent grey. While the content tween runs, the UI_ClickBlocker page is open to block input.
 * The finish handler runs from the content tween, or from the dimmer tween when there is no
 * content. It closes the blocker, runs the one-shot open or close callback, and on close
 * deactivates the page. T is the derived page type, so UI_Page<T> calls reach the concrete page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_Page_BasicAnimation<T> : UI_Page<T> where T : UI_Page_BasicAnimation<T> {

    //For callback

    private IntResultCallBackMethod openCallBack;
    private IntResultCallBackMethod closeCallBack;

    //Object reference
    private static Color animation_DimmerColor = new Color(0.71f, 0.71f, 0.71f, .6f);
    /// <summary>
    /// z stays 1 because the close tween changes only x and y.
    /// </summary>
    private static Vector3 animation_StartSize = new Vector3(.01f, .01f, 1);

    [Space(-5)]
    [Header("Pop Up With Dimmer Setting")]
    [SerializeField] protected Image dimmer;
    [SerializeField] protected GameObject content;

    //Hashtable for temporary
    private Hashtable temp_Hashtable = new Hashtable();

    protected void SetOpenPageCallBack(IntResultCallBackMethod _openCallBack) { this.openCallBack = _openCallBack; }
    protected void SetClosePageCallBack(IntResultCallBackMethod _closeCallBack) { this.closeCallBack = _closeCallBack; }
    
    protected override void Internal_OpenPage()
    {
        // The page is activated before tweening so the tweens and their callbacks run on an active
        // object.
        this.SetActive(true);
        AnimationCaller_OpenAnimation();
    }

    protected override void Internal_ClosePage()
    {
        AnimationCaller_CloseAnimation();
    }

    private void AnimationCaller_OpenAnimation() {
        if (content != null) {
            content.transform.localScale = animation_StartSize;

            this.temp_Hashtable.Clear();
            this.temp_Hashtable.Add("x", 1);
            this.temp_Hashtable.Add("y", 1);
            this.temp_Hashtable.Add("z", 1);
            this.temp_Hashtable.Add("easeType", iTween.EaseType.easeOutBack);
            this.temp_Hashtable.Add("time", 0.3f);
            // iTween calls the completion and update methods by name on this game object, so
            // renaming them breaks the callbacks.
            this.temp_Hashtable.Add("oncompletetarget", this.gameObject);
            this.temp_Hashtable.Add("oncomplete", "AnimationCaller_FinishOpenAnimation");
            iTween.ScaleTo(content, this.temp_Hashtable);

            // Open temporary blocker.
            UI_Page<UI_ClickBlocker>.OpenPage();
        }

        // The dimmer carries the completion callback only when there is no content, so the finish
        // handler runs once.
        if (dimmer != null) {
            dimmer.color = Color.clear;

            this.temp_Hashtable.Clear();
            this.temp_Hashtable.Add("from", Color.clear);
            this.temp_Hashtable.Add("to", animation_DimmerColor);
            this.temp_Hashtable.Add("easeType", iTween.EaseType.linear);
            this.temp_Hashtable.Add("time", 0.3f);
            if (content == null)
            {
                this.temp_Hashtable.Add("oncompletetarget", this.gameObject);
                this.temp_Hashtable.Add("oncomplete", "AnimationCaller_FinishOpenAnimation");
            }
            this.temp_Hashtable.Add("onupdatetarget", this.gameObject);
            this.temp_Hashtable.Add("onupdate", "AnimationCaller_Dimmer_UpdateColor");
            iTween.ValueTo(dimmer.gameObject, this.temp_Hashtable);
        }
    }

    private void AnimationCaller_CloseAnimation()
    {
        if (content != null)
        {
            // Starts from full size, so closing always animates from fully open.
            content.transform.localScale = Vector3.one;

            this.temp_Hashtable.Clear();
            this.temp_Hashtable.Add("x", animation_StartSize.x);
            this.temp_Hashtable.Add("y", animation_StartSize.y);
            this.temp_Hashtable.Add("oncompletetarget", this.gameObject);
            this.temp_Hashtable.Add("oncomplete", "AnimationCaller_FinishCloseAnimation");
            this.temp_Hashtable.Add("easeType", iTween.EaseType.easeInBack);
            this.temp_Hashtable.Add("time", 0.3f);
            iTween.ScaleTo(content, this.temp_Hashtable);

            // Open temporary blocker.
            UI_Page<UI_ClickBlocker>.OpenPage();
        }

        if (dimmer != null)
        {
            this.temp_Hashtable.Clear();
            this.temp_Hashtable.Add("from", animation_DimmerColor);
            this.temp_Hashtable.Add("to", Color.clear);
            this.temp_Hashtable.Add("easeType", iTween.EaseType.linear);
            this.temp_Hashtable.Add("time", 0.3f);
            if (content == null)
            {
                this.temp_Hashtable.Add("oncompletetarget", this.gameObject);
                this.temp_Hashtable.Add("oncomplete", "AnimationCaller_FinishCloseAnimation");
            }
            this.temp_Hashtable.Add("onupdatetarget", this.gameObject);
            this.temp_Hashtable.Add("onupdate", "AnimationCaller_Dimmer_UpdateColor");
            iTween.ValueTo(dimmer.gameObject, this.temp_Hashtable);
        }
    }

    /// <summary>
    /// Called for each tween update with the interpolated colour.
    /// </summary>
    private void AnimationCaller_Dimmer_UpdateColor(Color _color)
    {
        dimmer.color = _color;
    }

    /// <summary>
    /// Runs from whichever tween carries the completion callback. The callback runs after the
    /// blocker closes.
    /// </summary>
    private void AnimationCaller_FinishOpenAnimation() {
        //We do not continue next action until the AnimationObject is finish.
        // So close temporary Blocker.
        UI_Page<UI_ClickBlocker>.ClosePage();

        if (openCallBack != null)
        {
            openCallBack();
            openCallBack = null;
        }
    }

    /// <summary>
    /// The page is deactivated only once the tween has finished, so the close animation stays
    /// visible.
    /// </summary>
    private void AnimationCaller_FinishCloseAnimation()
    {
        //Set active false after closed
        this.SetActive(false);

        // Close temporary Blocker.
        UI_Page<UI_ClickBlocker>.ClosePage();

        if (closeCallBack != null) {
            closeCallBack();
            closeCallBack = null;
        }
    }

}
