/*
 * Moves a sprite object along a named iTween path from one chair position to another, then plays
 * an animation and sound chosen by its asset name. A caller runs Initialize to set the asset name
 * and SetAction to store chairs, sort order and delay, then calls Move. On arrival the tween calls
 * OnFinishMove, which clears isMoving, while isDone stays false until Finished is called. Paths
 * exist only in ascending chair order, so descending trips reuse the ascending path reversed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionUnit : MonoBehaviour
{
    private const string pathName = "ActionPath";

    private SpriteRenderer action_sprite;
    private AnimatorEvent action_anim;

    /// <summary>
    /// Holds every ascending pair "a-b" with 1 ≤ a &lt; b ≤ 9; IsPathInverse treats any pair not in
    /// this list as needing a reversed path.
    /// </summary>
    private List<string> pathList = new List<string>();

    public float speed = 20.0f;
    public float scale = 100.0f;

    public bool isMoving;
    public bool isDone = true;
    public bool haveAsset;

    private float delay;
    private int item_id;
    public string asset_name = string.Empty;
    private Transform target;
    private int startChairPosition;
    private int targetChairPosition;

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

    // Awake join to the list
    void Awake()
    {
        pathList.Add("1-2");
        pathList.Add("1-3");
        pathList.Add("1-4");
        pathList.Add("1-5");
        pathList.Add("1-6");
        pathList.Add("1-7");
        pathList.Add("1-8");
        pathList.Add("1-9");

        pathList.Add("2-3");
        pathList.Add("2-4");
        pathList.Add("2-5");
        pathList.Add("2-6");
        pathList.Add("2-7");
        pathList.Add("2-8");
        pathList.Add("2-9");

        pathList.Add("3-4");
        pathList.Add("3-5");
        pathList.Add("3-6");
        pathList.Add("3-7");
        pathList.Add("3-8");
        pathList.Add("3-9");

        pathList.Add("4-5");
        pathList.Add("4-6");
        pathList.Add("4-7");
        pathList.Add("4-8");
        pathList.Add("4-9");

        pathList.Add("5-6");
        pathList.Add("5-7");
        pathList.Add("5-8");
        pathList.Add("5-9");

        pathList.Add("6-7");
        pathList.Add("6-8");
        pathList.Add("6-9");

        pathList.Add("7-8");
        pathList.Add("7-9");

        pathList.Add("8-9");

        // SetAction and Move dereference action_anim, so a child AnimatorEvent must exist by the
        // time they run.
        if (action_anim == null)
        {
            action_anim = gameObject.GetComponentInChildren<AnimatorEvent>();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Initialize(string itemAsset)
    {
        asset_name = itemAsset;
        // The Vector2 widens to a Vector3 with z set to 0, so x and y both take the scale value.
        gameObject.transform.localScale = new Vector2(scale, scale);
        haveAsset = true;
    }

    /// <summary>
    /// Only stores values; nothing moves until Move reads them.
    /// </summary>
    public void SetAction(int startChairPosition, int targetChairPosition, int item_id, int sortOrder, Transform target, float delay)
    {
        this.startChairPosition = startChairPosition;
        this.targetChairPosition = targetChairPosition;
        this.item_id = item_id;
        this.target = target;
        this.delay = delay;
        this.action_anim.spriteRenderer.sortingOrder = sortOrder;
    }

    public void Move()
    {
        Hashtable tween = new Hashtable();
        isMoving = true;
        isDone = false;
        string path = string.Empty;

        action_anim.Default();

        // Example: start 7 and target 3 give "7-3", which is not listed, so the path
        // "ActionPath3-7" is fetched reversed and still runs from chair 7 to chair 3.
        if (IsPathInverse(startChairPosition, targetChairPosition))
        {
            path = pathName + targetChairPosition + "-" + startChairPosition;
            tween.Add("path", iTweenPath.GetPathReversed(path));
        }
        else
        {
            path = pathName + startChairPosition + "-" + targetChairPosition;
            tween.Add("path", iTweenPath.GetPath(path));
        }

        tween.Add("delay", this.delay);
        tween.Add("easeType", iTween.EaseType.linear);
        tween.Add("speed", this.speed);

        // iTween calls OnFinishMove by name on this object once the path ends, after the delay
        // plus the travel time at the given speed.
        tween.Add("oncompletetarget", gameObject);
        tween.Add("oncomplete", "OnFinishMove");

        iTween.MoveTo(gameObject, tween);

        gameObject.transform.SetAsFirstSibling();
        FENRARIXSoundManager.Instance.PlaySFX("SFX_action Sending", false);
    }

    // @event Completed animation
    void OnFinishMove()
    {
        action_anim.PlayAnimation(asset_name);      
        FENRARIXSoundManager.Instance.PlaySFX("SFX_action " + asset_name, false);
        isMoving = false;
    }

    public void Finished()
    {
        isDone = true;
    }

    public bool IsPathInverse(int startChairNumber, int targetChairNumber)
    {
        // Linear scan of the 36 listed pairs; a pair with equal numbers or numbers outside 1 to 9
        // is also reported as inverse.
        string path_result = startChairNumber + "-" + targetChairNumber;

        foreach (string pathAvaliable in pathList)
        {
            if (pathAvaliable == path_result)
            {
                return false;
            }
        }

        return true;
    }
}
