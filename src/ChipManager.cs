/*
 * Builds and animates stacks of chips for each chair at the table. BetChip, UpdateBetChip,
 * ChangePosition, TakeChip and LoseChip each split an amount into chips by walking rateBetChipList
 * from its last entry down. Each takes chips from GetChipUnit and gives every chip a destination,
 * a 1-based price index and a delay. The per-chair counters m_total_chipBet and m_total_chipTake
 * number chips as they are created, and ReturnChip and TakeChip count those numbers back down to
 * move chips newest first. Awake must run first: it fills the chip list, the tab list and the
 * slide pool, and sizes both counter arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using DigitalRubyShared;
using DG.Tweening;
using Hypertonic.Modules.ALittleCore.Functions;



public class ChipManager : ChipManagerBase
{
    private GamePlayManager gamePlayManager;
    private ChairManager chairManager;

    [Header("Chip object pool in slider")]
    public List<GameObject> chipSlideObjs = new List<GameObject>();

    /// <summary>
    /// The number of slider chip objects. Awake finds chip_slide_pool1 through chip_slide_pool31 by
    /// name when the inspector list is empty, and SlideManualBet scales its count to this value.
    /// </summary>
    private int maxChipSlide = 31;
    


    //----------------------------------//
    protected override void Awake()
    {
        base.Awake();

        if (gamePlayManager == null)
        {
            gamePlayManager = FindObjectOfType<GamePlayManager>();
        }

        if (chairManager == null)
        {
            chairManager = FindObjectOfType<ChairManager>();
        }


        // Pre-creates startChip chip units under chipConetent and adds them to chipsUnit, the list
        // that the clear and hide loops below walk.
        for (int i = 0; i < startChip; i++)
        {
            GameObject gameObject = Instantiate(chipPrefab, Vector2.zero, Quaternion.identity);
            ChipUnit chipUnit = gameObject.GetComponent<ChipUnit>();

            chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);

            chipsUnit.Add(chipUnit);
        }


        // Adds one ChipTabUnit per entry of chipsMaskPos, in the same order, so chipTabUnits[k]
        // pairs with chipsMaskPos[k] for a chair pointer of k+1.
        foreach (Transform chipTransform in chipsMaskPos)
        {
            ChipTabUnit chipTabUnit = chipTransform.GetComponent<ChipTabUnit>();
            chipTabUnits.Add(chipTabUnit);
        }





        // GameObject.Find returns only active objects, so each named slide object must be active
        // at this point or SetActive fails on null. Either way, every slide object starts hidden.
        if (chipSlideObjs.Count <= 0)
        {
            for (int i = 0; i < maxChipSlide; i++)
            {
                GameObject slObj = GameObject.Find("chip_slide_pool" + (i + 1));
                slObj.SetActive(false);
                chipSlideObjs.Add(slObj);
            }
        }
        else
        {
            for (int i = 0; i < chipSlideObjs.Count; i++)
            {
                chipSlideObjs[i].SetActive(false);
            }
        }

        

        // set size bet total
        m_total_chipBet = new int[chairManager.MaximumChair];
        // Both counter arrays get one slot per chair, indexed by chair number minus one. They are
        // created only after chairManager is found, because MaximumChair is read from it.
        m_total_chipTake = new int[chairManager.MaximumChair];

        InitCenterChip();

        ChoiceRateBetChipGroup(1);
        
    }


    public void SlideManualBet(float rate)
    {
        // For rate from 0 to 1, the rate is truncated to a whole percent and scaled to 31 slots. A
        // rate of 0.5 gives 50*31/100 = 15 active objects, 1.0 gives all 31, and 0 hides them all.
        int rateInt = (int)(rate * 100f);
        int count = rateInt * maxChipSlide / 100;

        // The loop stops at whichever is smaller, maxChipSlide or the list size, so a shorter
        // inspector list is not overrun.
        for (int i = 0; i < maxChipSlide && i < chipSlideObjs.Count; i++)
        {
            if(i < count)
            {
                chipSlideObjs[i].SetActive(true);
            }else
            {
                chipSlideObjs[i].SetActive(false);
            }
        }
    }

    protected override void Start()
    {



        base.Start();
    }

    private void Update()
    {

    }

    //---------------PUBLIC--------------------//
    public void BetChip(int chairNumber, ItemBO itemBO,  int cost, bool isBigDeal)
    {
        // A cost of zero or less does nothing. Otherwise the cost is added to m_total_chip, and
        // chips fly from the chair's seat to its stack.
        if (cost <= 0)
            return;

        ChipUnit chipUnit;
        List<Chair> chairs = new List<Chair>();
        Vector3 posMask;
        Vector3 target = Vector3.zero;



        int numberChips = cost;
        int selectChipIndex = 0;
        int chipCount = 0;
        int incr = 0;
        int maxPlayChipSnd = 10;


        float posY = .0f;
        float delay = .0f;

        //-------MANUAL BET-------//
        m_total_chip += cost;

        chairs = chairManager.GetChairsSitting();


        // Get chair name and ID
        foreach (Chair ch in chairs)
        {

            // chairNumber must belong to a seated chair. If none matches, selectChipIndex stays 0
            // and the chipsMaskPos and chipTabUnits index of -1 below fails.
            if (chairNumber == ch.Number)
            {
                target = ch.transform.position;
                selectChipIndex = ch.CurrentChairPointer;
            }
        }


        




        // Splits the cost from the last rate down. With rates 10, 50 and 100 and a cost of 170,
        // the 100 rate gives 1 chip and leaves 70. The 50 rate then gives 1 chip and leaves 20,
        // and the 10 rate gives 2, for four chips. Any remainder below the smallest rate gets no
        // chip.
        for (int i = rateBetChipList.Count - 1; i >= 0; i--)
        {
            if (numberChips >= rateBetChipList[i])
            {
                chipCount = numberChips / rateBetChipList[i];
                numberChips = numberChips % rateBetChipList[i];
                for (int j = 0; j < chipCount; j++)
                {

                    // The break only leaves the inner loop, but incr stays above
                    // max_round_per_chip, so every later rate also breaks at once. At most
                    // max_round_per_chip + 1 chips are drawn, while the chip tab still shows the
                    // full cost.
                    if (incr > max_round_per_chip)
                        break;

                    // The destination is the mask position raised by posY in the mask's local
                    // space through TransformPoint, so each chip lands above the one before.
                    posMask = new Vector3(chipsMaskPos[selectChipIndex - 1].position.x, chipsMaskPos[selectChipIndex - 1].TransformPoint(new Vector3(0, posY, 0)).y, chipsMaskPos[selectChipIndex - 1].position.z);



                    chipUnit = GetChipUnit();
                    chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                    chipUnit.gameObject.transform.SetAsLastSibling();
                    chipUnit.gameObject.transform.position = target;
                    chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y, chipUnit.gameObject.transform.localPosition.z);
                    chipUnit.gameObject.name = "Chip_" + chairNumber + "_" + incr;



                    // The incremented counter is passed as the chip's order. ReturnChip matches
                    // GambleOrder against this counter as it counts it down.
                    m_total_chipBet[chairNumber - 1] += 1;
                    // price_id is the 1-based position of the rate in rateBetChipList.
                    int price_id = i + 1;
                    chipUnit.SetChip(chairNumber, m_total_chipBet[chairNumber - 1], 0,
                                     posMask, itemBO, price_id, delay, ChipUnit.MoveMode.NORMAL);



                    chipUnit.Move(); // move func
                    
                    posY += increasePosY;
                    // Each chip waits timeIncreaseDelay + timeFactionDelay longer than the
                    // previous one, and the first chip waits zero.
                    delay = timeIncreaseDelay + timeFactionDelay + delay;
                    incr++;
                }
                chipCount = 0;
            }
        }

        chipTabUnits[selectChipIndex - 1].SetChipTab(chairNumber, cost);
        chipTabUnits[selectChipIndex - 1].Show();


        // A big deal plays the large sound in addition to one other. More than 10 chips picks the
        // medium sound, and 10 or fewer picks the small one.
        if (isBigDeal)
        {
            StartCoroutine(PlaySoundMoveGroupLarge(0.0f));
        }

        if (maxPlayChipSnd < incr)
        {
            StartCoroutine(PlaySoundMoveGroupMedium(0.0f));
        }
        else
        {
            StartCoroutine(PlaySoundMoveGroupSmall(0.0f));
        }
    }

    public void UpdateBetChip(int chairNumber, ItemBO itemBO, int cost)
    {
        // Uses the same split and counters as BetChip. The chips are placed straight at their
        // stack position with delay 0, Move is never called and no sound plays.
        if (cost <= 0)
            return;

        ChipUnit chipUnit;
        List<Chair> chairs = new List<Chair>();
        Vector3 posMask;



        int numberChips = cost;
        int selectChipIndex = 0;
        int chipCount = 0;
        int incr = 0;
        int price_id = 0;


        float posY = .0f;


        //-------MANUAL BET-------//
        m_total_chip += cost;

        chairs = chairManager.GetChairsSitting();


        // Get chair name and ID
        foreach (Chair ch in chairs)
        {

            if (chairNumber == ch.Number)
            {
                selectChipIndex = ch.CurrentChairPointer;
            }
        }




        for (int i = rateBetChipList.Count - 1; i >= 0; i--)
        {
            if (numberChips >= rateBetChipList[i])
            {
                chipCount = numberChips / rateBetChipList[i];
                numberChips = numberChips % rateBetChipList[i];
                for (int j = 0; j < chipCount; j++)
                {

                    if (incr > max_round_per_chip)
                        break;

                    posMask = new Vector3(chipsMaskPos[selectChipIndex - 1].position.x, chipsMaskPos[selectChipIndex - 1].TransformPoint(new Vector3(0, posY, 0)).y, chipsMaskPos[selectChipIndex - 1].position.z);



                    chipUnit = GetChipUnit();
                    chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                    chipUnit.gameObject.transform.SetAsLastSibling();
                    chipUnit.gameObject.transform.position = posMask;
                    chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y, chipUnit.gameObject.transform.localPosition.z);
                    chipUnit.gameObject.name = "Chip_" + chairNumber + "_" + incr;



                    m_total_chipBet[chairNumber - 1] += 1;
                    price_id = i + 1;
                    chipUnit.SetChip(chairNumber, m_total_chipBet[chairNumber - 1], 0,
                                     posMask, itemBO, price_id, 0, ChipUnit.MoveMode.NORMAL);


                    posY += increasePosY;
                    incr++;
                }
                chipCount = 0;
            }
        }

        chipTabUnits[selectChipIndex - 1].SetChipTab(chairNumber, cost);
        chipTabUnits[selectChipIndex - 1].Show();
    }

    public void ChangePosition()
    {
        ChipUnit chipUnit;
        List<Chair> chairs = new List<Chair>();
        Vector3 posCenter = chipCenterMaskPosition.position;

        Vector3 posTarget = Vector3.zero;



        int cost = 0;
        int selectChipIndex = 0;
        int chipCount = 0;
        int incr = 0;
        int price_id = 0;

        float posY = 0f;

        // While chairs are still moving, this method registers itself as a move-success callback
        // and returns. Once the move has succeeded it unregisters. In NORMAL mode outside
        // WAIT_PLAYER_BET it then stops without redrawing.
        if (chairManager.isMoveSuccess())
        {
            chairManager.RemoveMoveSuccessCallaback(ChangePosition);
            if (GM.runMode == GameManager.RunModeType.NORMAL && gamePlayManager.PhaseTable != StateGameType.WAIT_PLAYER_BET)
                return;
        }
        else
        {
            chairManager.AddMoveSuccessCallaback(ChangePosition);
            return;
        }

        chairs = chairManager.GetChairsSitting();
        //---------CHECK-----------//
        if (chairs == null)
            return;


        // clear all chip in chipset
        foreach (ChipUnit chipU in chipsUnit)
        {
            // Center chips are kept, and every other chip is cleared before the stacks are
            // rebuilt.
            if (!chipU.IsCenterChip)
                chipU.Clear();
        }




        //-------MANUAL BET-------//
        foreach (Chair ch in chairs)
        {
            if (ch.playerData != null)
            {
                // Each seated player with a positive cost gets a new stack at the mask for the
                // chair's current pointer. posY and incr restart for each chair, so the
                // max_round_per_chip cap applies to each chair on its own.
                if (ch.playerData.cost > 0)
                {

                    selectChipIndex = ch.CurrentChairPointer;
                    posTarget = chipsMaskPos[selectChipIndex - 1].position;
                    cost = ch.playerData.cost;
                    posY = 0;
                    incr = 0;
                    for (int i = rateBetChipList.Count - 1; i >= 0; i--)
                    {
                        if (cost >= rateBetChipList[i])
                        {
                            chipCount = cost / rateBetChipList[i];
                            cost = cost % rateBetChipList[i];
                            for (int j = 0; j < chipCount; j++)
                            {

                                if (incr > max_round_per_chip)
                                    break;



                                price_id = i + 1;


                                chipUnit = GetChipUnit();
                                chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                                chipUnit.gameObject.transform.position = posTarget;
                                chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y + posY, chipUnit.gameObject.transform.localPosition.z);
                                chipUnit.gameObject.name = "Chip_" + ch.Number;
                                // The order passed is the chair's current m_total_chipBet value
                                // and is not incremented. Every rebuilt chip of a chair therefore
                                // shares one order, and ReturnChip matches them all on its first
                                // pass. ShowChip is called instead of Move.
                                chipUnit.SetChip(ch.Number, m_total_chipBet[ch.Number - 1], 0,
                                                    posCenter, ch.playerData.chip_equip, price_id, 0, ChipUnit.MoveMode.NORMAL);
                                
                                chipUnit.ShowChip();


                                posY += increasePosY;
                                incr++;
                            }
                            chipCount = 0;
                        }
                    }


                    // Update Chiptab
                    chipTabUnits[selectChipIndex - 1].SetChipTab(ch.Number, ch.playerData.cost);
                    chipTabUnits[selectChipIndex - 1].Show();
                }
            }
        }
    }

    //--------------------------------------------//
    public void ReturnChip(int chairNumber)
    {
        Vector3 target = Vector3.zero;

        float delay = 0f;
        float delayOffect = .8f;


        // Counts the chair's bet counter down to zero. For each value, chips of that chair with a
        // matching GambleOrder are sent to the seat with FADE_HIDE. The delay starts at 0.8 and
        // grows by timeIncreaseDelay + timeFactionDelay per chip. The counter ends at zero, so the
        // next bet numbers from 1 again. The sound plays even when no chip was moved.
        while (m_total_chipBet[chairNumber - 1] > 0)
        {
            foreach (ChipUnit chipUnit in chipsUnit)
            {
                if ( (chairNumber == chipUnit.ChairNumber) && chipUnit.GambleOrder == m_total_chipBet[chairNumber - 1])
                {
                    target = chairManager.chairsMember[chairNumber - 1].chair.transform.position;

                    chipUnit.SetTarget(target);
                    chipUnit.SetDelay(delayOffect);
                    chipUnit.SetMoveMode(ChipUnit.MoveMode.FADE_HIDE);
                    chipUnit.Move();

                    delay += increasePosY;
                    delayOffect = timeIncreaseDelay + timeFactionDelay + delayOffect;
                }
            }
            m_total_chipBet[chairNumber - 1] -= 1;
        }

        FENRARIXSoundManager.Instance.PlaySFX("SFX_chip dealer lose", false);
    }

    /*
     * Take chip and return center
     * * */
    public void TakeChip(int chairNumber, ItemBO itemBO, int cost)
    {
        ChipUnit chipUnit;
        List<ChipUnit> MoveBackChips = new List<ChipUnit>();
        List<Chair> chairs = new List<Chair>();
        Vector3 target = Vector3.zero;
        Vector3 posMask = Vector3.zero;

        int selectChipIndex = 0;
        int chipCount = 0;
        int incr = 0;
        int price_index = 0;
        int maxPlayMediumChipSnd = 5;
        int maxPlayLargeChipSnd = 10;


        float posY = .0f;

        float increaseDelay = 0.85f;

        chairs = chairManager.GetChairsSitting();


        // Get chair name and ID
        foreach (Chair ch in chairs)
        {

            if (chairNumber == ch.Number)
            {
                target = ch.transform.position;
                selectChipIndex = ch.CurrentChairPointer;
            }
        }






        // Chips for the cost are created at the center mask and numbered by m_total_chipTake, with
        // the seat as their target. They are collected in MoveBackChips instead of being moved at
        // once.
        for (int i = rateBetChipList.Count - 1; i >= 0; i--)
        {
            if (cost >= rateBetChipList[i])
            {
                chipCount = cost / rateBetChipList[i];
                cost = cost % rateBetChipList[i];
                for (int j = 0; j < chipCount; j++)
                {

                    if (incr > max_round_per_chip)
                        break;



                    posMask = chipCenterMaskPosition.position;

                    
                    price_index = i + 1;



                    chipUnit = GetChipUnit();
                    chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                    chipUnit.gameObject.transform.position = posMask;
                    chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y + posY, chipUnit.gameObject.transform.localPosition.z);
                    chipUnit.gameObject.name = "Chip_" + chairNumber + "_" + incr;



                    m_total_chipTake[chairNumber - 1] += 1;
                    chipUnit.SetChip(chairNumber, 0, m_total_chipTake[chairNumber - 1],
                                     target, itemBO, price_index, 0, ChipUnit.MoveMode.FADE_HIDE);
                   



                    MoveBackChips.Add(chipUnit); // move func


                   
                    
                    incr++;
                }
                chipCount = 0;
            }
        }

        // Moves the collected chips newest first by counting m_total_chipTake down to zero and
        // matching TakeOrder. Only chips that report HaveOwner move. The delay starts at 0.85 and
        // grows by timeIncreaseDelay per chip.
        while (m_total_chipTake[chairNumber - 1] > 0)
        {
            for (int j = 0; j < MoveBackChips.Count; j++)
            {


                if (MoveBackChips[j].ChairNumber == chairNumber && MoveBackChips[j].HaveOwner && MoveBackChips[j].TakeOrder == m_total_chipTake[chairNumber - 1])
                {
                    MoveBackChips[j].SetDelay(increaseDelay);
                    MoveBackChips[j].SetTarget(target);
                    MoveBackChips[j].Move();
                    increaseDelay = timeIncreaseDelay + increaseDelay;

                }
            }
            m_total_chipTake[chairNumber - 1] -= 1;
        }

        // The sound size follows the chip count: 10 or more plays large, 5 to 9 plays medium and
        // fewer plays small. For example, 7 chips play the medium group.
        if (maxPlayLargeChipSnd <= incr)
        {
            StartCoroutine(PlaySoundMoveGroupLarge(0.0f));
        }
        else
        {
            if (maxPlayMediumChipSnd <= incr)
            {
                StartCoroutine(PlaySoundMoveGroupMedium(0.0f));
            }
            else
            {
                StartCoroutine(PlaySoundMoveGroupSmall(0.0f));
            }
        }
    }

    public void LoseChip(int chip)
    {
        List<Chair> chairs = chairManager.GetChairsSitting();
        ChipUnit chipUnit;


        int chipCount = 0;
        int incr = 0;
        int maxPlayMediumChipSnd = 5;
        int maxPlayLargeChipSnd = 10;


        float posY = .0f;
        float delayFactor = 0.0f;

        Vector3 posMask = chipCenterMaskPosition.position;
        Vector3 target = Vector3.zero;


        // The dealer is found among seated chairs by DealerChairNumber. If the dealer is not
        // seated, dealer stays null and the first chip created fails on dealer.Number.
        Chair dealer = null;
        foreach (Chair ch in chairs)
        {
            if (ch.Number == chairManager.DealerChairNumber)
            {
                dealer = ch;
                target = dealer.transform.position;
                break;
            }

        }


        // Chips start at the dealer's seat and fly to the center mask. They are counted in the
        // dealer's m_total_chipBet slot, and their delay grows as in BetChip. An amount below the
        // smallest rate creates no chips, but the sound still plays.
        for (int i = rateBetChipList.Count - 1; i >= 0; i--)
        {
            if (chip >= rateBetChipList[i])
            {
                chipCount = chip / rateBetChipList[i];
                chip = chip % rateBetChipList[i];
                for (int j = 0; j < chipCount; j++)
                {

                    if (incr > max_round_per_chip)
                        break;

                    chipUnit = GetChipUnit();
                    chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                    chipUnit.gameObject.transform.position = target;
                    chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y + posY, chipUnit.gameObject.transform.localPosition.z);
                    m_total_chipBet[dealer.Number - 1] += 1;
                    chipUnit.gameObject.name = "Dealer_Chip_" + dealer.Number + "_" + incr;

                    chipUnit.SetChip(dealer.Number, m_total_chipBet[dealer.Number - 1], 0,
                                     posMask, dealer.playerData.chip_equip, i + 1, delayFactor, ChipUnit.MoveMode.AWAIT_FADE_HIDE);
                    chipUnit.Move(); // move func


                    posY += increasePosY;
                    delayFactor = timeIncreaseDelay + timeFactionDelay + delayFactor;
                    incr++;
                }
                chipCount = 0;
            }
        }

        

        FENRARIXSoundManager.Instance.PlaySFX("SFX_chip dealer lose", false);
    }

    //---------UTIL------------//
    public void HideAllChip()
    {
        // hide all chip in chipset
        foreach (ChipUnit chipU in chipsUnit)
        {
            if (!chipU.IsCenterChip)
                chipU.Hide();
        }
    }

    public void ClearAllChip()
    {
        // clear all chip in chipset
        foreach (ChipUnit chipU in chipsUnit)
        {
            if (!chipU.IsCenterChip)
                chipU.Clear();
        }
    }

    public void HideGambleTab()
    {
        // Clears every tab with no chair filter, including tabs set by BetChip, UpdateBetChip and
        // ChangePosition.
        foreach (ChipTabUnit chipTab in chipTabUnits)
        {
            chipTab.Clear();
        }
    }
}
