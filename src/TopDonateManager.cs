/*
 * Shows up to five top-donor entries in fixed UI slots. At startup each assigned slot is moved
 * under the pools transform, which takes it out of the visible list. SetTopdonate then fills the
 * slots by list position and moves each filled slot under content. Slot n always receives list
 * index n-1 with rank n, and a filled slot is rewritten only when its unit reports different data,
 * so repeated calls with the same list leave the UI untouched. Entries past the fifth are ignored,
 * and slots beyond a shorter list keep whatever parent and data they last had.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopDonateManager : MonoBehaviour
{
    [Header("Group Transform")]
    public Transform content;
    /// <summary>
    /// Holding parent for slots that are not being shown; Start moves every non-null slot here.
    /// </summary>
    public Transform pools;

    [Header("UI Child")]
    public TopDonateUnit topDonateRankChild1;
    public TopDonateUnit topDonateRankChild2;
    public TopDonateUnit topDonateRankChild3;
    public TopDonateUnit topDonateRankChild4;
    public TopDonateUnit topDonateRankChild5;

    void Start()
    {
        // The null checks let any slot be left unassigned in the inspector without breaking
        // startup.
        if (topDonateRankChild1 != null)
        {
            topDonateRankChild1.transform.SetParent(pools);
        }
        if (topDonateRankChild2 != null)
        {
            topDonateRankChild2.transform.SetParent(pools);
        }
        if (topDonateRankChild3 != null)
        {
            topDonateRankChild3.transform.SetParent(pools);
        }
        if (topDonateRankChild4 != null)
        {
            topDonateRankChild4.transform.SetParent(pools);
        }
        if (topDonateRankChild5 != null)
        {
            topDonateRankChild5.transform.SetParent(pools);
        }
    }

    void Update()
    {      
    }

    /// <summary>
    /// topDonateList must be non-null because Count is read at once. The entry's position in the
    /// list, not any field of the entry, decides its rank, so the caller's order is the ranking
    /// shown.
    /// </summary>
    public void SetTopdonate(List<TopDonateBO> topDonateList)
    {
        // rank is recomputed as i + 1 in every case; for example, the third entry (i = 2) goes to
        // child3 with rank 3.
        int rank = 0;
        for (int i = 0; i < topDonateList.Count; i++)
        {

            // The switch maps a list index to a slot. Indices 5 and above match no case, so a list
            // of eight entries still shows only the first five.
            switch (i)
            {
                case 0:
                    rank = i + 1;
                    // An empty slot is always filled and shown. A filled slot is rewritten only if
                    // HaveDifferentData reports a change, so an unchanged rank gets no redundant
                    // SetData call.
                    if (!topDonateRankChild1.HaveData)
                    {
                        topDonateRankChild1.SetData(topDonateList[i],rank);
                        topDonateRankChild1.transform.SetParent(content);
                        // Every refreshed slot is placed at the sibling index matching its list
                        // index, so the content group keeps rank order even when only some slots
                        // are refreshed.
                        topDonateRankChild1.transform.SetSiblingIndex(i);
                    }
                    else
                    {
                        // When the same entry stays at this rank nothing is touched, including the
                        // slot's parent and sibling index.
                        if (topDonateRankChild1.HaveDifferentData(topDonateList[i]))
                        {
                            topDonateRankChild1.SetData(topDonateList[i],rank);
                            topDonateRankChild1.transform.SetParent(content);
                            topDonateRankChild1.transform.SetSiblingIndex(i);
                        }
                        
                    }                    
                    break;
                case 1:
                    rank = i + 1;
                    if (!topDonateRankChild2.HaveData)
                    {
                        topDonateRankChild2.SetData(topDonateList[i],rank);
                        topDonateRankChild2.transform.SetParent(content);
                        topDonateRankChild2.transform.SetSiblingIndex(i);
                    }
                    else
                    {
                        if (topDonateRankChild2.HaveDifferentData(topDonateList[i]))
                        {
                            topDonateRankChild2.SetData(topDonateList[i],rank);
                            topDonateRankChild2.transform.SetParent(content);
                            topDonateRankChild2.transform.SetSiblingIndex(i);
                        }
                    }                   
                    break;
                case 2:
                    rank = i + 1;
                    if (!topDonateRankChild3.HaveData)
                    {
                        topDonateRankChild3.SetData(topDonateList[i],rank);
                        topDonateRankChild3.transform.SetParent(content);
                        topDonateRankChild3.transform.SetSiblingIndex(i);
                    }
                    else
                    {
                        if (topDonateRankChild3.HaveDifferentData(topDonateList[i]))
                        {
                            topDonateRankChild3.SetData(topDonateList[i],rank);
                            topDonateRankChild3.transform.SetParent(content);
                            topDonateRankChild3.transform.SetSiblingIndex(i);
                        }
                    }                   
                    break;
                case 3:
                    rank = i + 1;
                    if (!topDonateRankChild4.HaveData)
                    {
                        topDonateRankChild4.SetData(topDonateList[i],rank);
                        topDonateRankChild4.transform.SetParent(content);
                        topDonateRankChild4.transform.SetSiblingIndex(i);
                    }
                    else
                    {
                        if (topDonateRankChild4.HaveDifferentData(topDonateList[i]))
                        {
                            topDonateRankChild4.SetData(topDonateList[i],rank);
                            topDonateRankChild4.transform.SetParent(content);
                            topDonateRankChild4.transform.SetSiblingIndex(i);
                        }
                    }                    
                    break;
                case 4:
                    rank = i + 1;
                    if (!topDonateRankChild5.HaveData)
                    {
                        topDonateRankChild5.SetData(topDonateList[i],rank);
                        topDonateRankChild5.transform.SetParent(content);
                        topDonateRankChild5.transform.SetSiblingIndex(i);
                    }
                    else
                    {
                        if (topDonateRankChild5.HaveDifferentData(topDonateList[i]))
                        {
                            topDonateRankChild5.SetData(topDonateList[i],rank);
                            topDonateRankChild5.transform.SetParent(content);
                            topDonateRankChild5.transform.SetSiblingIndex(i);
                        }
                    }                    
                    break;
            }
        }
    }
}
