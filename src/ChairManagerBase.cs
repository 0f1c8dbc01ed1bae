/*
 * Pools two kinds of UI objects for table seats and keeps the seat numbers. Receive-chip popups
 * are reused once IsMoving is false, and special labels are reused per asset name when not in use.
 * Chair numbers run from 1 to maximumChair, and NormalizeChairNumber folds an offset chair back
 * into that range. Labels are parked under specialLabelContent by the hide callback registered
 * each time one is handed out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ChairManagerBase : FENRARIXBase
{
    public GameObject popupReceiveChipPrefab;
    public GameObject popupContent;

    [Header("Group : Special Content Pool")]
    public GameObject specialLabelContent;
    protected int maximumChair = 9;
    public int MaximumChair
    {
        get
        {
            return maximumChair;
        }
    }

    protected int myChairNumber;
    protected int dealerChairNumber;
    public int DealerChairNumber
    {
        get
        {
            return dealerChairNumber;
        }
    }
    public int MyChairNumber
    {
        get
        {
            return myChairNumber;
        }
    }

    protected List<PopupReceiveChipUnit> popupReceiveChips = new List<PopupReceiveChipUnit>();
    private List<AnimatorEvent> specialLabelUnits = new List<AnimatorEvent>();

    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Returns the first popup that is not moving. Only when all popups are moving, or none exist,
    /// is a new one instantiated under popupContent with unit scale and added to the pool.
    /// </summary>
    public PopupReceiveChipUnit GetPopupReceiveChip()
    {
        if (popupReceiveChips.Count > 0)
        {
            for (int i = 0; i < popupReceiveChips.Count; i++)
            {
                if (popupReceiveChips[i].IsMoving == false)
                {
                    return popupReceiveChips[i];
                }
            }
        }
        GameObject popupNew = Instantiate(popupReceiveChipPrefab, Vector2.zero, Quaternion.identity);
        popupNew.transform.SetParent(popupContent.transform);
        popupNew.transform.localScale = Vector3.one;
        PopupReceiveChipUnit popupReceiveChip = popupNew.GetComponent<PopupReceiveChipUnit>();
        popupReceiveChips.Add(popupReceiveChip);
        return popupReceiveChip;
    }
    /// <summary>
    /// A label is reused only when its GameObject name equals itemAsset and m_isUsing is false; the
    /// name is set on creation so the next lookup can match it. label_1 comes from the resource
    /// prefab getter, and every other asset comes from the game asset getter.
    /// </summary>
    public AnimatorEvent GetSpecialLabelUnit(string itemAsset)
    {
        GameObject specialLabel = null;

        for (int i = 0; i < specialLabelUnits.Count; i++)
        {
            if (specialLabelUnits[i].name == itemAsset && specialLabelUnits[i].m_isUsing == false)
            {
                specialLabelUnits[i].m_isUsing = true;
                AnimatorEvent animatorEvent = specialLabelUnits[i];
                animatorEvent.AddHidedEvent(OnHandleHideLabel);
                return animatorEvent;
            }
        }

        if (itemAsset == "label_1")
        {
            specialLabel = Instantiate(AssetGameManager.Instance.GetResourceSpecialLabelPrefab(itemAsset), Vector2.zero, Quaternion.identity);
            specialLabel.name = "label_1";
        }
        else
        {
            specialLabel = Instantiate(AssetGameManager.Instance.GetAssetSpecialLabelGame(itemAsset), Vector2.zero, Quaternion.identity);
            specialLabel.name = itemAsset;
        }

        AnimatorEvent specialLabelAnimator = specialLabel.GetComponent<AnimatorEvent>();
        specialLabelAnimator.m_isUsing = true;
        specialLabelUnits.Add(specialLabelAnimator);
        specialLabelAnimator.AddHidedEvent(OnHandleHideLabel);
        return specialLabelAnimator;
    }

    /// <summary>
    /// Wraps by one lap only: with 9 chairs, 10 gives 1, 0 gives 9 and -2 gives 7, but 19 gives 10,
    /// so inputs must lie within one lap of the range.
    /// </summary>
    public int NormalizeChairNumber(int chairNumber)
    {
        int chair = chairNumber;
        if (chairNumber > maximumChair)
        {
            chair = chairNumber - maximumChair;
        }
        else if (chairNumber < 1)
        {
            chair = maximumChair + chairNumber;
        }
        return chair;
    }

    /// <summary>
    /// Runs when a label hides: it is reset to local zero and reparented under specialLabelContent,
    /// keeping its local transform.
    /// </summary>
    private void OnHandleHideLabel(AnimatorEvent animEvent)
    {
        if (animEvent != null)
        {
            animEvent.transform.localPosition = Vector3.zero;
            animEvent.gameObject.transform.SetParent(specialLabelContent.transform, false);
        }
    }

    /// <summary>
    /// Sets the dealer chair to 0, a value outside the 1-to-maximumChair range used for seats.
    /// </summary>
    public void ClearDealerNumber()
    {
        dealerChairNumber = 0;
    }
}
