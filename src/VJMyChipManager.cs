/*
 * Chip stack display for the player's own seat in VJ mode, built on ChipManagerBase. BetChip
 * breaks a bet into chips greedily, largest rate first, and animates each chip from startMask onto
 * a rising stack, numbering them through m_order_chipBet. TakeChip counts that numbering back
 * down, pops the chips with growing delays and hides the chip tab.
 */
using UnityEngine;

public class VJMyChipManager : ChipManagerBase
{
    public GameObject startMask;
    public ChipTabUnit chipTabUnit;

    private int m_order_chipBet = 0;
    private VJMyChairManager vjMyChairManager;

    protected override void Awake()
    {
        base.Awake();

        if (vjMyChairManager == null)
        {
            vjMyChairManager = FindObjectOfType<VJMyChairManager>();
        }

        increasePosY = 3.5f;
        ChoiceRateBetChipGroup(1);
    }

    /// <summary>
    /// The empty override means the base Start does not run for this manager.
    /// </summary>
    protected override void Start()
    {
    }

    private void Update()
    {

    }



    public void BetChip(int chairNumber, int cost)
    {
        Vector3 mpos;
        Vector3 center = Vector3.zero;
        int c = cost;
        int count = 0;
        int k = 0;
        int n = 0;
        int size = 0;
        float posY = 0f;
        float timeDelay = 0f;

        if (cost <= 0)
        {
            return;
        }

        // The full cost is added to the total and shown on the tab even when fewer chips are
        // drawn.
        m_total_chip += cost;

        // Greedy split from the last rate down; for example, with rates 10, 50 and 100 a cost of
        // 260 gives two 100 chips, one 50 and one 10, and any remainder below the smallest rate is
        // not drawn.
        for (int i = rateBetChipList.Count - 1; i >= 0; i--)
        {
            if (c >= rateBetChipList[i])
            {
                count = c / rateBetChipList[i];
                c = c % rateBetChipList[i];

                for (int j = 0; j < count; j++)
                {
                    // Once n passes max_round_per_chip the inner loop breaks at once for every
                    // remaining rate, so at most max_round_per_chip + 1 chips appear.
                    if (n > max_round_per_chip) break;
                    // X and z come from the mask, and y is posY up in the mask's local space; k is
                    // never changed here, so every chip stacks on the first mask.
                    mpos = new Vector3(chipsMaskPos[k].position.x, chipsMaskPos[k].TransformPoint(new Vector3(0f, posY, 0f)).y, chipsMaskPos[k].position.z);
                    size = i + 1;

                    ChipUnit chipUnit = GetChipUnit();
                    chipUnit.gameObject.transform.SetParent(chipConetent.transform, false);
                    chipUnit.gameObject.transform.SetAsLastSibling();
                    chipUnit.gameObject.transform.position = startMask.transform.position;
                    chipUnit.gameObject.name = "Chip_" + chairNumber + "_" + n;

                    m_order_chipBet++;
                    chipUnit.SetChip(chairNumber, m_order_chipBet, 0, mpos, vjMyChairManager.GetPlayerdata().chip_equip, size, timeDelay, ChipUnit.MoveMode.FADE_IN, true);
                    chipUnit.Move();

                    posY += increasePosY;
                    // Each chip starts timeIncreaseDelay + 0.08 seconds after the one before.
                    timeDelay += timeIncreaseDelay + 0.08f;
                    n++;
                }
                count = 0;
            }
        }

        chipTabUnit.SetChipTab(chairNumber, cost);
        chipTabUnit.Show();
    }

    /// <summary>
    /// Goes from the highest order number down, so the last chip placed pops first, beginning at
    /// 0.8 seconds; afterwards m_order_chipBet is 0, so the next BetChip numbers its chips from 1
    /// again.
    /// </summary>
    public void TakeChip()
    {
        float timeDelay = 0.8f;
        int j = 0;
        while (m_order_chipBet > 0)
        {
            foreach (ChipUnit chip in chipsUnit)
            {
                if (chip.GambleOrder == m_order_chipBet)
                {
                    chip.SetDelay(timeDelay);
                    chip.Popdown();
                    timeDelay += timeIncreaseDelay + 0.08f;
                }
            }

            m_order_chipBet--;
        }

        chipTabUnit.Hide();

    }

}
