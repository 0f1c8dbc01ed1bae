/*
 * Draws one ranking row: a background sprite chosen by whether the row is the player's, a 1-based
 * rank or an overflow label, the name and the formatted wallet. When destroyed, the row removes
 * itself from the scroller's cache.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LobbyProfile_RankingScrollBar_Item : MonoBehaviour
{
	[SerializeField] private Image ui_Panel;
	[SerializeField] private Text ui_RankText;
	[SerializeField] private Text ui_NameText;
	[SerializeField] private Text ui_WalletText;

	public void SetData (int _rank, string _name, int _wallet, bool _isPlayer = false)
	{
		if (_isPlayer)
			ui_Panel.sprite = UILobbyPlayerProfile.instance.setting_RankingItem_Player;
		else
			ui_Panel.sprite = UILobbyPlayerProfile.instance.setting_RankingItem_Other;

		// Ranks from 0 up to one below the show count print 1-based, so 0 gives "1.". A rank of
		// -1, or one at or over the cap, prints the show count followed by "+".
		if (_rank < UILobbyPlayerProfile.instance.setting_RankingShowCount && _rank >= 0)
		{
			_rank++;
			ui_RankText.text = _rank.ToString () + ".";
		}
		else
		{
			ui_RankText.text = UILobbyPlayerProfile.instance.setting_RankingShowCount + "+";
		}

		ui_NameText.text = _name;
		ui_WalletText.text = FENRARIXHelper.ConvertCurrency (_wallet);
	}

	private void OnDestroy ()
	{
		// The profile page can already be gone during teardown, in which case there is no cache to
		// update.
		if (UILobbyPlayerProfile.instance == null)
			return;

		UILobbyPlayerProfile.instance.OnDestroyRankingItem (transform);
	}
}
