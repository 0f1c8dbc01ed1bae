/*
 * Draws chip stacks for bets and winnings and moves them between player chairs and the table
 * centre. Amounts are split into chips greedily, starting from the last entry of rateBetChipList.
 * Each chip records its chair and an order number taken from per-chair counters, m_total_chipBet
 * and m_total_chipTake, indexed by chair number - 1. BetChip raises the bet counter as it places
 * chips; ReturnChip, LostChip and TakeChip count it back down, handling the chips of each order in
 * turn. Chair positions come from VJChairManager, and player chair N uses chipsMaskPos and
 * chipTabUnits at N - 2.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class VJChipManager : ChipManagerBase
{
    private VJGameplayManager gamePlayManager;
    private VJChairManager chairManager;

    [Header("UI : bet chip?")]
    public bool activeBetChip = true;
    [Header("If Use UI bet chip, Set slide object")]
    public List<GameObject> chipSlideObjs = new List<GameObject>();
    /// <summary>
    /// Limit on slider chip objects: Awake looks up at most this many by name, and SlideManualBet
    /// scales to it.
    /// </summary>
    private int maxChipSlide = 31;

    /// <summary>
    /// Order matters here: chairManager must be found before the counter arrays are sized from its
    /// MaximumChair.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        InitCenterChip();

        if (gamePlayManager == null)
        {
            gamePlayManager = GameObject.FindObjectOfType<VJGameplayManager>();
        }

        if (chairManager == null)
        {
            chairManager = GameObject.FindObjectOfType<VJChairManager>();
        }

        if (activeBetChip)
        {
            // With no slider objects assigned in the inspector, the names chip_slide_pool1 to
            // chip_slide_pool31 are looked up. Missing ones are skipped, so the list may hold
            // fewer than 31. Every slider chip starts hidden.
            if (chipSlideObjs.Count <= 0)
            {
                GameObject tempObj;
                for (int i = 0; i < maxChipSlide; i++)
                {
                    tempObj = GameObject.Find("chip_slide_pool" + (i + 1));
                    if (tempObj != null)
                    {
                        tempObj.SetActive(false);
                        chipSlideObjs.Add(tempObj);
                    }
                }
            }
            else
            {
                for (int i = 0; i < chipSlideObjs.Count; i++)
                {
                    chipSlideObjs[i].SetActive(false);
                }
            }
        }

        // One counter per chair at index chairNumber - 1, so chair 1 uses index 0.
        m_total_chipBet = new int[chairManager.MaximumChair];
        m_total_chipTake = new int[chairManager.MaximumChair];

        ChoiceRateBetChipGroup(1);
    }

    /// <summary>
    /// Callers must pass a sitting player chair. Its chair object supplies the start position and
    /// playerData.chip_equip, and chairIndex, the number - 2, picks its mask and tab.
    /// </summary>
    public void BetChip(int chairNumber, int chip, bool showAction = true, bool isBigDeal = false)
    {
        ChipUnit chipUnit;
        List<VJRoomChair> roomChairs = new List<VJRoomChair>();
        VJRoomChair myRoomChair = null;

        Vector3 chipFirstPos;
        Vector3 mychairPosition = Vector3.zero;
        int myChairNumber = 0;
        int patternChip = 0;

        int cChip = chip;
        int round = 0;
        int max_round = 10;

        int rateChip = 0;
        float increaseY = 0f;

        float delay = 0f;

        int chipBetIndex = 0;
        int chairIndex = 0;

        // A zero or negative bet draws nothing and leaves m_total_chip unchanged.
        if (chip <= 0)
        {
            return;
        }
        m_total_chip += chip;

        roomChairs = chairManager.GetChairsSitting();
        foreach (VJRoomChair roomChair in roomChairs)
        {
            if (chairNumber == roomChair.Number)
            {
                myRoomChair = roomChair;
                mychairPosition = roomChair.transform.position;
                myChairNumber = roomChair.Number;
            }
        }

        // Counters use number - 1, while mask positions and tabs use number - 2; for chair 3 these
        // are 2 and 1.
        chipBetIndex = chairNumber - 1;
        chairIndex = myChairNumber - 2;

        // Greedy split from the last rate in the list down to the first. With rates 10, 50 and
        // 100, a bet of 270 gives two 100s, one 50 and two 10s. A remainder under the smallest
        // rate draws no chip, though the full amount still counts in m_total_chip and on the tab.
        for (int i = rateBetChipList.Count - 1; i >= 0; i--)
        {
            if (cChip >= rateBetChipList[i])
            {
                patternChip = cChip / rateBetChipList[i];
                cChip %= rateBetChipList[i];

                for (int j = 0; j < patternChip; j++)
                {
                    // round counts chips across all rates, so once it passes max_round_per_chip
                    // every later inner loop breaks at once. At most max_round_per_chip + 1 chips
                    // are drawn.
                    if (round > max_round_per_chip)
                    {
                        break;
                    }
                    // Target spot on the chair's mask, raised by increaseY in the mask's local
                    // space, so each chip lands increasePosY above the last.
                    chipFirstPos = new Vector3(chipsMaskPos[chairIndex].position.x, chipsMaskPos[chairIndex].TransformPoint(new Vector3(0, increaseY, 0)).y, chipsMaskPos[chairIndex].position.z);
                    rateChip = i + 1;
                    chipUnit = GetChipUnit();
                    chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                    chipUnit.gameObject.transform.SetAsLastSibling();
                    chipUnit.gameObject.transform.position = mychairPosition;
                    chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y, chipUnit.gameObject.transform.localPosition.z);
                    chipUnit.gameObject.name = "Chip_" + chairNumber + "_" + round;
                    // The counter rises before SetChip, so a chair's chips get orders 1, 2, 3 and
                    // so on. Later bets continue the count until the counter is drained.
                    m_total_chipBet[chipBetIndex]++;
                    chipUnit.SetChip(chairNumber, m_total_chipBet[chipBetIndex], 0, chipFirstPos, myRoomChair.playerData.chip_equip, rateChip, delay);
                    chipUnit.Move();
                    increaseY += increasePosY;
                    // The stagger grows by timeIncreaseDelay + 0.03 per chip: with
                    // timeIncreaseDelay 0.05, delays run 0, 0.08, 0.16.
                    delay = timeIncreaseDelay + delay + 0.03f;
                    round++;
                }
                patternChip = 0;
            }
        }
        chipTabUnits[chairIndex].SetChipTab(chairNumber, chip);
        chipTabUnits[chairIndex].Show();

        // The large sound plays in addition to the medium or small one chosen by count. Only more
        // than max_round (10) chips choose medium, so 12 chips give medium and 10 give small.
        if(isBigDeal)
        {
            StartCoroutine(PlaySoundMoveGroupLarge());
        }
        if(max_round < round)
        {
            StartCoroutine(PlaySoundMoveGroupMedium());
        }
        else
        {
            StartCoroutine(PlaySoundMoveGroupSmall());
        }
    }

    /// <summary>
    /// Sends every bet chip of a player chair back to that chair and fades it out, leaving the
    /// counter at 0. It needs a chair number of 2 or more, since chairUnits is indexed at number -
    /// 2.
    /// </summary>
    public void ReturnChip(int chairNumber)
    {
        Vector3 chipCenterPosition = Vector3.zero;
        Vector3 mychairPosition = Vector3.zero;
        float increaseY = 0f;
        float delay = 0.8f;
        int chipTab = 0;
        
        int chipBetIndex = chairNumber - 1;
        int chairIndex = chairNumber - 2;

        // Each pass moves the chips whose GambleOrder equals the counter and then lowers it, so
        // the chips placed last start first. Delay starts at 0.8 and grows by timeIncreaseDelay +
        // 0.02 per chip.
        while (m_total_chipBet[chipBetIndex] > 0)
        {
            foreach (ChipUnit chip in chipsUnit)
            {
                if (chairNumber == chip.ChairNumber && chip.GambleOrder == m_total_chipBet[chipBetIndex])
                {
                    chipCenterPosition = chairManager.chairUnits[chairIndex].transform.position;
                    chip.SetTarget(chipCenterPosition);
                    chip.SetDelay(delay);
                    chip.SetMoveMode(ChipUnit.MoveMode.FADE_HIDE);
                    chip.Move();
                    increaseY += increasePosY;
                    delay = timeIncreaseDelay + delay + 0.02f;
                }
            }
            m_total_chipBet[chipBetIndex]--;
        }
        FENRARIXSoundManager.Instance.PlaySFX("SFX_chip dealer lose");
    }

    /// <summary>
    /// Counts down like ReturnChip, but the chips stay in place and their stacks hide, starting
    /// with no delay. Only chips with an owner are matched. Numbers above the counter array length
    /// do nothing, not even the sound.
    /// </summary>
    public void LostChip(int chairNumber)
    {
        float delay = 0;
        int chipBetIndex = 0;
        if (chairNumber <= m_total_chipBet.Length)
        {
            chipBetIndex = chairNumber - 1;
            delay = 0;
            while (m_total_chipBet[chipBetIndex] > 0)
            {
                for (int i = 0; i < chipsUnit.Count; i++)
                {
                    if (chipsUnit[i].ChairNumber == chairNumber && chipsUnit[i].HaveOwner && chipsUnit[i].GambleOrder == m_total_chipBet[chipBetIndex])
                    {
                        chipsUnit[i].HideChipStack(delay);
                        delay = timeIncreaseDelay + delay + 0.02f;
                    }
                }
                m_total_chipBet[chipBetIndex]--;
            }
            FENRARIXSoundManager.Instance.PlaySFX("SFX_chip dealer lose");
        }
    }

    /// <summary>
    /// Moves chips the same way as ReturnChip, then chooses the sound by how many moved. 10 or more
    /// play large, 5 to 9 medium and fewer small, so 7 chips give medium.
    /// </summary>
    public void TakeChip(int chairNumber)
    {
        Vector3 chipCenterPosition = Vector3.zero;
        Vector3 mychairPosition = Vector3.zero;
        float increaseY = 0f;
        float delay = 0.8f;
        int chipTab = 0;
        
        int chipBetIndex = chairNumber - 1;
        int chairIndex = chairNumber - 2;

        const int MoveSoundSmallSize = 5;
        const int MoveSoundMediumSize = 10;
        int takeChipCount = 0;

        while (m_total_chipBet[chipBetIndex] > 0)
        {
            foreach (ChipUnit chip in chipsUnit)
            {
                if (chairNumber == chip.ChairNumber && chip.GambleOrder == m_total_chipBet[chipBetIndex])
                {
                    chipCenterPosition = chairManager.chairUnits[chairIndex].transform.position;
                    chip.SetTarget(chipCenterPosition);
                    chip.SetDelay(delay);
                    chip.SetMoveMode(ChipUnit.MoveMode.FADE_HIDE);
                    chip.Move();
                    increaseY += increasePosY;
                    delay = timeIncreaseDelay + delay + 0.02f;
                    takeChipCount++;
                }
            }
            m_total_chipBet[chipBetIndex]--;
        }

        if(takeChipCount >= MoveSoundMediumSize)
        {
            StartCoroutine(PlaySoundMoveGroupLarge());
        }
        else if(takeChipCount >= MoveSoundSmallSize)
        {
            StartCoroutine(PlaySoundMoveGroupMedium());
        }
        else
        {
            StartCoroutine(PlaySoundMoveGroupSmall());
        }
    }

    /// <summary>
    /// Builds a fresh set of chips for cost at the table centre, each with the given item and a
    /// take order, then sends them to the chair in reverse order and fades them out. If the chair
    /// is not sitting, the target stays Vector3.zero.
    /// </summary>
    public void TakeChip(int chairNumber, ItemBO itemBO, int cost)
    {
        ChipUnit chipUnit;
        List<ChipUnit> chipUnits = new List<ChipUnit>();
        List<VJRoomChair> roomChairs = new List<VJRoomChair>();

        Vector3 chipFirstPos;
        Vector3 mychairPosition = Vector3.zero;
        int myChairNumber = 0;
        int rateChip = 0;
        int cChip = cost;
        int patternChip = 0;
        int round = 0;

        float increasePos = 0f;
        float delay = 0.85f;

        const int MoveSoundSmallSize = 5;
        const int MoveSoundMediumSize = 10;

        roomChairs = chairManager.GetChairsSitting();
        foreach (VJRoomChair roomChair in roomChairs)
        {
            if (chairNumber == roomChair.Number)
            {
                mychairPosition = roomChair.transform.position;
                myChairNumber = roomChair.Number;
            }
        }

        for (int i = rateBetChipList.Count - 1; i >= 0; i--)
        {
            if (cChip >= rateBetChipList[i])
            {
                patternChip = cChip / rateBetChipList[i];
                cChip %= rateBetChipList[i];

                for (int j = 0; j < patternChip; j++)
                {
                    if (round > max_round_per_chip)
                    {
                        break;
                    }
                    chipFirstPos = chipCenterMaskPosition.position;
                    rateChip = i + 1;
                    chipUnit = GetChipUnit();
                    chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                    chipUnit.gameObject.transform.position = chipFirstPos;
                    chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y + increasePos, chipUnit.gameObject.transform.localPosition.z);
                    chipUnit.gameObject.name = "Chip_" + chairNumber + "_" + round;
                    // Take orders run 1, 2, 3 and so on per chair and are counted down to 0 below,
                    // so the last chip created leaves first.
                    m_total_chipTake[chairNumber - 1]++;
                    chipUnit.SetChip(chairNumber, 0, m_total_chipTake[chairNumber - 1], mychairPosition, itemBO, rateChip, 0f, ChipUnit.MoveMode.FADE_HIDE);
                    chipUnits.Add(chipUnit);
                    round++;
                }
                patternChip = 0;
            }
        }
        while (m_total_chipTake[chairNumber - 1] > 0)
        {
            // Only the chips made by this call are searched, not the whole pool. Delay starts at
            // 0.85 and grows by timeIncreaseDelay per chip.
            for (int k = 0; k < chipUnits.Count; k++)
            {
                if (chipUnits[k].ChairNumber == chairNumber && chipUnits[k].HaveOwner && chipUnits[k].TakeOrder == m_total_chipTake[chairNumber - 1])
                {
                    chipUnits[k].SetDelay(delay);
                    chipUnits[k].SetTarget(mychairPosition);
                    chipUnits[k].Move();
                    delay = timeIncreaseDelay + delay;
                }
            }
            m_total_chipTake[chairNumber - 1]--;
        }

        // round is the number of chips created, so a cost split into 6 chips plays the medium
        // sound.
        if(round >= MoveSoundMediumSize)
        {
            StartCoroutine(PlaySoundMoveGroupLarge());
        }
        else if(round >= MoveSoundSmallSize)
        {
            StartCoroutine(PlaySoundMoveGroupMedium());
        }
        else
        {
            StartCoroutine(PlaySoundMoveGroupSmall());
        }
    }

    /// <summary>
    /// rate runs from 0 to 1 and shows that fraction of the 31 slider chips. For example, 0.5 gives
    /// 50 * 31 / 100 = 15. Only the objects that were found are updated.
    /// </summary>
    public void SlideManualBet(float rate)
    {
        // Both steps truncate: rate 0.999 gives 99 and then 99 * 31 / 100 = 30, so all 31 show
        // only at rate 1. Rates above 1 show every chip, and negative rates show none.
        int showPercent = (int)(rate * 100);
        int showChip = showPercent * maxChipSlide / 100;
        for (int i = 0; i < maxChipSlide && i < chipSlideObjs.Count; i++)
        {
            if (i < showChip)
            {
                chipSlideObjs[i].SetActive(true);
            }
            else
            {
                chipSlideObjs[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws the bet stacks of all sitting player chairs from playerData.cost, placing chips with
    /// no movement. Non-centre chips are cleared first, so the stacks are rebuilt rather than added
    /// to.
    /// </summary>
    public void ChangePosition()
    {
        ChipUnit chipUnit;
        List<VJRoomChair> roomChair = new List<VJRoomChair>();

        Vector3 chipFirstPos;
        Vector3 mychairPosition = Vector3.zero;
        int myChairNumber = 0;
        int rateChip = 0;
        int playerCash = 0;
        int patternChip = 0;
        int round = 0;

        int chipBetIndex = 0;
        int chairIndex = 0;

        float increasePos = 0f;

        roomChair = chairManager.GetChairsSitting();
        if (roomChair == null)
        {
            return;
        }

        foreach (ChipUnit chip in chipsUnit)
        {
            if (!chip.IsCenterChip)
            {
                chip.Clear();
            }
        }

        // Chairs with no player data or a cost of zero get no stack and no tab.
        foreach (VJRoomChair roomChairItem in roomChair)
        {
            if (roomChairItem.playerData != null && roomChairItem.playerData.cost > 0)
            {
                myChairNumber = roomChairItem.Number;
                chipBetIndex = myChairNumber - 1;
                chairIndex = myChairNumber - 2;
                mychairPosition = chipsMaskPos[chairIndex].position;
                playerCash = roomChairItem.playerData.cost;
                increasePos = 0f;
                for (int i = rateBetChipList.Count - 1; i >= 0; i--)
                {
                    if (playerCash >= rateBetChipList[i])
                    {
                        patternChip = playerCash / rateBetChipList[i];
                        playerCash = playerCash % rateBetChipList[i];

                        for (int j = 0; j < patternChip; j++)
                        {
                            // round resets after each chair, so here the cap applies per chair,
                            // while in BetChip it covers one bet.
                            if (round > max_round_per_chip)
                            {
                                break;
                            }
                            chipFirstPos = new Vector3(chipsMaskPos[chairIndex].position.x, chipsMaskPos[chairIndex].TransformPoint(new Vector3(0, increasePos, 0)).y, chipsMaskPos[chairIndex].position.z);
                            rateChip = i + 1;
                            chipUnit = GetChipUnit();
                            chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                            // Chips start at the mask spot lifted by increasePos in local space.
                            // Their target is the same spot lifted in the mask's own space.
                            chipUnit.gameObject.transform.position = mychairPosition;
                            chipUnit.gameObject.transform.localPosition = new Vector3(chipUnit.gameObject.transform.localPosition.x, chipUnit.gameObject.transform.localPosition.y + increasePos, chipUnit.gameObject.transform.localPosition.z);
                            chipUnit.gameObject.name = "Chip_" + roomChairItem.Number;
                            // Every chip of a chair gets the chair's current bet counter as its
                            // order, and the counter is not raised here.
                            chipUnit.SetChip(roomChairItem.Number, m_total_chipBet[chipBetIndex], 0, chipFirstPos, roomChairItem.playerData.chip_equip, rateChip, 0.0f);
                            chipUnit.ShowChip();
                            increasePos += increasePosY;
                            round++;
                        }
                        patternChip = 0;
                    }
                }
                round = 0;
                chipTabUnits[chairIndex].SetChipTab(roomChairItem.Number, roomChairItem.playerData.cost);
                chipTabUnits[chairIndex].Show();
            }
        }
    }

    /// <summary>
    /// Both HideAllChip and ClearAllChip skip the centre chips; one hides the rest, the other
    /// clears them.
    /// </summary>
    public void HideAllChip()
    {
        foreach (ChipUnit chipUnit in chipsUnit)
        {
            if(!chipUnit.IsCenterChip)
            {
                chipUnit.Hide();
            }
        }
    }

    public void ClearAllChip()
    {
        foreach(ChipUnit chip in chipsUnit)
        {
            if(!chip.IsCenterChip)
            {
                chip.Clear();
            }
        }
    }

    /// <summary>
    /// Clears every chip tab, including those of empty chairs.
    /// </summary>
    public void HideGambleTab()
    {
        foreach (ChipTabUnit chipTabUnit in chipTabUnits)
        {
            chipTabUnit.Clear();
        }
    }
}
