/*
 * Animates gifts thrown from one chair to another. Awake registers OnGiftActionThrow with CM, and
 * each throw event is split into single-unit entries queued on the sender's slot in actionDatas.
 * Update drains every sender's queue one entry per delay interval, placing a pooled ActionUnit at
 * the sender's chair and moving it toward the target chair. SendGiftAction deducts chips locally,
 * asks the server to throw, and sets requestMode so the matching event can be logged to analytics.
 * Start must run before any throw is queued, because actionDatas is created there with one slot
 * per chair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThrowActionManager : FENRARIXBase {

    [Header("UI Profile")]
    public UIPlayerProfile uiPlayerProfile;

    [Header("Object")]
    public GameObject content;
    public GameObject actionPrefab;

    [Header("Action Setting")]
    public float delay = 0.35f;
    [HideInInspector]
    public RequestMode requestMode = RequestMode.NOTHING;

    /// <summary>
    /// One slot per chair, indexed by chair number minus one; each holds that chair's outgoing
    /// queue and its launch timer.
    /// </summary>
    private ActionData[] actionDatas;
    private ChairManager chairManager;

    // Data history for manage single object action.
    List<ActionUnit> giftActionUnits = new List<ActionUnit>();

    /// <summary>
    /// Total cost of the last purchase, price times amount.
    /// </summary>
    private int m_pay_price = 0;
    private int obj_index = 0;

    protected override void Awake()
    {
        base.Awake();

        if (chairManager == null) chairManager = FindObjectOfType<ChairManager>();

        CM.AddGiftActionThrow(OnGiftActionThrow);
    }

    protected override void Start()
    {
        base.Start();
        // Sized from chairManager.MaximumChair, so every valid 1-based chair number maps to an
        // index from 0 to MaximumChair - 1.
        actionDatas = new ActionData[chairManager.MaximumChair];
        for (int i = 0; i < actionDatas.Length; i++)
        {
            actionDatas[i] = new ActionData();
        }

        if (GM.runMode == RunMode.TEST_MODE)
        {
            StartCoroutine(TestLoopSendGift());
        }
    }

    void Update()
    {
        // Each sender slot works as a small state machine: while isSending it counts duration
        // down, then launches the head of its queue and rearms the timer; an empty queue clears
        // isSending.
        for (int i = 0; i < actionDatas.Length; i++)
        {
            if (actionDatas[i].isSending)
            {
                if (actionDatas[i].duration > 0)
                {
                    actionDatas[i].duration -= Time.deltaTime * 1.0f;
                }
                else
                { 
                    if (actionDatas[i].recvActionData.Count > 0)
                    {
                        // Slots are 0-based but chair numbers are 1-based, so slot 2 sends from
                        // chair 3, and recvActionData holds the 1-based target chair.
                        int startPointer = i + 1;
                        int endPointer = actionDatas[i].recvActionData[0].chairNumber;
                        // Handling chair render index.
                        int start_chair = chairManager.GetChairPointer(startPointer);
                        int end_chair = chairManager.GetChairPointer(endPointer);

                        // Reused first as the sender's index into chairsMember and then as the
                        // target's, since both are 0-based.
                        int athor_index = 0;

                        // Rearming here spaces launches from one sender by delay, e.g. with 0.35 a
                        // batch of 3 leaves at 0, 0.35 and 0.7 seconds after the first.
                        actionDatas[i].duration = delay;

                        ActionUnit ss = GetActionUnit(actionDatas[i].recvActionData[0].itemBO.asset_name);
                        athor_index = i;
                        ss.transform.localPosition = chairManager.chairsMember[athor_index].chair.transform.localPosition;

                        athor_index = endPointer - 1;
                        // The count is read before RemoveAt, so a batch of 3 passes 3, 2 and 1 to
                        // successive units.
                        ss.SetAction(start_chair, end_chair, actionDatas[i].recvActionData[0].itemBO.item_id, actionDatas[i].recvActionData.Count, chairManager.chairsMember[athor_index].chair.transform, 0.0f);
                        ss.Move();
                        actionDatas[i].recvActionData.RemoveAt(0);
                    }
                    else
                    {
                        // Clearing the flag lets Update skip this slot until OnGiftActionThrow
                        // queues more.
                        actionDatas[i].isSending = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first pooled unit with the same asset that is done and not moving, so finished
    /// units are recycled. Otherwise it instantiates the asset's prefab under content, names it
    /// after the asset, initializes it and adds it to the pool. The pool only grows here.
    /// </summary>
    ActionUnit GetActionUnit(string itemAsset)
    {	
		
        for (int i = 0; i < giftActionUnits.Count; i++)
        {
            if (giftActionUnits[i].HaveAsset && giftActionUnits[i].AssetName == itemAsset && giftActionUnits[i].IsDone && !giftActionUnits[i].isMoving)
            {
                return giftActionUnits[i];
            }
        }
        GameObject gobj = GameObject.Instantiate(AssetGameManager.Instance.GetAssetActionGame(itemAsset), Vector2.zero, Quaternion.identity) ;
        gobj.name = itemAsset;
        gobj.transform.SetParent(content.transform, false);
        ActionUnit actionUnit = gobj.GetComponent<ActionUnit>();
        actionUnit.Initialize(itemAsset);
        giftActionUnits.Add(actionUnit);
        return actionUnit;	
    }

    //////////////////////////////////////////////////// Logic ////////////////////////////////////////////////
    public void SendGiftAction(int item_id, int uid, int price, int amount) 
    {
        // The profile popup is closed first, whatever the mode or chip balance.
        uiPlayerProfile.Close();

        // In test mode nothing is charged or sent; TestLoopSendGift provides the throws instead.
        if (GM.runMode != RunMode.TEST_MODE)
        {
            // E.g. price 50 and amount 3 needs at least 150 chips; the chips are deducted locally
            // before the server responds.
            if (GM.Me.currentChip >= price * amount)
            {
                m_pay_price = price * amount;
                GM.Me.currentChip -= m_pay_price;

                CM.SendThrowAction(item_id, uid, amount);
                // Marks the next throw from the local chair as a purchase, which OnGiftActionThrow
                // checks before logging analytics.
                requestMode = RequestMode.BUY_FOR_PLAYER;
            }
            else 
                AlertManager.Instance.ShowTopNotification(TextManager.GetText("NOT_ENOUGH_CURRENT_CHIP_MSG"), 3.0f);
        }
    }


    /// <summary>
    /// Called by CM for every throw at the table, including the local player's own. Each of the
    /// amount units becomes its own entry with amount 1 on the sender's queue, so Update launches
    /// them one after another.
    /// </summary>
    public void OnGiftActionThrow(int startChairNumber, int targetChairNumber, int item_id, int amount)
    {
        int start = startChairNumber - 1;
        int end = targetChairNumber - 1;
        ReceiveActionData throwAction = new ReceiveActionData();
        for (int i = 0; i < amount; i++)
        {
            throwAction = new ReceiveActionData();
            throwAction.chairNumber = targetChairNumber;
            throwAction.itemBO = new ItemBO();
            throwAction.itemBO.item_id = item_id;
            throwAction.itemBO.amount = 1;
            // The asset path is resolved from item_id so GetActionUnit can match pooled units by
            // name.
            throwAction.itemBO.asset_name = GM.GetAssetItemPathName(item_id);

            actionDatas[start].recvActionData.Add(throwAction);
            actionDatas[start].isSending = true;
        }		

        // analytic gift action.
        int localUserChairNumber = chairManager.MyChairNumber;
        // Only throws whose sender is the local chair and that follow a purchase are logged; the
        // item fields come from the last entry built in the loop.
        if(localUserChairNumber == startChairNumber && requestMode == RequestMode.BUY_FOR_PLAYER)
        {
            if (FirebaseManager.Instance.IsInitialized)
            {
                FirebaseAnalyticPackage package = new FirebaseAnalyticPackage();
                package.SetPackageName(FirebaseAnalyticsDefine.event_charm_purchase);
                package.AddContainer(FirebaseAnalyticsDefine.param_item_id, throwAction.itemBO.item_id.ToString());
                package.AddContainer(FirebaseAnalyticsDefine.param_item_name, throwAction.itemBO.name);
                package.AddContainer(FirebaseAnalyticsDefine.param_item_type, throwAction.itemBO.type);
                package.AddContainer(FirebaseAnalyticsDefine.param_price, throwAction.itemBO.price.ToString());
                package.AddContainer(FirebaseAnalyticsDefine.param_game_currency, throwAction.itemBO.price_type);
                package.AddContainer(FirebaseAnalyticsDefine.param_quanity, amount.ToString());
                package.AddContainer(FirebaseAnalyticsDefine.param_item_discount, throwAction.itemBO.discount.ToString());
                package.AddContainer(FirebaseAnalyticsDefine.param_buy_for, requestMode.ToString());
                FirebaseManager.Instance.AnalyticsLogEvent(package);
            }
        }
    }


    /////////////////////////////////////////////////// Testing /////////////////////////////////////////////////
    IEnumerator TestLoopSendGift()
    {
        // Every 4 seconds in test mode one gift is queued on slot 5 (chair 6) aimed at chair 1.
        yield return new WaitForSeconds(4.0f);
        TestSendGift();

        StopCoroutine(TestLoopSendGift());
        // Starting a fresh coroutine keeps the loop running for as long as this component is
        // active.
        StartCoroutine(TestLoopSendGift());
    }	

    public void TestSendGift()
    {
        ReceiveActionData throwAction = new ReceiveActionData();
        int item_id = 1;
        string asset_name = "Can";    

        throwAction = new ReceiveActionData();
        throwAction.uid = 1;
        throwAction.chairNumber = 1;
        throwAction.itemBO = new ItemBO();
        throwAction.itemBO.item_id = item_id;
        throwAction.itemBO.asset_name = asset_name;

        // Needs at least six chairs, since slot 5 is addressed directly.
        actionDatas[5].recvActionData.Add(throwAction);
        actionDatas[5].isSending = true;
    }	
}
