/*
 * Handles charms at the table: it deducts a charm's price from GM.Me.currentChip or
 * GM.Me.current_diamond, issues buy, send, equip and unequip calls through CM, and animates a
 * charm unit between two chairs. Awake registers OnCharmThrow and OnAlertNotification through CM.
 * SendBuyCharm sets isBuying and requestMode. OnAlertNotification clears isBuying, and
 * OnCharmThrow reads requestMode to decide whether to log a purchase event. Charm visuals come
 * from m_charmUnits, which GetCharmUnit reuses or grows.
 */
using UnityEngine;
using System.Collections.Generic;
using Hypertonic.Modules.ALittleCore.Functions;

public class CharmManager : FENRARIXBase
{
    public UIPlayerProfile uiPlayerProfile;

    //-------PREFAB-----//
    // for set parent object
    [Header("Object")]
    public GameObject content;
    public GameObject charmPrefab;

    //-------PRIVATE-----//
    // element in table game
    private ChairManager chairManager;
    /// <summary>
    /// Charm units created so far; this class only ever adds entries and never removes them.
    /// </summary>
    private List<CharmUnit> m_charmUnits = new List<CharmUnit>();
    /// <summary>
    /// Set by SendBuyCharm and cleared by OnAlertNotification, so alert ids 1 and 3 act only once
    /// per pending purchase.
    /// </summary>
    private bool isBuying;

    //-----PUBLIC-------------//
    public float delay = 0.35f;
    //-----PRIVATE ATTRIBUTE----------//
    private string item_name = string.Empty;



    /// <summary>
    /// The kind of the last request sent. It is never reset here, so it keeps its value until the
    /// next Send call.
    /// </summary>
    [HideInInspector]
    public RequestMode requestMode = RequestMode.NOTHING;

    //---------------------//
    protected override void Awake()
    {
        base.Awake();

        if (chairManager == null)
        {
            chairManager = FindObjectOfType<ChairManager>();
        }



        CM.AddCharmThrow(OnCharmThrow);


        CM.AddAlertEvent(OnAlertNotification);
    }

    protected override void Start()
    {
        base.Start();


        // In TEST_CHARM mode TestSend runs after two seconds, and every Send method below returns
        // at once.
        if(GM.runMode == GameManager.RunModeType.TEST_CHARM)
            Invoke("TestSend", 2f);
    }

    //------------------PRIVATE--------------------//
    private CharmUnit GetCharmUnit(string itemAsset)
    {
        // Reuses the first unit that has the same asset and reports IsDone. A unit still busy is
        // skipped, so two quick throws of one charm use two units.
        for (int i = 0; i < m_charmUnits.Count; i++)
        {
            if (m_charmUnits[i].HaveAsset && m_charmUnits[i].AssetName == itemAsset && m_charmUnits[i].IsDone)
            {
                return m_charmUnits[i];
            }
        }


        // With no idle match, a new unit is parented under content, keeping its local values. It
        // is scaled to one, initialized with the asset and added to the pool.
        GameObject gameObject = Instantiate(charmPrefab, Vector2.zero, Quaternion.identity);
        gameObject.gameObject.transform.SetParent(content.transform, false);
        gameObject.transform.localScale = Vector3.one;

        CharmUnit t = gameObject.GetComponent<CharmUnit>();
        t.Initialize(itemAsset);

        m_charmUnits.Add(t);

        return t;
    }




    private void MoveCharm()
    {
    }

