/*
 * A looping vertical scroll list of reward items that fills each visible cell through
 * UIVJItemResult and toggles up and down arrow icons as the list scrolls. SetData and Clear
 * replace the backing list and totalCount, then RefillCells rebuilds the cells, which calls
 * OnShowScrollView for each visible index. Start finds a PlayerChallengeVJManager when none is set
 * and subscribes OnValueChange to scroll changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIVJResultItemSrollRect : LoopVerticalScrollRect
{
	public GameObject arrow_upward_icon;
	public GameObject arrow_downward_icon;

	List<ItemBO> itemBOList = new List<ItemBO>();
	/// <summary>
	/// Item count above which the arrow logic treats the list as longer than one view.
	/// </summary>
	int remainPerPage = 6;

	PlayerChallengeVJManager gameplayManager;

	protected override void Start()
	{
		base.Start();

		if(gameplayManager == null){
			gameplayManager = FindObjectOfType<PlayerChallengeVJManager>();
		}

		onValueChanged.AddListener(OnValueChange);
	}

	void Update () {
		
	}

	/// <summary>
	/// Runs on every scroll change with the new position; the first block picks arrow states from
	/// item range and horizontal position, then the vertical checks below run.
	/// </summary>
	public void OnValueChange(Vector2 distance)
	{
		if(totalCount > remainPerPage)
		{
			if(arrow_upward_icon.activeSelf)
			{
				if(itemTypeStart == 0 && horizontalNormalizedPosition <= 0.1f)
				{
					arrow_upward_icon.SetActive(false);
				}
			}else{
				if(itemTypeStart != 0 || horizontalNormalizedPosition > 0.1f)
				{
					arrow_upward_icon.SetActive(true);
				}
			}

			if(arrow_downward_icon.activeSelf)
			{
				if(itemTypeEnd == totalCount && horizontalNormalizedPosition >= 0.9f)
				{
					arrow_downward_icon.SetActive(false);
				}
			}else{
				if(itemTypeEnd != totalCount || horizontalNormalizedPosition < 0.9f)
				{
					arrow_downward_icon.SetActive(true);
				}
			}
		}else{
			if(arrow_downward_icon.activeSelf)
			{
				arrow_downward_icon.SetActive(false);
			}

			if(arrow_downward_icon.activeSelf)
			{
				arrow_downward_icon.SetActive(false);
			}
		}

		// These checks run last on every call, so the vertical normalized position sets the final
		// state: y above 0 shows the upward arrow, and y below 1 shows the downward one.
		if(normalizedPosition.y > 0f)
		{
			arrow_upward_icon.SetActive(true);
		}else{
			arrow_upward_icon.SetActive(false);
		}

		if(normalizedPosition.y >= 1f)
		{
			arrow_downward_icon.SetActive(false);
		}else{
			arrow_downward_icon.SetActive(true);
		}
	}

	public void SetData(List<ItemBO> resultItems)
	{
		// A null list is stored as null with totalCount 0, so the refill shows no cells.
		if(resultItems != null)
		{
			itemBOList = resultItems;
			totalCount = itemBOList.Count;
		}else{
			itemBOList = null;
			totalCount = 0;
		}

		Refresh();
	}

	public void Refresh()
	{
		RefillCells();
	}

	public void Clear()
	{
		itemBOList = null;
		totalCount = 0;

		Refresh();
	}

	protected override void OnShowScrollView(Transform go, int index)
	{
		base.OnShowScrollView(go, index);

		// A cell whose index is at or past the list's count keeps whatever contents it already
		// had.
		if(index < itemBOList.Count)
		{
			go.GetComponent<UIVJItemResult>().SetData(itemBOList[index]);
		}
	}
}
