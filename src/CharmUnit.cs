/*
 * Flies an item icon from one seat position to another along a named iTweenPath, fades it out, and
 * then hands the item to the ChairManager for the receiving chair. Callers run Initialize to set
 * the sprite, SetCharm to store chairs, positions, item and start delay, and then Move. Move's
 * tween calls FadeOut by name on arrival, and FadeOut drives UpdateAlpha each frame before calling
 * OnFinishMove at the end. IsMoving is true from Move until OnFinishMove, while IsDone stays false
 * after Move until a caller calls Finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharmUnit : MonoBehaviour 
{
    #region VARIABLE

    [Header("UI")]
    public Image charm_img;

    private bool isMoving;
    private bool haveAsset;

    /// <summary>
    /// Path names are this prefix followed directly by the two position numbers with the smaller
    /// first, for example ActionPath2-5, with no separator after the prefix.
    /// </summary>
    private const string pathName = "ActionPath";
    private float speed = 20f;
    private float delay;

    private ItemBO itemBO;
    private Transform target;

    private int senderChairNumber;
    private int receiverChairNumber;
    private int startChairPosition;
    private int targetChairPosition;

    private ChairManager chairManager;
    private bool isDone = true;

    private string asset_name = string.Empty;

    private List<string> pathList = new List<string>();
    
    #endregion

    #region METHOD
    #region GETER / SETTER

    public bool IsMoving
    {
        get { return isMoving; }
    }

    public bool HaveAsset
    {
        get { return haveAsset; }
    }

    public bool IsDone
    {
        get { return isDone; }
    }

    public string AssetName
    {
        get { return asset_name; }
    }

    #endregion

    #region UNITY_FUNCTION

    void Awake()
    {
        // Lists all 36 pairs of positions 1 to 9 with the smaller number first, so only those
        // paths need to exist as named paths; the opposite direction is read backwards from the
        // same path.
        pathList.Add("1-2"); pathList.Add("1-3"); pathList.Add("1-4");
        pathList.Add("1-5"); pathList.Add("1-6"); pathList.Add("1-7");
        pathList.Add("1-8"); pathList.Add("1-9"); pathList.Add("2-3");
        pathList.Add("2-4"); pathList.Add("2-5"); pathList.Add("2-6");
        pathList.Add("2-7"); pathList.Add("2-8"); pathList.Add("2-9");
        pathList.Add("3-4"); pathList.Add("3-5"); pathList.Add("3-6");
        pathList.Add("3-7"); pathList.Add("3-8"); pathList.Add("3-9");
        pathList.Add("4-5"); pathList.Add("4-6"); pathList.Add("4-7");
        pathList.Add("4-8"); pathList.Add("4-9"); pathList.Add("5-6");
        pathList.Add("5-7"); pathList.Add("5-8"); pathList.Add("5-9");
        pathList.Add("6-7"); pathList.Add("6-8"); pathList.Add("6-9");
        pathList.Add("7-8"); pathList.Add("7-9"); pathList.Add("8-9");
    }

    private void Start()
    {

    }

    void Update()
    {

    }

    #endregion

    #region GENERAL_FUNCTION

    public void Initialize(string itemAsset)
    {
        asset_name = itemAsset;
        // The icon is forced to 100 by 100 whatever the sprite's own size.
        charm_img.sprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemAsset);
        charm_img.rectTransform.sizeDelta = new Vector2(100f, 100f);
        haveAsset = true;
    }

    public void SetCharm(int startChairNumber, int targetChairNumber, int startChairPosition, int targetChairPosition, ItemBO itemBO, float delay)
    {
        this.senderChairNumber = startChairNumber;
        this.receiverChairNumber = targetChairNumber;
        this.startChairPosition = startChairPosition;
        this.targetChairPosition = targetChairPosition;
        this.itemBO = itemBO;
        this.delay = delay;
    }

    public void Move()
    {
        Hashtable ht = new Hashtable();
        // Stopping first means a second Move on a unit still in flight starts from its current
        // spot instead of stacking two tweens.
        iTween.Stop(this.gameObject);

        isMoving = true;
        isDone = false;

        string path = string.Empty;
        // Example: start 5 and target 2 give "5-2", which is not listed, so ActionPath2-5 is
        // fetched reversed; start 2 and target 5 use ActionPath2-5 forward.
        if (IsPathInverse(startChairPosition, targetChairPosition))
        {
            path = pathName + targetChairPosition + "-" + startChairPosition;
            ht.Add("path", iTweenPath.GetPathReversed(path));
        }
        else
        {
            path = pathName + startChairPosition + "-" + targetChairPosition;
            ht.Add("path", iTweenPath.GetPath(path));
        }

        ht.Add("delay", delay);
        ht.Add("easeType", iTween.EaseType.linear);
        // With a speed value iTween times the move by path length at 20 units per second, so
        // longer paths take longer.
        ht.Add("speed", speed);

        ht.Add("oncompletetarget", this.gameObject);
        ht.Add("oncomplete", "FadeOut");
        iTween.MoveTo(this.gameObject, ht);

        // As the first sibling it is drawn before, and so beneath, the other children of its
        // parent.
        this.gameObject.transform.SetAsFirstSibling();
    }

    private void FadeOut()
    {
        charm_img.gameObject.SetActive(true);

        Hashtable ht = new Hashtable();
        ht.Add("from", 1);
        ht.Add("to", 0);
        ht.Add("time", 0.5f);
        ht.Add("easeType", iTween.EaseType.linear);

        ht.Add("onupdatetarget", this.gameObject);
        ht.Add("onupdate", "UpdateAlpha");

        ht.Add("oncompletetarget", this.gameObject);
        ht.Add("oncomplete", "OnFinishMove");
        iTween.ValueTo(this.gameObject, ht);
    }

    private void UpdateAlpha(float alpha)
    {
        charm_img.color = new Color(charm_img.color.r, charm_img.color.g, charm_img.color.b, alpha);
    }

    private void OnFinishMove()
    {
        // isDone is left false here; it only becomes true when a caller calls Finished.
        charm_img.gameObject.SetActive(false);

        isMoving = false;

        chairManager = FindObjectOfType<ChairManager>();
        chairManager.UpdateCharmOnChair(receiverChairNumber, itemBO);
    }

    public void Finished()
    {
        isDone = true;
    }

    /// <summary>
    /// Returns true for any pair not in pathList, which includes equal positions and numbers
    /// outside 1 to 9, not only reversed pairs.
    /// </summary>
    public bool IsPathInverse(int startChairNumber, int targetChairNumber)
    {
        string path = startChairNumber + "-" + targetChairNumber;
        foreach(string s in pathList)
        {
            if(s == path)
            {
                return false;
            }
        }

        return true;
    }

    #endregion
    #endregion
}
