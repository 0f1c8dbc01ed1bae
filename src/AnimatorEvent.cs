/*
 * Wraps the Animator on this object, or on its first child when the root has none, so callers can
 * start a clip, a trigger or a bool condition and get UnityEvents when the object is shown,
 * finished or hidden. Awake caches the SpriteRenderer and reads the controller's trigger
 * parameters, which also resolves anim, and then calls Default to reset state. Every Play variant
 * ends in Show, which marks the component in use and fires onShowEvent. Finished and Hide
 * deactivate the object and fire their own events, with Hide passing this component so a listener
 * can tell which instance was hidden. The Get*Animation methods fill the hidden arrays of clip,
 * trigger and bool names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))]
public class AnimatorEvent : MonoBehaviour
{
    // Store hidden properties in Inspector
    [HideInInspector] public int m_choiceIndex = 0;
    [HideInInspector] public int m_triggerConditionIndex = 0;
    [HideInInspector] public int m_boolConditionIndex = 0;
    [HideInInspector] public string[] m_boolConditionList;
    [HideInInspector] public string m_animationClip = null;

    /// <summary>
    /// 0 selects the first entry of m_listUseDefualtSprite ("ON") and makes Default restore
    /// default_img; the initial 1 ("OFF") leaves the current sprite alone.
    /// </summary>
    [HideInInspector] public int m_useDefualtSprite = 1;
    [HideInInspector] public string[] m_listUseDefualtSprite = { "ON", "OFF" };


    /// <summary>
    /// Starts with one empty slot; GetNameAnimation replaces the array only when the controller has
    /// more clips than the array holds.
    /// </summary>
    [HideInInspector] public string[] m_listAnimationName = new string[1];
    [HideInInspector] public string[] m_triggerConditionList = new string[1];

    // Anim componants
    [HideInInspector] public ANIMATION state = ANIMATION.IDLE;
    /// <summary>
    /// Default and Show set status ON and Finished sets it OFF; Hide changes only state, to HIDE,
    /// and leaves status as it was.
    /// </summary>
    [HideInInspector] public ANIMATION_STATUS status = ANIMATION_STATUS.ON;
    [HideInInspector] public Animator anim;
    [HideInInspector] public SpriteRenderer spriteRenderer;

    [HideInInspector]
    public bool m_boolActive = true;

    [HideInInspector] public Sprite default_img = null;

    public UnityEvent onShowEvent;
    public UnityEvent onFinishedEvent;

    [SerializeField] public AnimHideEvent onHidedEvent;
    /// <summary>
    /// True from Show until Hide; Finished does not clear it.
    /// </summary>
    public bool m_isUsing = false;


    // Event
    [System.Serializable]
    public class AnimHideEvent : UnityEvent<AnimatorEvent> { }

    // Enum
    public enum ANIMATION { IDLE, SHOW, HIDE, FINISH }
    public enum ANIMATION_STATUS { ON, OFF }

    private bool m_isHaveAnimatorInRoot = false;


    /// <summary>
    /// Order matters: GetTriggerConditionAnimation resolves anim through GetNameAnimation before
    /// Default runs, and PlayWithTrigger and PlayWithBool use anim before calling Show, so they
    /// rely on this.
    /// </summary>
    private void Awake()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        GetTriggerConditionAnimation();
        Default();
    }

    public void Test()
    {

    }

    private void OnValidate()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public string[] GetNameAnimation()
    {
        // Decides where anim comes from: the Animator on this object if there is one, otherwise
        // the Animator on child 0.
        m_isHaveAnimatorInRoot = GetComponent<Animator>() != null;

        if (anim == null)
        {
            if (m_isHaveAnimatorInRoot)
            {
                anim = GetComponent<Animator>();
            }
            else
            {
                // Reaching this branch needs at least one child, because GetChild(0) on an object
                // with no children throws.
                anim = transform.GetChild(0).GetComponent<Animator>();
            }
        }

        if (anim.runtimeAnimatorController != null)
        {
            // Store animation
            AnimationClip[] list = anim.runtimeAnimatorController.animationClips;
            int listAmount = list.Length;

            // The name array is rebuilt only when it is shorter than the clip list. With 1 slot
            // and 3 clips it becomes 3 names, but an array that is already 3 long is returned
            // unchanged even if the controller now has 2 clips.
            if (m_listAnimationName.Length < listAmount)
            {
                m_listAnimationName = new string[listAmount];

                for (int i = 0; i < listAmount; i++)
                {
                    m_listAnimationName[i] = list[i].name;
                }
            }

            return m_listAnimationName;
        }
        else
        {
            // Null means no controller is assigned, so callers get no names.
            return null;
        }

    }


    /// <summary>
    /// Collects the names of Trigger parameters, in controller order, into a new
    /// m_triggerConditionList on each call; an Animator with no triggers yields an empty array, not
    /// null.
    /// </summary>
    public string[] GetTriggerConditionAnimation()
    {
        GetNameAnimation();

        if (anim != null)
        {
            AnimatorControllerParameter[] parameters = anim.parameters;
            List<string> str = new List<string>();

            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].type == AnimatorControllerParameterType.Trigger)
                {
                    str.Add(parameters[i].name);
                }
            }

            m_triggerConditionList = new string[str.Count];

            for (int i = 0; i < m_triggerConditionList.Length; i++)
            {
                m_triggerConditionList[i] = str[i];
            }

            return m_triggerConditionList;
        }

        return null;
    }

    /// <summary>
    /// Works like GetTriggerConditionAnimation but for Bool parameters; it returns null while the
    /// object is inactive (activeSelf false) and leaves m_boolConditionList untouched in that case.
    /// </summary>
    public string[] GetBoolConditionAnimation()
    {
        GetNameAnimation();

        if (gameObject.activeSelf)
        {
            if (anim.parameters != null)
            {
                AnimatorControllerParameter[] parameters = anim.parameters;
                List<string> str = new List<string>();

                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].type == AnimatorControllerParameterType.Bool)
                    {
                        str.Add(parameters[i].name);
                    }
                }

                m_boolConditionList = new string[str.Count];

                for (int i = 0; i < m_boolConditionList.Length; i++)
                {
                    m_boolConditionList[i] = str[i];
                }

                return m_boolConditionList;
            }

            return null;


        }

        return null;
    }

    /// <summary>
    /// Falls back only to the root Animator, unlike GetNameAnimation, which can also pick child 0.
    /// </summary>
    public Animator GetAnimator()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();

        }

        return anim;
    }

    /// <summary>
    /// Common using
    /// </summary>
    public void Default()
    {
        status = ANIMATION_STATUS.ON;
        state = ANIMATION.IDLE;

        // The sprite reset runs only when a SpriteRenderer was found and m_useDefualtSprite is 0.
        if (spriteRenderer != null)
        {
            if (m_useDefualtSprite == 0)
            {
                spriteRenderer.sprite = default_img;
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.b, 1);
            }
        }

        // Reset rotation
        gameObject.transform.localEulerAngles = Vector3.zero;
        // Turning the object off and on again gives its components a fresh OnDisable/OnEnable
        // cycle, and the object ends active even if Hide or Finished had deactivated it.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

    }


    /// <summary>
    /// Common useing
    /// </summary>
    public void Show()
    {
        status = ANIMATION_STATUS.ON;
        state = ANIMATION.SHOW;

        // Lazily resolves anim from this object, so Play can use it right after Show returns.
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }

        m_isUsing = true;
        onShowEvent.Invoke();
    }

    /// <summary>
    /// Play default animation
    /// </summary>
    public void Play()
    {
        // Default resets and re-activates the object first, then Show marks it in use and resolves
        // anim, and only then is the trigger fired.
        Default();
        Show();

        if (anim.parameters != null)
        {
            // Clearing the trigger before setting it drops any unconsumed "show" trigger left from
            // an earlier call, so each Play leaves it set exactly once.
            anim.ResetTrigger("show");
            anim.SetTrigger("show");
        }
    }

    /// <summary>
    /// Play animation with multi condition by trigger
    /// </summary>
    /// <param name="condition"></param>
    public void PlayWithTrigger(string condition)
    {
        // anim is used before Show runs, so it must already be set, as Awake does.
        if (anim.parameters != null)
        {
            anim.ResetTrigger(condition);
            anim.SetTrigger(condition);
        }


        Show();
    }


    /// <summary>
    /// Play animation with multi condition by bool
    /// </summary>
    /// <param name="condition"></param>
    public void PlayWithBool(string condition, bool swicth)
    {
        // Sets the bool to the given value without resetting the object through Default, unlike
        // Play and PlayAnimation.
        anim.SetBool(condition, swicth);
        Show();
    }

    public void PlayAnimation(string animationName)
    {
        Default();
        // Layer 0 and normalized time 0 start the named state from its beginning on the base
        // layer, even if it is already playing.
        anim.Play(animationName, 0, 0);
        Show();
    }

    public void Finished()
    {
        status = ANIMATION_STATUS.OFF;
        state = ANIMATION.FINISH;
        // The object is deactivated before listeners run, so they see it inactive.
        gameObject.SetActive(false);

        if (onFinishedEvent != null)
        {
            onFinishedEvent.Invoke();
        }

    }

    public void Hide()
    {
        state = ANIMATION.HIDE;
        gameObject.SetActive(false);

        // Listeners run while m_isUsing is still true; it is cleared only after they return.
        onHidedEvent.Invoke(this);

        m_isUsing = false;
    }

    /// <summary>
    /// Each Add method creates its event on first use, so listeners can be registered even when the
    /// event field is null.
    /// </summary>
    public void AddShowedEvent(UnityAction action)
    {
        if (onShowEvent == null)
        {
            onShowEvent = new UnityEvent();
        }

        onShowEvent.AddListener(action);
    }

    public void AddFinishedEvent(UnityAction action)
    {
        if (onFinishedEvent == null)
        {
            onFinishedEvent = new UnityEvent();
        }

        onFinishedEvent.AddListener(action);
    }

    public void AddHidedEvent(UnityAction<AnimatorEvent> action)
    {
        if (onHidedEvent == null)
        {
            onHidedEvent = new AnimHideEvent();
        }

        onHidedEvent.AddListener(action);
    }



    /// <summary>
    /// Each Remove method does nothing when its event is null.
    /// </summary>
    public void RemoveShowedEvent(UnityAction action)
    {
        if (onShowEvent != null)
        {
            onShowEvent.RemoveListener(action);
        }
    }

    public void RemoveFinishedEvent(UnityAction action)
    {
        if (onFinishedEvent != null)
        {
            onFinishedEvent.RemoveListener(action);
        }
    }

    public void RemoveHidedEvent(UnityAction<AnimatorEvent> action)
    {
        if (onHidedEvent != null)
        {
            onHidedEvent.RemoveListener(action);
        }
    }

}
