/*
 * Runs one reusable chip image that is set up either as a center stack through SetChipStack or as
 * a chair's chip through SetChip. It is then moved, faded in or faded out with iTween and Invoke
 * calls that name methods on this object. Move picks its sequence from the stored MoveMode and
 * uses the delay, target and visibility from the last setup or setter calls. Every fade-out path
 * ends in Clear, which stops tweens, drops ownership and restores full alpha so the chip can be
 * set up again. HaveOwner is true from a setup call until the next Clear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChipUnit : MonoBehaviour
{
    #region VARIABLES

    /// <summary>
    /// NORMAL slides after the delay and shows the chip when the slide starts; FADE_HIDE shows it
    /// at once, then after the delay slides and fades it away; AWAIT_FADE_HIDE keeps it hidden
    /// until that point; FADE_IN keeps it hidden, then slides it while fading it in.
    /// </summary>
    public enum MoveMode { NORMAL, FADE_HIDE, AWAIT_FADE_HIDE, FADE_IN }

    public Image chip_img;

    [SerializeField]
    private bool haveOwner = false;

    /// <summary>
    /// Duration in seconds of every slide to targetPosition.
    /// </summary>
    private float time = 0.45f;
    private float delay = 0f;

    private bool isCenterChip = false;
    private bool isMoving;
    private bool isShow = false;

    private Vector3 targetPosition = Vector3.zero;

    /// <summary>
    /// Shared by all tweens here; Hashtable.Add throws on a repeated key, so each builder calls
    /// Clear before adding.
    /// </summary>
    private Hashtable m_htTween = new Hashtable();
    private ItemBO itemBO = new ItemBO();

    private int chairNumber = 0;
    private int gamble_order = 0;
    private int take_order = 0;
    private int center_order = 0;

    private MoveMode moveMode;
    private bool isFade = false;

    #endregion

    #region METHOD/FUNCTION
    #region GETTER/SETTER

    public bool HaveOwner
    {
        get { return haveOwner; }
    }

    public float Delay
    {
        get { return delay; }
    }

    public bool IsCenterChip
    {
        get { return isCenterChip; }
    }

    public bool IsMoving
    {
        get { return isMoving; }
    }

    public bool IsShow
    {
        get { return isShow; }
    }

    public int ChairNumber
    {
        get { return chairNumber; }
    }

    public int GambleOrder
    {
        get { return gamble_order; }
    }

    public int TakeOrder
    {
        get { return take_order; }
    }

    public int CenterOrder
    {
        get { return center_order; }
    }

    #endregion

    #region UNITY_FUNCTION

    void Awake()
    {
        chip_img.gameObject.SetActive(false);
    }

    private void Start()
    {

    }

    void Update()
    {

    }

    #endregion

    #region GENERAL_FUNCTION

    public void SetChipStack(Sprite spriteChip, float delay, int center_order, bool isFade)
    {
        this.delay = delay;

        gamble_order = 0;
        take_order = 0;
        this.center_order = center_order;

        haveOwner = true;
        isCenterChip = true;

        chip_img.sprite = spriteChip;
        // A stack stays hidden until ShowChipStack, which fades it in after the delay when isFade
        // is set, or shows it at full alpha at once otherwise.
        chip_img.gameObject.SetActive(false);

        this.isFade = isFade;
    }

    public void ShowChipStack()
    {
        if (isFade)
        {
            Invoke("FadeIn", delay);
        }
        else
        {
            chip_img.color = new Color(1, 1, 1, 1);
            chip_img.gameObject.SetActive(true);
        }
    }

    public void HideChipStack(float delay)
    {
        // The parameter delays the Invoke and FadeOut then also applies the stored delay, so
        // HideChipStack(0.5f) after SetChipStack with delay 0.3 starts fading 0.8 seconds later.
        Invoke("FadeOut", delay);
    }

    void FadeIn()
    {
        // Starts transparent and reaches full alpha over 0.25 seconds; no completion callback is
        // set, so nothing is cleared afterwards.
        chip_img.color = new Color(1, 1, 1, 0);

        chip_img.gameObject.SetActive(true);
        m_htTween.Clear();
        m_htTween.Add("from", 0);
        m_htTween.Add("to", 1);
        m_htTween.Add("time", 0.25f);

        m_htTween.Add("easeType", iTween.EaseType.linear);

        m_htTween.Add("onupdatetarget", this.gameObject);
        m_htTween.Add("onupdate", "UpdateAlpha");

        iTween.ValueTo(this.gameObject, m_htTween);
    }

    void FadeOut()
    {
        chip_img.color = new Color(1, 1, 1, 0);

        chip_img.gameObject.SetActive(true);
        m_htTween.Clear();
        m_htTween.Add("from", 1);
        m_htTween.Add("to", 0);
        m_htTween.Add("time", 0.25f);
        m_htTween.Add("delay", delay);

        m_htTween.Add("easeType", iTween.EaseType.linear);

        m_htTween.Add("onupdatetarget", this.gameObject);
        m_htTween.Add("onupdate", "UpdateAlpha");

        m_htTween.Add("oncompletetarget", this.gameObject);
        // Clear at the end returns the chip to its unowned, hidden state.
        m_htTween.Add("oncomplete", "Clear");

        iTween.ValueTo(this.gameObject, m_htTween);
    }

    public void SetChip(int chairNumber, int gamebleOrder, int takeOrder, Vector3 target, ItemBO itemBO, int chipRate, float delay, MoveMode moveMode = MoveMode.NORMAL, bool isShow = true)
    {
        targetPosition = target;

        this.chairNumber = chairNumber;
        this.itemBO = itemBO;
        this.delay = delay;
        this.gamble_order = gamebleOrder;
        this.take_order = takeOrder;
        this.moveMode = moveMode;
        this.isShow = isShow;

        haveOwner = true;

        if (this.isShow)
            chip_img.gameObject.SetActive(true);
        else
            chip_img.gameObject.SetActive(false);

        // With no item the generic chip_0 resource is used; chipRate is passed to both lookups.
        if (itemBO != null)
        {
            chip_img.sprite = AssetGameManager.Instance.GetAssetChipGame(this.itemBO.asset_name, chipRate);
        }
        else
        {
            chip_img.sprite = AssetGameManager.Instance.GetResourceChip("chip_0", chipRate);
        }
    }

    public void SetMoveMode(MoveMode moveMode)
    {
        this.moveMode = moveMode;
    }

    public void SetTarget(Vector3 targetPos)
    {
        this.targetPosition = targetPos;
    }

    public void SetDelay(float delay)
    {
        this.delay = delay;
    }

    public void Popdown()
    {
        // activate chip image 
        chip_img.gameObject.SetActive(true);
        // Any running tween is stopped and alpha is set to 1 so the fade always starts from fully
        // visible, even in the middle of a slide.
        isMoving = false;
        iTween.Stop(this.gameObject);
        chip_img.color = new Color(1, 1, 1, 1);

        chip_img.gameObject.SetActive(true);
        m_htTween.Clear();
        m_htTween.Add("from", 1);
        m_htTween.Add("to", 0);
        m_htTween.Add("time", 0.25f);
        m_htTween.Add("delay", delay);

        m_htTween.Add("easeType", iTween.EaseType.linear);

        m_htTween.Add("onupdatetarget", this.gameObject);
        m_htTween.Add("onupdate", "UpdateAlpha");

        m_htTween.Add("oncompletetarget", this.gameObject);
        m_htTween.Add("oncomplete", "Clear");

        iTween.ValueTo(this.gameObject, m_htTween);
    }

    public void Move()
    {
        iTween.Stop(this.gameObject);
        if (moveMode == MoveMode.NORMAL)
        {
            isMoving = true;
            m_htTween.Clear();
            // Only x and y are tweened, so the chip keeps its z.
            m_htTween.Add("x", targetPosition.x);
            m_htTween.Add("y", targetPosition.y);
            m_htTween.Add("delay", delay);

            m_htTween.Add("easeType", iTween.EaseType.linear);
            m_htTween.Add("time", time);

            m_htTween.Add("oncompletetarget", this.gameObject);
            m_htTween.Add("oncomplete", "OnFinishMove");

            iTween.MoveTo(this.gameObject, m_htTween);

			// turn off chip
			chip_img.gameObject.SetActive(false);

            // The image was hidden just above and ShowChip brings it back after the same delay
            // that iTween waits, so the chip appears only when it starts to slide; with isShow
            // false it stays hidden throughout.
            if (isShow)
                Invoke("ShowChip", delay);
        }
        else if (moveMode == MoveMode.FADE_HIDE)
        {
            // In the fade modes isMoving is cleared only by Clear, which MoveHide schedules; after
            // FADE_IN it stays true until Clear or Popdown runs.
            isMoving = true;
            if (isShow)
                chip_img.gameObject.SetActive(true);

            Invoke("MoveHide", delay);
        }
        else if (moveMode == MoveMode.AWAIT_FADE_HIDE)
        {
            isMoving = true;
            chip_img.gameObject.SetActive(false);
            Invoke("MoveHide", delay);
        }
        else if (moveMode == MoveMode.FADE_IN)
        {
            isMoving = true;
            chip_img.gameObject.SetActive(false);
            Invoke("MoveFormHide", delay);
        }
    }

    void MoveFormHide()
    {
        chip_img.gameObject.SetActive(true);
        // No delay key is added here because the Invoke from Move has already waited; the 0.25
        // second fade-in finishes before the 0.45 second slide does.
        iTween.Stop(this.gameObject);
        isMoving = true;
        m_htTween.Clear();
        m_htTween.Add("x", targetPosition.x);
        m_htTween.Add("y", targetPosition.y);

        m_htTween.Add("easeType", iTween.EaseType.linear);
        m_htTween.Add("time", time);

        iTween.MoveTo(this.gameObject, m_htTween);

        FadeIn();
    }

    void MoveHide()
    {
        isMoving = true;
        chip_img.gameObject.SetActive(true);
        m_htTween.Clear();
        m_htTween.Add("x", targetPosition.x);
        m_htTween.Add("y", targetPosition.y);

        m_htTween.Add("easeType", iTween.EaseType.linear);
        m_htTween.Add("time", time);

        iTween.MoveTo(this.gameObject, m_htTween);

        // Clear fires at 0.75 seconds, after the 0.45 second slide but before the 0.95 second fade
        // ends, so the chip vanishes while still partly visible.
        chip_img.CrossFadeAlpha(0, 0.95f, false);
        // CrossFadeAlpha works on the canvas renderer, not the Graphic color, so Clear resets both
        // and the reused chip shows at full alpha.
        Invoke("Clear", 0.75f);
    }

    public void ShowChip()
    {
        chip_img.gameObject.SetActive(true);
    }

    public void Hide()
    {
        chip_img.gameObject.SetActive(false);
    }

    public void Clear()
    {
        iTween.Stop(this.gameObject);
        isMoving = false;

        isCenterChip = false;
        chairNumber = 0;
        delay = 0;
        gamble_order = 0;
        take_order = 0;
        haveOwner = false;

        chip_img.color = Color.white;
        chip_img.CrossFadeAlpha(1f, 0f, true);
        chip_img.gameObject.SetActive(false);
    }

    void UpdateAlpha(float alpha)
    {
        // Rewrites the color as white with the given alpha, so any tint on chip_img is replaced.
        chip_img.color = new Color(1, 1, 1, alpha);
    }

    void OnFinishMove()
    {
        isMoving = false;
    }

    #endregion

    #endregion
}
