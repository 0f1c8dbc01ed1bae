/*
 * Shows the signed-in player's profile page: avatar, name, ID, level progress, VIP expiry,
 * currency and hand totals, plus a wealth ranking list. Initialize loads the avatar and requests
 * the ranking, then yields until both the picture callback and CallBackRanking have run. Each open
 * resets the animator, refills the fields from GameManager.Me and requests the ranking again.
 * CallBackRanking places the player into the server list and passes the list and the player's row
 * index to the scroller. The scroller and its row items read this page's shared settings back
 * through the static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILobbyPlayerProfile : UI_Page_BasicAnimation<UILobbyPlayerProfile>
{
	[Space (5)]
	[Header ("UI Object")]
	[SerializeField] private RawImage playerImage;
	[SerializeField] private Text text_PlayerName;
	[SerializeField] private Text text_ID;
	[SerializeField] private Text text_Level;
	[SerializeField] private Text text_VIP;
	[SerializeField] private Text text_Chip;
	[SerializeField] private Text text_Diamon;
	[SerializeField] private Text text_SumWin;
	[SerializeField] private Text text_SumPok8;
	[SerializeField] private Text text_SumPok9;
	[SerializeField] private Text text_SumStraight;
	[SerializeField] private Text text_SumRoyal;
	[SerializeField] private Text text_SumKind;
	[SerializeField] private Text text_expText;
	[SerializeField] private Image image_LevelBar;
	[SerializeField] private Animator animator;

	[Space (5)]
	[SerializeField] private Image image_ProfileBorder;

	[Space (5)]
	[SerializeField] private UI_LobbyProfile_RankingScrollBar ui_Ranking_Scroller;

	private GameManager gameManager;

	[SerializeField] private float setting_BarMinSize;
	[SerializeField] private float setting_BarMaxSize;

	[Space (5)]
	[SerializeField] private Sprite setting_BaseFrame;

	[Space (5)]
	public Sprite setting_RankingItem_Other;
	public Sprite setting_RankingItem_Player;
	[Space (5)]
	public readonly int setting_RankingShowCount = 200;

	private const string setting_Animation_IdleStateName = "Init";

	/// <summary>
	/// Set by RequestRanking and cleared by CallBackRanking; Initialize keeps yielding while it is
	/// true.
	/// </summary>
	private bool isWaitingForRanking;

	private void Start ()
	{
		gameManager = GameManager.GetInstance ();
	}

	protected override void Internal_OpenPage ()
	{
		// Restarts the Init state on layer 0 at time 0, so the page opens in that pose after the
		// rank menu trigger has moved the animator.
		animator.Play (setting_Animation_IdleStateName, 0, 0);
		Internal_SetData ();
		RequestRanking ();

		base.Internal_OpenPage ();
	}

	public override IEnumerator Initialize ()
	{
		bool _finish = false;
		string _imageUID = string.Empty;

		// Facebook accounts load the avatar under the key "Me"; other accounts use their numeric
		// uid as the key.
		if (gameManager.AccountPlatform == AccountType.FACEBOOK)
		{
			_imageUID = "Me";
		}
		else
		{
			_imageUID = gameManager.Me.uid.ToString ();
		}

		// Without an account ID no ranking is requested, so the wait below covers only the
		// picture.
		if (GameManager.Instance.Me.accountId != string.Empty)
		{
			RequestRanking ();
		}

		AssetGameManager.Instance.GetPicture (_imageUID,
			256, 256, gameManager.Me.pic_url, (Texture2D tx2d) =>
			{
				playerImage.texture = tx2d;
				_finish = true;
			});

		while (!_finish || isWaitingForRanking)
		{
			yield return null;
		}
	}

	public void OpenButton_Click ()
	{
		OpenPage ();
	}

	public void CloseButton_Click ()
	{
		ClosePage ();
	}

	public void RankMenuButton_Click ()
	{
		animator.SetTrigger ("Trigger");
	}

	private void Internal_SetData ()
	{
		// Nothing is filled while there is no account ID, so the previous values stay on screen.
		if (gameManager.Me.accountId == string.Empty)
			return;

		//Set Border-----------------------------------------------------------------------//
		if (gameManager.Me.seat_equip != null && !string.IsNullOrEmpty (gameManager.Me.seat_equip.asset_name))
			image_ProfileBorder.sprite = AssetGameManager.Instance.GetAssetMyChairGame (gameManager.Me.seat_equip.asset_name);
		else
			image_ProfileBorder.sprite = setting_BaseFrame;
		//---------------------------------------------------------------------------------//

		text_PlayerName.text = gameManager.Me.name;
		text_ID.text = "ID : " + gameManager.Me.uid;
		text_Level.text = "Lv. " + gameManager.Me.level;

		image_LevelBar.enabled = true;

		float _currentBarSize = 0;

		// At the highest level in ExpTable the bar is full and the text shows that level's
		// requirement over itself.
		if (gameManager.Me.level == gameManager.ExpTable.Last ().level)
		{
			text_expText.text = gameManager.ExpTable.Last ().exp_require + "/" + gameManager.ExpTable.Last ().exp_require;
			image_LevelBar.fillAmount = 1;
		}
		else
		{
			for (int i = 0; i < gameManager.ExpTable.Count; i++)
			{
				// Otherwise progress is measured against the entry for the next level. If no entry
				// has level + 1, the text and bar keep their old values.
				if (gameManager.ExpTable[i].level == gameManager.Me.level + 1)
				{
					text_expText.text = gameManager.Me.currentExp + "/" + gameManager.ExpTable[i].exp_require;

					_currentBarSize = gameManager.Me.currentExp / gameManager.ExpTable[i].exp_require;
					image_LevelBar.fillAmount = _currentBarSize;
				}
			}
		}

		if (!gameManager.Me.isVip)
		{
			text_VIP.text = "-";
		}
		else
		{
			// The stored expiry string is parsed with the current culture and shown as
			// day/month/year.
			text_VIP.text = DateTime.Parse (gameManager.Me.vip_expire_date).ToString ("d/MM/yyyy");
		}

		text_Chip.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.currentChip);
		text_Diamon.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.current_diamond);

		text_SumWin.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.total_win);
		text_SumPok8.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.sum_pok8);
		text_SumPok9.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.sum_pok9);
		text_SumStraight.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.sum_straight);
		text_SumRoyal.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.sum_royal);
		text_SumKind.text = FENRARIXHelper.ConvertCurrency (gameManager.Me.sum_kind);
	}

	//Request & Respond
	private void RequestRanking ()
	{
		LobbyManager.Instance.RequestRanking ();
		isWaitingForRanking = true;
	}

	public void CallBackRanking (List<UserDataBO> userData)
	{
		isWaitingForRanking = false;

		//Remove
		for (int i = 0; i < userData.Count; i++)
		{
			if (userData[i].uid == gameManager.Me.uid)
				userData.RemoveAt (i);
		}

		//Insert
		int _myRank = -1;

		// The player's slot goes before the first entry whose wallet is at most the player's
		// chips, with an empty UserDataBO inserted as a placeholder. Example: wallets 500, 300,
		// 100 and 300 chips give rank 1 and the list 500, placeholder, 300, 100.
		for (int i = 0; i < userData.Count; i++)
		{
			if (userData[i].wallet <= gameManager.Me.currentChip)
			{
				_myRank = i;
				userData.Insert (i, new UserDataBO ());
				break;
			}
		}

		// If no entry qualified and the list is within the show count, the player ranks after
		// everyone. For a longer list the rank stays -1.
		if (_myRank < 0 && userData.Count <= setting_RankingShowCount)
		{
			_myRank = userData.Count;
		}

		// A rank at or beyond the show count becomes -1. The scroller then adds an extra row for
		// it, and the item labels that row as an overflow rank.
		if (_myRank >= setting_RankingShowCount)
		{
			_myRank = -1;
		}

		ui_Ranking_Scroller.SetData (_myRank, userData);
	}

	/// <summary>
	/// Called by each ranking item as it is destroyed, so the scroller drops its cached component.
	/// </summary>
	public void OnDestroyRankingItem (Transform _object)
	{
		ui_Ranking_Scroller.OnDestroyItem (_object);
	}
}
