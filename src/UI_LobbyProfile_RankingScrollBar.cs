/*
 * Fills a recycling vertical scroll view with the ranking list. SetData sets the row count from
 * the list and the player's rank, then refills from the top. OnShowScrollView fills each row as it
 * comes into view, using a Transform-to-item cache that OnDestroyItem trims.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_LobbyProfile_RankingScrollBar : LoopVerticalScrollRect
{
	private List<UserDataBO> playerRankList;
	private int playerRank;

	/// <summary>
	/// Caches each pooled row's item component, so GetComponent runs once per row object.
	/// </summary>
	private Dictionary<Transform, UI_LobbyProfile_RankingScrollBar_Item> objectDictionary = new Dictionary<Transform, UI_LobbyProfile_RankingScrollBar_Item> ();

	public void SetData (int _playerRank, List<UserDataBO> _data)
	{
		playerRank = _playerRank;
		playerRankList = _data;

		if (_data != null)
		{
			// Rows are capped at the show count. When the player's rank is -1 or past the cap, one
			// more row is added at the end for the player.
			if (_data.Count >= UILobbyPlayerProfile.instance.setting_RankingShowCount)
				totalCount = UILobbyPlayerProfile.instance.setting_RankingShowCount;
			else
				totalCount = _data.Count;

			if (_playerRank < 0 || _playerRank >= UILobbyPlayerProfile.instance.setting_RankingShowCount)
				totalCount++;

			RefillCells (0);
		}
		else
		{
			totalCount = 0;
		}
	}

	public void OnDestroyItem (Transform _item)
	{
		objectDictionary.Remove (_item);
	}

	protected override void OnShowScrollView (Transform obj, int index)
	{
		base.OnShowScrollView (obj, index);

		if (playerRankList == null || playerRankList.Count <= 0 || index > totalCount)
			return;

		UI_LobbyProfile_RankingScrollBar_Item item = null;
		objectDictionary.TryGetValue (obj, out item);

		if (item == null)
		{
			item = obj.GetComponent<UI_LobbyProfile_RankingScrollBar_Item> ();
			objectDictionary.Add (obj, item);
		}

		// The player's own data is drawn at the placeholder index, at the row after the cap, and
		// at any index past the list's end. It is labelled with playerRank, so -1 shows the
		// overflow label.
		if (index == UILobbyPlayerProfile.instance.setting_RankingShowCount || index == playerRank || index >= playerRankList.Count)
		{
			PlayerData playerData = GameManager.Instance.Me;

			item.SetData (playerRank, playerData.name, playerData.currentChip, true);
		}
		else
		{
			item.SetData (index, playerRankList[index].name, playerRankList[index].wallet);
		}

	}
}