    //---------------------PUBLIC----------------//
    public void SendBuyCharm(ItemBO itemBO, int uid)
    {
        if (GM.runMode == GameManager.RunModeType.TEST_CHARM)
            return;


        // The discount is an integer percentage. Price 200 with discount 25 gives 200*75/100 =
        // 150. Price 10 with discount 15 gives 850/100 = 8, with the fraction dropped.
        int costPrice = (itemBO.price * (100 - itemBO.discount)) / 100;

        // The price is taken from the local balance before any CM call. On a shortfall a popup
        // shows and nothing is sent. A price_type other than CHIP or GOLD deducts nothing and
        // still sends the request.
        if (itemBO.price_type == "CHIP")
        {
            if (GM.Me.currentChip >= costPrice)
            {
                GM.Me.currentChip -= costPrice;
            }
            else
            {
                string textMessage = TextManager.GetText("NOT_ENOUGH_CURRENT_CHIP_MSG");
                UI_PopupResultPage.OpenTextResult(textMessage, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                return;
            }
        }
        else if (itemBO.price_type == "GOLD")
        {
            if (GM.Me.current_diamond >= costPrice)
            {
                GM.Me.current_diamond -= costPrice;
            }
            else
            {
                string textMessage = TextManager.GetText("NOT_ENOUGH_CURRENT_DIAMOND_MSG");
                UI_PopupResultPage.OpenTextResult(textMessage, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                return;
            }

        }







        // Buying for oneself calls CM.BuyItem and records item_name; any other uid goes to
        // CM.SendCharm.
        if (GM.Me.uid == uid)
        { // buy for my self
            GamePlayManager.isRequestMyProfile = true;
            
            isBuying = true;

            item_name = itemBO.name;

            CM.BuyItem(itemBO.item_id);
            requestMode = RequestMode.BUY_FOR_MYSELF;
        }
        else
        { // buy for other user
            isBuying = true;
            CM.SendCharm(itemBO.item_id, uid);
            requestMode = RequestMode.BUY_FOR_PLAYER;
        }
    }

    public void SendEquipCharm(int item_id)
    {
        if (GM.runMode == GameManager.RunModeType.TEST_CHARM)
            return;



        // There is no balance check here: equip and unequip only set the profile flag, make the
        // call and record requestMode.
        GamePlayManager.isRequestMyProfile = true;
        CM.EquipItem(item_id);
        requestMode = RequestMode.EQUIP;
    }

    public void SendUnequipCharm()
    {
        if (GM.runMode == GameManager.RunModeType.TEST_CHARM)
            return;


        GamePlayManager.isRequestMyProfile = true;
        CM.UnequipCharm();
        requestMode = RequestMode.UNEQUIP;
    }


    //------------NOTIFICATION------------//
    public void OnAlertNotification(int id, string type, string message)
    {
        // Id 1 shows the message in a popup and id 3 closes uiPlayerProfile, each only while
        // isBuying is set. Any other id is ignored.
        switch (id)
        {
            // buy item
            case 1:
                if (isBuying)
                {
                    isBuying = false;
                    // Notification
                    UI_PopupResultPage.OpenTextResult(message, null, false, UI_PopupResultPage.PopupHeaderType.Summary);


                }
                break;

            // buy item for player
            case 3:
                if (isBuying)
                {
                    isBuying = false;
                    uiPlayerProfile.Close();
                }
                break;

        }
    }

    int OnCallbackNoticBuySuccess()
    {
        return 1;
    }

    //----------------CALLBACK-----------//
    public void OnCharmThrow(int startChairNumber, int targetChairNumber, int item_id)
    {
        // itemBO stays an empty ItemBO if no shop entry matches item_id; if several match, the
        // last one wins.
        ItemBO itemBO = new ItemBO();
        int startPoint = chairManager.GetChairPointer(startChairNumber);
        int targetPoint = chairManager.GetChairPointer(targetChairNumber);
        int targetIdx = startChairNumber - 1;

        foreach (ItemBO item in GM.Shop)
        {
            if (item.item_id == item_id)
            {
                itemBO = item;
            }
        }


        // Analytic Track Purchase
        int MyChairNumber = chairManager.MyChairNumber;
        // The purchase event is logged only when MyChairNumber equals the start chair, the last
        // request was BUY_FOR_PLAYER and Firebase reports it is initialized.
        if ((MyChairNumber == startChairNumber) && requestMode == RequestMode.BUY_FOR_PLAYER && FirebaseManager.Instance.IsInitialized)
        {
            FirebaseAnalyticPackage package = new FirebaseAnalyticPackage();
            package.ClearPackage();
            package.SetPackageName(FirebaseAnalyticsDefine.event_charm_purchase);
            package.AddContainer(FirebaseAnalyticsDefine.param_item_id, itemBO.item_id.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_item_name, itemBO.name);
            package.AddContainer(FirebaseAnalyticsDefine.param_item_type, itemBO.type);
            package.AddContainer(FirebaseAnalyticsDefine.param_price, itemBO.price.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_game_currency, itemBO.price_type);
            package.AddContainer(FirebaseAnalyticsDefine.param_quanity, itemBO.amount.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_item_discount, itemBO.discount.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_buy_for, requestMode.ToString());

            FirebaseManager.Instance.AnalyticsLogEvent(package);
        }




        CharmUnit charmUnit = GetCharmUnit(itemBO.asset_name);
        // The unit is placed at the local position of the chairsMember entry at index
        // startChairNumber - 1 before SetCharm and Move.
        charmUnit.transform.localPosition = chairManager.chairsMember[targetIdx].chair.transform.localPosition ;

        charmUnit.SetCharm(startChairNumber, targetChairNumber, startPoint, targetPoint, itemBO, 0);
        charmUnit.Move();
    }





    //--------------------------TEST--------------//
    public void TestSend()
    {
        // Builds a two-item shop and replaces GM.Shop with it. It then throws item 11 from chair 1
        // to chair 3 and item 12 from chair 1 to chair 4. The two items have different assets, so
        // they need two units.
        List<ItemBO> shop = new List<ItemBO>();
        ItemBO item = new ItemBO();
        item.item_id = 11;
        item.price_type = "CHIP";
        item.asset_name = "charm_001";
        item.price = 10;
        item.type = "CHARM";
        shop.Add(item);


        item = new ItemBO();
        item.item_id = 12;
        item.price_type = "CHIP";
        item.asset_name = "charm_002";
        item.price = 10;
        item.type = "CHARM";
        shop.Add(item);

        GM.Shop = shop;

        OnCharmThrow(1, 3, 11);
        OnCharmThrow(1, 4, 12);
    }
}
