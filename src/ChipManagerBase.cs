/*
 * Draws betting chips for a table: a pool of ChipUnit objects, bet chips that fly from each chair
 * to the center, and center stacks built from a pot total. Awake fills the pool and collects a
 * ChipTabUnit from each chair position. GetChipUnit hands out any chip without an owner and grows
 * the pool when none is free. InitCenterChip must run before CreateChipCenter, because it fills
 * the center chip values and the tiers that decide stack height and which values may appear.
 * CreateChipCenter picks chip values, splits them into stacks of ten across chipCenterMasks and
 * places them level by level; RemoveCenterChip hides them again from the top level down.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChipManagerBase : FENRARIXBase {
    [Header("GAME OBJECT")]
    public GameObject chipConetent;

    public GameObject chipPrefab;

    [Header("Chip player position")]
    public Transform[] chipsMaskPos;

    [Header("Center Chip")]
    public Transform chipCenterMaskPosition;
    public GameObject[] chipCenterMasks;

    /// <summary>
    /// Per chair, at index chair-1: the number of bet chips placed, which MoveAllToCenter matches
    /// against each chip's GambleOrder.
    /// </summary>
    protected int[] m_total_chipBet;
    protected int[] m_total_chipTake;


    protected int m_total_chip;

    [Header("SPRITE")]
    public List<Sprite> chipsSprite = new List<Sprite>();

    protected List<ChipTabUnit> chipTabUnits = new List<ChipTabUnit>();

    //PROPERTIES

    protected int startChip = 2;
    protected int max_round_per_chip = 11;
    protected List<ChipUnit> chipsUnit = new List<ChipUnit>();
    /// <summary>
    /// Extra delay added per chip in MoveAllToCenter, on top of timeIncreaseDelay.
    /// </summary>
    protected float timeFactionDelay = 0.03f;
    /// <summary>
    /// Delay step per stack level when center chips fade in or out; it is also part of the per-chip
    /// step when bets move.
    /// </summary>
    protected float timeIncreaseDelay = 0.08f;
    /// <summary>
    /// Vertical step, in the mask's local units, between chip levels in a center stack.
    /// </summary>
    protected float increasePosY = 2.5f;

    protected List<int> rateBetChipList = new List<int>();

    /// <summary>
    /// Center chip values by index; the index is also the chipsSprite index used to draw that
    /// value.
    /// </summary>
    Dictionary<int, int> rateCenterChips = new Dictionary<int, int>();
    /// <summary>
    /// Tiers by pot total. Each tier gives the allowed chip value range and the minimum and maximum
    /// stack rows, where a row is ten chips.
    /// </summary>
    protected List<ChipStackGroup> chipStackGroups = new List<ChipStackGroup>();

    protected override void Awake() {
        base.Awake();

        // Pre-creates startChip chips under chipConetent. Every chipsMaskPos entry must carry a
        // ChipTabUnit; they are collected in the same order as chipsMaskPos.
        for (int i = 0; i < startChip; i++) {
            GameObject chip = Instantiate(chipPrefab, Vector2.zero, Quaternion.identity);
            ChipUnit chipUnit = chip.GetComponent<ChipUnit>();
            chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
            chipsUnit.Add(chipUnit);
        }
        foreach (Transform pos in chipsMaskPos) {
            ChipTabUnit chipTabUnit = pos.GetComponent<ChipTabUnit>();
            chipTabUnits.Add(chipTabUnit);
        }
    }
    protected override void Start() {
        base.Start();
    }

    void Update()
    {
    }
    /// <summary>
    /// The first chip with no owner wins. A new chip is made at the origin with no parent, so the
    /// caller must place it, as CreateChipCenter does.
    /// </summary>
    protected ChipUnit GetChipUnit() {
        for (int i = 0; i < chipsUnit.Count; i++) {
            if (chipsUnit[i].HaveOwner == false) {
                ChipUnit chipUnitFree = chipsUnit[i];
                return chipUnitFree;
            }
        }
        GameObject newChipObj = Instantiate(chipPrefab, Vector2.zero, Quaternion.identity);
        ChipUnit newChipUnit = newChipObj.GetComponent<ChipUnit>();
        chipsUnit.Add(newChipUnit);
        return newChipUnit;
    }

    /// <summary>
    /// True when at least qtyChip pooled chips have no owner; a qtyChip of zero or less is always
    /// true.
    /// </summary>
    protected bool HaveChipBlank(int qtyChip) {
        int emptyChip = 0;
        for (int i = 0; i < chipsUnit.Count; i++) {
            if (chipsUnit[i].HaveOwner == false) {
                emptyChip += 1;
            }
        }
        if (qtyChip <= emptyChip) {
            return true;
        }
        return false;
    }
    public bool HaveUseChip(int chairNumber) {
        for (int i = 0; i < chipsUnit.Count; i++) {
            if (chipsUnit[i].HaveOwner == true && chipsUnit[i].ChairNumber == chairNumber) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Sets the seven bet chip values. Groups 0 and 1 share a set, and any group outside 0 to 3
    /// leaves the current list unchanged.
    /// </summary>
    public void ChoiceRateBetChipGroup(int group) {
        if (group == 0 || group == 1) {
            rateBetChipList = new List<int>();
            rateBetChipList.Add(1);
            rateBetChipList.Add(10);
            rateBetChipList.Add(50);
            rateBetChipList.Add(100);
            rateBetChipList.Add(500);
            rateBetChipList.Add(1000);
            rateBetChipList.Add(5000);
        }
        else if (group == 2) {
            rateBetChipList = new List<int>();
            rateBetChipList.Add(1);
            rateBetChipList.Add(100);
            rateBetChipList.Add(500);
            rateBetChipList.Add(1000);
            rateBetChipList.Add(5000);
            rateBetChipList.Add(10000);
            rateBetChipList.Add(50000);
        }
        else if (group == 3) {
            rateBetChipList = new List<int>();
            rateBetChipList.Add(1);
            rateBetChipList.Add(1000);
            rateBetChipList.Add(5000);
            rateBetChipList.Add(10000);
            rateBetChipList.Add(50000);
            rateBetChipList.Add(100000);
            rateBetChipList.Add(500000);
        }
    }
    /// <summary>
    /// Call once: Dictionary.Add throws on a second call because keys 0 to 7 are already present.
    /// The tiers cover totals from 1 to 2,000,000,000, and the last tier also takes any larger
    /// total.
    /// </summary>
    public void InitCenterChip() {
        rateCenterChips.Add(0, 10);
        rateCenterChips.Add(1, 50);
        rateCenterChips.Add(2, 100);
        rateCenterChips.Add(3, 500);
        rateCenterChips.Add(4, 1000);
        rateCenterChips.Add(5, 10000);
        rateCenterChips.Add(6, 50000);
        rateCenterChips.Add(7, 100000);

        chipStackGroups = new List<ChipStackGroup>();
        ChipStackGroup chipStackGroupNew = new ChipStackGroup();
        chipStackGroupNew.group_chip = 1;
        chipStackGroupNew.min_sum_cost = 1;
        chipStackGroupNew.max_sum_cost = 20000;
        chipStackGroupNew.min_row = 1;
        chipStackGroupNew.max_row = 2;
        chipStackGroupNew.min_rate_chip = 10;
        chipStackGroupNew.max_rate_chip = 1000;
        chipStackGroups.Add(chipStackGroupNew);

        chipStackGroupNew = new ChipStackGroup();
        chipStackGroupNew.group_chip = 2;
        chipStackGroupNew.min_sum_cost = 20001;
        chipStackGroupNew.max_sum_cost = 30000;
        chipStackGroupNew.min_row = 2;
        chipStackGroupNew.max_row = 3;
        chipStackGroupNew.min_rate_chip = 100;
        chipStackGroupNew.max_rate_chip = 1000;
        chipStackGroups.Add(chipStackGroupNew);

        chipStackGroupNew = new ChipStackGroup();
        chipStackGroupNew.group_chip = 3;
        chipStackGroupNew.min_sum_cost = 30001;
        chipStackGroupNew.max_sum_cost = 50000;
        chipStackGroupNew.min_row = 2;
        chipStackGroupNew.max_row = 3;
        chipStackGroupNew.min_rate_chip = 100;
        chipStackGroupNew.max_rate_chip = 10000;
        chipStackGroups.Add(chipStackGroupNew);

        chipStackGroupNew = new ChipStackGroup();
        chipStackGroupNew.group_chip = 4;
        chipStackGroupNew.min_sum_cost = 50001;
        chipStackGroupNew.max_sum_cost = 100000;
        chipStackGroupNew.min_row = 2;
        chipStackGroupNew.max_row = 4;
        chipStackGroupNew.min_rate_chip = 100;
        chipStackGroupNew.max_rate_chip = 10000;
        chipStackGroups.Add(chipStackGroupNew);

        chipStackGroupNew = new ChipStackGroup();
        chipStackGroupNew.group_chip = 5;
        chipStackGroupNew.min_sum_cost = 100001;
        chipStackGroupNew.max_sum_cost = 400000;
        chipStackGroupNew.min_row = 3;
        chipStackGroupNew.max_row = 4;
        chipStackGroupNew.min_rate_chip = 100;
        chipStackGroupNew.max_rate_chip = 10000;
        chipStackGroups.Add(chipStackGroupNew);

        chipStackGroupNew = new ChipStackGroup();
        chipStackGroupNew.group_chip = 6;
        chipStackGroupNew.min_sum_cost = 400001;
        chipStackGroupNew.max_sum_cost = 1000000;
        chipStackGroupNew.min_row = 4;
        chipStackGroupNew.max_row = 5;
        chipStackGroupNew.min_rate_chip = 1000;
        chipStackGroupNew.max_rate_chip = 100000;
        chipStackGroups.Add(chipStackGroupNew);

        chipStackGroupNew = new ChipStackGroup();
        chipStackGroupNew.group_chip = 7;
        chipStackGroupNew.min_sum_cost = 1000001;
        chipStackGroupNew.max_sum_cost = 2000000000;
        chipStackGroupNew.min_row = 4;
        chipStackGroupNew.max_row = 6;
        chipStackGroupNew.min_rate_chip = 10000;
        chipStackGroupNew.max_rate_chip = 1000000;
        chipStackGroups.Add(chipStackGroupNew);
    }
    /// <summary>
    /// Builds center stacks for total, either with no animation or, when haveFadeIn is set, with a
    /// fade-in staggered by level. Totals of zero or less draw nothing.
    /// </summary>
    public void CreateChipCenter(int total, bool haveFadeIn = false) {
        if (total <= 0) {
            return;
        }

        float posYmask = 0f;
        float timeDelay = 0.5f;

        int everyThreeMove = 0;

        int row = 0;
        int row_move_large = 10;
        int row_move_medium = 5;
        int totalChips = 0;
        int numberChip = 1;
        int remainMoneyInGroup = total;
        int maxRow = 0;
        int minRow = 0;
        int max_rate_chip_cond = 0;

        int eachGroup = 0;
        int eachGroupOfRow = 10;
        int eachValueChip = 0;
        int rateChip = 0;
        int sumChip = 0;
        int x = 0;
        int y = 0;
        int z = 0;
        int min_rate_chip_cond = 0;
        int max_rate_chip_value = 0;
        int numberChipFor = 0;
        bool canCreate = false;
        Dictionary<int, List<int>> groupChips = new Dictionary<int, List<int>>();
        List<int> eachRowChip = new List<int>();
        // Each pass adds chips of the largest value that still fits and differs from the last
        // value used. If the pass ends below the tier's minimum chip count, one chip of the first
        // value is returned to the remainder, which forces a smaller value next time; when no
        // chip is left or the first is already the tier's smallest value, the chips are kept.
        while (canCreate == false) {
            for (int i = 0; i < chipStackGroups.Count; i++) {
                // Converts the tier's row counts into chip counts: max_row*10 is the chip cap,
                // min_row*10 is the chip count wanted, and min_rate_chip*5 is a leftover small
                // enough to stop.
                max_rate_chip_value = chipStackGroups[i].max_row * eachGroupOfRow;
                minRow = chipStackGroups[i].min_row * eachGroupOfRow;
                min_rate_chip_cond = chipStackGroups[i].min_rate_chip * 5;
                x = chipStackGroups[i].min_rate_chip * eachGroupOfRow;
                max_rate_chip_cond = chipStackGroups[i].max_rate_chip * 10;
                // Picks the tier whose sum range holds total; the last tier also accepts totals
                // above its maximum.
                if (total >= chipStackGroups[i].min_sum_cost && total <= chipStackGroups[i].max_sum_cost || total >= chipStackGroups[i].max_sum_cost && i == chipStackGroups.Count - 1) {
                    for (int y1 = rateCenterChips.Count - 1; y1 >= 0; y1--) {
                        // Takes the largest chip value that fits the remainder, lies within the
                        // tier's value range and is not eachValueChip, the value just returned
                        // after a back-off.
                        if (remainMoneyInGroup >= rateCenterChips[y1] && eachValueChip != rateCenterChips[y1] && chipStackGroups[i].max_rate_chip >= rateCenterChips[y1] && chipStackGroups[i].min_rate_chip <= rateCenterChips[y1]) {
                            numberChip = remainMoneyInGroup / rateCenterChips[y1];
                            remainMoneyInGroup %= rateCenterChips[y1];
                            // Chips past the cap are counted in the division but not added, so
                            // their value is not drawn.
                            for (int j = 0; j < numberChip; j++) {
                                if (max_rate_chip_value > eachGroup) {
                                    eachGroup += 1;
                                    eachRowChip.Add(rateCenterChips[y1]);
                                }
                            }
                            rateChip = rateCenterChips[y1];
                            eachValueChip = rateCenterChips[y1];
                            numberChip = 0;
                            break;
                        }
                    }
                    // Stops once enough chips exist and the leftover is below five of the tier's
                    // smallest value; that leftover is not drawn.
                    if (minRow <= eachGroup && remainMoneyInGroup < min_rate_chip_cond) {
                        canCreate = true;
                        break;
                    }

                    // A small total, at most ten of the tier's smallest value, is done once it has
                    // five chips.
                    if (x >= total && eachGroup >= 5) {
                        canCreate = true;
                        break;
                    }

                    if (max_rate_chip_value <= eachGroup) {
                        canCreate = true;
                        break;
                    }
                    // Example: total 1500 in the first tier wants 10 chips. 1×1000 leaves 1 chip,
                    // so it is returned. 3×500 leaves 3 chips, and one 500 is returned. 5×100
                    // makes 7 chips, and another 500 is returned. 5×100 more makes 11 chips (1×500
                    // and 10×100), and the loop stops.
                    if (eachGroup < minRow) {
                        if (eachRowChip.Count == 0 || eachRowChip[0] <= chipStackGroups[i].min_rate_chip) {
                            canCreate = true;
                            break;
                        }
                        eachGroup -= 1;
                        eachValueChip = eachRowChip[0];
                        remainMoneyInGroup += eachRowChip[0];
                        eachRowChip.RemoveAt(0);
                    }
                    // Only the first matching tier is used per pass; the while loop repeats the
                    // pass until a stop rule sets canCreate.
                    break;
                }
            }
        }
        // Sorts largest values first, so the biggest chips sit at the bottom of the first stacks.
        eachRowChip.Sort();
        eachRowChip.Reverse();
        List<int> tempRowChip = new List<int>();
        // Each chip value becomes its rateCenterChips key. Every ten keys, or the last chip, close
        // a stack stored under z, which indexes chipCenterMasks.
        for (int i = 0; i < eachRowChip.Count; i++) {
            foreach (var item in rateCenterChips) {
                if (eachRowChip[i] == item.Value) {
                    row += 1;
                    tempRowChip.Add(item.Key);
                    if (i == eachRowChip.Count - 1) {
                        groupChips.Add(z, tempRowChip);
                        break;
                    }
                    else if (row >= eachGroupOfRow) {
                        groupChips.Add(z, tempRowChip);
                        // The stack slot order depends on chip count: more than 40 chips fill
                        // masks 0,3,4,1,2,5; 31 to 40 chips fill 0,3,1,2; fewer fill 0,1,2 in
                        // turn.
                        if (eachRowChip.Count > 40) {
                            if (z == 0) {
                                z = 3;
                            }
                            else if (z == 1) {
                                z = 2;
                            }
                            else if (z == 2) {
                                z = 5;
                            }
                            else if (z == 3) {
                                z = 4;
                            }
                            else if (z == 4) {
                                z = 1;
                            }
                        }
                        else if (eachRowChip.Count > 30) {
                            if (z == 0) {
                                z = 3;
                            }
                            else if (z == 1) {
                                z = 2;
                            }
                            else if (z == 2) {
                                z = 2;
                            }
                            else if (z == 3) {
                                z = 1;
                            }
                        }
                        else {
                            z += 1;
                        }
                        row = 0;
                        tempRowChip = new List<int>();
                    }
                    break;
                }
            }
        }

        row = 0;
        // Places chips level by level across all stacks, so every stack gets level x1 before any
        // gets the next level. Each level sits increasePosY higher in the mask's local space, and
        // its fade-in starts timeIncreaseDelay later: 0.5s, 0.58s, 0.66s and so on.
        for (int x1 = 0; x1 < eachGroupOfRow; x1++) {
            foreach (var item in groupChips) {
                if (item.Value.Count > x1) {
                    Vector3 toMove = new Vector3(chipCenterMasks[item.Key].transform.position.x, chipCenterMasks[item.Key].transform.TransformPoint(new Vector3(0f, posYmask, 0f)).y, chipCenterMasks[item.Key].transform.position.z);
                    ChipUnit chipUnit = GetChipUnit();
                    chipUnit.name = "StackGroup" + (item.Key + 1) + "_" + (x1 + 1);
                    chipUnit.gameObject.transform.SetParent(chipCenterMasks[item.Key].transform, false);
                    chipUnit.gameObject.transform.SetAsLastSibling();
                    chipUnit.gameObject.transform.position = toMove;

                    if (haveFadeIn) {
                        // Passes the 1-based level x1+1 together with the sprite for the chip's
                        // value key.
                        chipUnit.SetChipStack(chipsSprite[item.Value[x1]], timeDelay, x1 + 1, true);
                    }
                    else {
                        chipUnit.SetChipStack(chipsSprite[item.Value[x1]], 0f, x1 + 1, false);
                    }
                    chipUnit.ShowChipStack();
                }
            }
            posYmask += increasePosY;
            timeDelay = timeIncreaseDelay + timeDelay;
            row++;
        }

        if (row >= row_move_large) {
            StartCoroutine(PlaySoundMoveGroupLarge(0f));
        }
        else if (row >= row_move_medium) {
            StartCoroutine(PlaySoundMoveGroupMedium(0f));
        }
        else {
            StartCoroutine(PlaySoundMoveGroupSmall(0f));
        }
    }
    /// <summary>
    /// Draws the accumulated m_total_chip with fade-in and then zeroes it, so a second call draws
    /// nothing.
    /// </summary>
    public void CreateChipCenter() {
        CreateChipCenter(m_total_chip, true);
        m_total_chip = 0;
    }
    /// <summary>
    /// Hides center chips from level 10 down to level 1, each level 0.08s after the one above: 0.2s
    /// for the top and 0.92s for level 1.
    /// </summary>
    public void RemoveCenterChip() {
        float timeReturn = 0.2f;
        int row = 10;
        for (int x = row - 1; x >= 0; x--) {
            int y = 0;
            while (y < chipsUnit.Count) {
                if (x + 1 == chipsUnit[y].CenterOrder && chipsUnit[y].HaveOwner == true && chipsUnit[y].IsCenterChip == true) {
                    chipsUnit[y].HideChipStack(timeReturn);
                }
                y++;
            }
            timeReturn = timeIncreaseDelay + timeReturn;
        }
    }
    /// <summary>
    /// For each chair, sends its bet chips to the center from the highest GambleOrder down, each
    /// starting 0.11s after the previous chip of that chair. The delay resets per chair, so chairs
    /// start together. m_total_chipBet is counted down to zero along the way.
    /// </summary>
    public void MoveAllToCenter() {
        float timeToMove = 0f;
        int row_move_large = 10;
        int row_move_medium = 5;
        int minRow = 0;
        for (int i = 0; i < m_total_chipBet.Length; i++) {
            timeToMove = 0f;
            while (m_total_chipBet[i] > 0) {
                for (int j = 0; j < chipsUnit.Count; j++) {
                    if (chipsUnit[j].ChairNumber == i + 1 && chipsUnit[j].HaveOwner == true && chipsUnit[j].GambleOrder == m_total_chipBet[i]) {
                        chipsUnit[j].SetTarget(chipCenterMaskPosition.position);
                        chipsUnit[j].SetMoveMode(ChipUnit.MoveMode.FADE_HIDE);
                        chipsUnit[j].SetDelay(timeToMove);
                        chipsUnit[j].Move();
                        timeToMove = timeIncreaseDelay + timeFactionDelay + timeToMove;
                        minRow += 1;
                    }
                }
                m_total_chipBet[i] -= 1;
            }
        }
    }

    /// <summary>
    /// Clears the tab shown at every chair position.
    /// </summary>
    public void HideChipTab() {
        foreach (var item in chipTabUnits) {
            item.Clear();
        }
    }

    protected IEnumerator PlaySoundMoveGroupSmall(float delay = 0f) {
        yield return new WaitForSeconds(delay);
        FENRARIXSoundManager.Instance.PlaySFX("SFX_chip bet small", false);
    }
    protected IEnumerator PlaySoundMoveGroupMedium(float delay = 0f) {
        yield return new WaitForSeconds(delay);
        FENRARIXSoundManager.Instance.PlaySFX("SFX_chip bet medium", false);
    }
    protected IEnumerator PlaySoundMoveGroupLarge(float delay = 0f) {
        yield return new WaitForSeconds(delay);
        FENRARIXSoundManager.Instance.PlaySFX("SFX_chip bet large", false);
    }
}
