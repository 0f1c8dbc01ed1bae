/*
 * Shows a win-streak counter with a chip stack and a reward box tier that grow as the count rises.
 * UpdateWin accepts only larger counts, updates the text and maps the count to a tier in
 * SelectStackTween. SelectStackTween stores that tier's stack and box objects in shared fields
 * before it starts the tweens. The tween steps chain through iTween oncomplete callbacks and
 * Invoke, and all of them read those fields and refill one shared Hashtable. Clear must therefore
 * run first, as Awake does, to create that table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VJWinComboReward : MonoBehaviour {
    [Header("Frame")] 
    public GameObject frame;
   
    [Header("Stack")]
    public GameObject stack1;
    public GameObject stack2;
    public GameObject stack3;
    public GameObject stack4;

    [Header("Box Reward")] 
    public GameObject box_wood;
    public GameObject box_bronze;
    public GameObject box_silver;
    public GameObject box_gold;
    public GameObject box_wood_idle;
    public GameObject box_wood_open;
    public GameObject box_bronze_idle;
    public GameObject box_bronze_open;
    public GameObject box_silver_idle;
    public GameObject box_silver_open;
    public GameObject box_gold_idle;
    public GameObject box_gold_open;

    [Header("Current Win Text")] 
    public Text current_win_txt;

    [Header("Sparkle FX")] 
    public GameObject sparkle;
    
    /// <summary>
    /// Highest count shown so far. UpdateWin compares new counts against it, and Clear resets it to
    /// 0.
    /// </summary>
    private int current_win = 0;
    
    /// <summary>
    /// Objects of the current tier, set by SelectStackTween and read by the later callbacks. If a
    /// new tier is chosen mid-animation, the remaining steps act on the new tier's objects.
    /// </summary>
    private GameObject m_tween_stack_obj;
    
    private GameObject m_tween_reward_box_obj;
    private GameObject m_tween_idle_reward_box_obj;
    private GameObject m_tween_open_reward_box_obj;
    
    private Hashtable m_tween;

    void Awake()
    {
        Clear();
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Ignores counts that are not above the stored one, such as 3 after 5, so the display never
    /// steps back.
    /// </summary>
    public void UpdateWin(int current_win)
    {
        if (this.current_win < current_win)
        {
            this.current_win = current_win;
            current_win_txt.text = FENRARIXHelper.ConvertCurrency(this.current_win);
            SelectStackTween(this.current_win);
        }
    }

    /// <summary>
    /// Returns the widget to its empty state: count 0, no sparkle or stacks, only the wood box
    /// shown, and every box tier back to its idle child.
    /// </summary>
    public void Clear()
    {
        m_tween = new Hashtable();
        current_win = 0;
        current_win_txt.text = FENRARIXHelper.ConvertCurrency(current_win);

        FENRARIXHelper.SetActive(sparkle, false);
        
        FENRARIXHelper.SetActive(stack1, false);
        FENRARIXHelper.SetActive(stack2, false);
        FENRARIXHelper.SetActive(stack3, false);
        FENRARIXHelper.SetActive(stack4, false);

        FENRARIXHelper.SetActive(box_wood, true);
        FENRARIXHelper.SetActive(box_bronze, false);
        FENRARIXHelper.SetActive(box_silver, false);
        FENRARIXHelper.SetActive(box_gold, false);

        FENRARIXHelper.SetActive(box_wood_idle, true);
        FENRARIXHelper.SetActive(box_wood_open, false);
        FENRARIXHelper.SetActive(box_bronze_idle, true);
        FENRARIXHelper.SetActive(box_bronze_open, false);
        FENRARIXHelper.SetActive(box_silver_idle, true);
        FENRARIXHelper.SetActive(box_silver_open, false);
        FENRARIXHelper.SetActive(box_gold_idle, true);
        FENRARIXHelper.SetActive(box_gold_open, false);
    }

    /// <summary>
    /// Even counts 0, 2, 4 and 6 bring in a new box tier closed, and the odd counts 1, 3 and 5, and
    /// also 10, add a stack and open the box. For example, 2 pops in the bronze box, and 3 shows
    /// stack2 and opens that box; 6 pops in the gold box, and 10 shows stack4 and opens it. Counts
    /// with no case, such as 7 to 9, only update the text.
    /// </summary>
    void SelectStackTween(int stack)
    {
        switch (stack)
        {
            case 0:
                m_tween_stack_obj = stack1;
                
                m_tween_reward_box_obj = box_wood;
                m_tween_idle_reward_box_obj = box_wood_idle;
                m_tween_open_reward_box_obj = box_wood_open;
                
                TweenBox();
                break;
            case 1:
                m_tween_stack_obj = stack1;
                
                m_tween_reward_box_obj = box_wood;
                m_tween_idle_reward_box_obj = box_wood_idle;
                m_tween_open_reward_box_obj = box_wood_open;
                
                TweenStack();
                TweenOpenBox();
                break;
            case 2:
                m_tween_stack_obj = stack2;
                
                m_tween_reward_box_obj = box_bronze;
                m_tween_idle_reward_box_obj = box_bronze_idle;
                m_tween_open_reward_box_obj = box_bronze_open;
                
                TweenBox();
                break;
            case 3:
                m_tween_stack_obj = stack2;
                
                m_tween_reward_box_obj = box_bronze;
                m_tween_idle_reward_box_obj = box_bronze_idle;
                m_tween_open_reward_box_obj = box_bronze_open;
                
                TweenStack();
                TweenOpenBox();
                break;
            case 4:
                m_tween_stack_obj = stack3;
                
                m_tween_reward_box_obj = box_silver;
                m_tween_idle_reward_box_obj = box_silver_idle;
                m_tween_open_reward_box_obj = box_silver_open;
                
                TweenBox();
                break;
            case 5:
                m_tween_stack_obj = stack3;
                
                m_tween_reward_box_obj = box_silver;
                m_tween_idle_reward_box_obj = box_silver_idle;
                m_tween_open_reward_box_obj = box_silver_open;
                
                TweenStack();
                TweenOpenBox();
                break;
            case 6:
                m_tween_stack_obj = stack3;
                
                m_tween_reward_box_obj = box_gold;
                m_tween_idle_reward_box_obj = box_gold_idle;
                m_tween_open_reward_box_obj = box_gold_open;
                
                TweenBox();
                break;
            case 10:
                m_tween_stack_obj = stack4;
                
                m_tween_reward_box_obj = box_gold;
                m_tween_idle_reward_box_obj = box_gold_idle;
                m_tween_open_reward_box_obj = box_gold_open;
                
                TweenStack();
                TweenOpenBox();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the stack from zero width and height, with z kept at 1. It overshoots to 1.2 after 0.2
    /// s, then TweenStackNextStep settles it at 1 over 0.3 s. The sparkle starts at the same time.
    /// </summary>
    void TweenStack()
    {
        FENRARIXHelper.SetActive(m_tween_stack_obj, true);
        m_tween_stack_obj.transform.localScale = new Vector3(0, 0, 1);

        // The table is cleared before each use so that keys from the previous tween, such as
        // oncomplete, do not carry into this one.
        m_tween.Clear();
        m_tween.Add("x", 1.2);
        m_tween.Add("y", 1.2);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("delay", 0.2);
        m_tween.Add("time", 0.2);
        m_tween.Add("oncomplete", "TweenStackNextStep");
        m_tween.Add("oncompletetarget", this.gameObject);
        iTween.ScaleTo(m_tween_stack_obj, m_tween);
        
        TweenSparkle();
    }

    void TweenStackNextStep()
    {
        m_tween.Clear();
        m_tween.Add("x", 1);
        m_tween.Add("y", 1);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.3);
        iTween.ScaleTo(m_tween_stack_obj, m_tween);
    }

    /// <summary>
    /// Activates the tier box and grows its idle child from nothing to 0.65 after 0.3 s, leaving
    /// the box closed.
    /// </summary>
    void TweenBox()
    {
        FENRARIXHelper.SetActive(m_tween_reward_box_obj, true);
        m_tween_idle_reward_box_obj.transform.localScale = new Vector3(0, 0, 1);

        m_tween.Clear();
        m_tween.Add("x", 0.65);
        m_tween.Add("y", 0.65);
        m_tween.Add("easeType", iTween.EaseType.linear);
        m_tween.Add("delay", 0.3);
        m_tween.Add("time", 0.1);
        iTween.ScaleTo(m_tween_idle_reward_box_obj.gameObject, m_tween);
    }

    /// <summary>
    /// Scales the idle child twice on a timeline: to 1.3 between 0.3 s and 0.6 s, then to 1 between
    /// 0.6 s and 0.7 s. TweenBoxNextStep then waits a further 0.4 s, so the opening starts about
    /// 1.1 s after this call.
    /// </summary>
    void TweenOpenBox()
    {
        FENRARIXHelper.SetActive(m_tween_reward_box_obj, true);

        m_tween.Clear();
        m_tween.Add("x", 1.3);
        m_tween.Add("y", 1.3);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.3);
        m_tween.Add("delay", 0.3);
        iTween.ScaleTo(m_tween_idle_reward_box_obj.gameObject, m_tween);

        m_tween.Clear();
        m_tween.Add("x", 1);
        m_tween.Add("y", 1);
        m_tween.Add("easeType", iTween.EaseType.linear);
        m_tween.Add("delay", 0.6);
        m_tween.Add("time", 0.1);
        m_tween.Add("oncompletetarget", this.gameObject);
        m_tween.Add("oncomplete", "TweenBoxNextStep");
        iTween.ScaleTo(m_tween_idle_reward_box_obj.gameObject, m_tween);
    }

    void TweenBoxNextStep()
    {
        Invoke("TweenAnimateOpenBox" , 0.4f);
    }

    /// <summary>
    /// Lifts the box 10 local units in 0.1 s, for example from y 0 to 10. The next step swaps the
    /// idle child for the open one and drops the box back by 10 from wherever it ended.
    /// </summary>
    void TweenAnimateOpenBox()
    {
        m_tween.Clear();
        m_tween.Add("y", m_tween_reward_box_obj.transform.localPosition.y + 10);
        m_tween.Add("islocal", true);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.1);
        m_tween.Add("oncompletetarget", this.gameObject);
        m_tween.Add("oncomplete", "TweenAnimateOpenBoxNextStep");
        iTween.MoveTo(m_tween_reward_box_obj.gameObject, m_tween);
    }

    void TweenAnimateOpenBoxNextStep()
    {
        FENRARIXHelper.SetActive(m_tween_idle_reward_box_obj, false);
        FENRARIXHelper.SetActive(m_tween_open_reward_box_obj, true);
        
        m_tween.Clear();
        m_tween.Add("y", m_tween_reward_box_obj.transform.localPosition.y - 10);
        m_tween.Add("islocal", true);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.1);
        iTween.MoveTo(m_tween_reward_box_obj.gameObject, m_tween);
    }

    /// <summary>
    /// Stops any earlier sparkle tween and restarts it at the stack's position with no rotation,
    /// growing from zero to 0.7 after 0.1 s. It stays visible until Clear.
    /// </summary>
    void TweenSparkle()
    {
        iTween.Stop(sparkle);
        sparkle.SetActive(true);
        sparkle.transform.localPosition = m_tween_stack_obj.transform.localPosition;
        sparkle.transform.localEulerAngles = Vector3.zero;
        sparkle.transform.localScale = new Vector3(0, 0, 1);

        m_tween.Clear();
        m_tween.Add("x", 0.7);
        m_tween.Add("y", 0.7);
        m_tween.Add("easeType", iTween.EaseType.linear);
        m_tween.Add("time", 0.1);
        m_tween.Add("delay", 0.1);
        iTween.ScaleTo(sparkle.gameObject, m_tween);
    }

    System.Collections.IEnumerator TestStackTween()
    {
        yield return new WaitForSeconds(10);
        UpdateWin(0);

        yield return new WaitForSeconds(3);
        UpdateWin(1);

        yield return new WaitForSeconds(3);
        UpdateWin(2);

        yield return new WaitForSeconds(3);
        UpdateWin(3);

        yield return new WaitForSeconds(3);
        UpdateWin(4);

        yield return new WaitForSeconds(3);
        UpdateWin(5);

        yield return new WaitForSeconds(3);
        UpdateWin(6);

        yield return new WaitForSeconds(3);
        UpdateWin(7);

        yield return new WaitForSeconds(3);
        UpdateWin(8);

        yield return new WaitForSeconds(3);
        UpdateWin(9);

        yield return new WaitForSeconds(3);
        UpdateWin(10);
    }
}
