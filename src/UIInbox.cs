/*
 * Runs a two-tab inbox page: one tab lists letters copied from the game manager's inbox list, and
 * the other shows server news as snapping horizontal pages. Opening the page reloads the letter
 * data, sets the news toggle from a saved preference and selects the letter tab, while
 * OpenFromNews reloads letters but selects news. currentType records the open tab for SetType and
 * also gates Update, which auto-advances news pages every news_TimePerAutoMove seconds unless the
 * user is dragging. Claims go through the lobby manager, which reports back through
 * OnRecieveClaimInbox or OnRecieveClaimAll to show reward popups.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class UIInbox : UI_Page_BasicAnimation<UIInbox>
{
	#region Field
	/// <summary>
	/// The values name the two tabs that SetActiveSubPage switches between.
	/// </summary>
	public enum Inbox_PageType
	{
		Inbox = 0,
		News,
	}

	[Header("UI Object Reference")]
	[Space(-10)]
	[SerializeField]
	private Image uiHeader;
	[Space(5)]
	[SerializeField]
	private Image letterButton;

	[SerializeField]
	private Text letterButtton_Text;
	[Space(3)]
	[SerializeField]
	private Image newsButton;
	[SerializeField]
	private Text newsButton_Text;

	[SerializeField]
	private GameObject news_Prefab;
	[SerializeField]
	private Transform newsPageContent; //Content
	[SerializeField]
	public ScrollRectSnap scrollRectSnap;

	[SerializeField]
	private Text news_PageIndicatorText;

	[Space(10)]
	[SerializeField]
	private Canvas letter_Canvas;

	[SerializeField]
	private Text letter_letterCount_text;
	[SerializeField]
	private Button letter_ClaimAllButton;
	[SerializeField]
	private Text letter_ClaimAllButton_Text;
	[SerializeField]
	private Text letter_NoLetter_Text;

	[Space(10)]
	[SerializeField]
	private Canvas news_Canvas;
	[SerializeField]
	private Toggle ui_News_Toggle;

	[Space(-5f)]
	[Header("UI Setting")]
	[SerializeField]
	private Sprite buttonActiveSprite;
	[SerializeField]
	private Sprite buttonDeactiveSprite;
	[SerializeField]
	private Color deactiveButtonTextColor;
	[Space(5)]
	[SerializeField]
	public Sprite chipSprite;
	[SerializeField]
	public Sprite diamonSprite;
	[Space(5)]
	[SerializeField]
	private Sprite HeaderSprite_letter;
	[SerializeField]
	private Sprite HeaderSprite_news;
	[Space(-5f)]
	[Header("Others Script")]
	[SerializeField]
	public UIInbox_LetterScroller letterScroller;

	private GameManager 	gameManager;
	private LobbyManager 	lobbyManager;

	[SerializeField]
	private List<LetterData> 		letters 	= new List<LetterData>();
	[SerializeField]
	private List<Data_News> 	  	news 		= new List<Data_News>();

	private Inbox_PageType 	currentType;

	[Space(-10f)]
	[Header("News Page Setting")]
	[SerializeField]
	private float news_TimePerAutoMove = 4;

	/// <summary>
	/// Both values are written by SetPageIndicator and read by News_GetNextPageIndex, so the
	/// indicator state is also the wrap-around bound for auto-advance.
	/// </summary>
	private int news_CurrentPage = 0;
	private int news_CurrentMaxPage = -1;

	/// <summary>
	/// Counts seconds since the last auto move; a drag or a news tab switch sets it back to zero.
	/// </summary>
	private float timeCounter = 0f;

	/// <summary>
	/// UIInboxItem.OnClick sets this to block further letter clicks, and
	/// Callback_OnRecieveClaimInbox clears it when a single claim returns.
	/// </summary>
	public static bool isRequestingClaimInbox = false;

	//temp string builder
	StringBuilder temp_StringBuilder = new StringBuilder();

	/// <summary>
	/// Holds the claimed letter between OnRecieveClaimInbox and Callback_OnRecieveClaimInbox, which
	/// reads it back from here rather than from a parameter.
	/// </summary>
	private InboxBO Callback_OnRecieveClaimInbox_InboxData;
	#endregion

	public static void OpenFromNews()
	{
		instance.OpenFromNews_Internal();
	}

	/// <summary>
	/// Calls base.Internal_OpenPage directly, because this class's override would reload and then
	/// force the letter tab.
	/// </summary>
	private void OpenFromNews_Internal()
	{
		LoadInboxData();
		SetType(Inbox_PageType.News);
		base.Internal_OpenPage();
	}

	#region Unity Method
	void Start()
	{
		gameManager = GameManager.GetInstance();
		lobbyManager = LobbyManager.GetInstance();

		// The page count cached here limits News_GetNextPageIndex until SetPageIndicator replaces
		// it.
		news_CurrentMaxPage = scrollRectSnap.screens;
	}

	void Update()
	{
		//Run auto news change page
		if(currentType == Inbox_PageType.News)
		{
			// Auto-advance waits while the user drags, and the drag resets the timer, so a full
			// interval must pass after release.
			if(!scrollRectSnap.isDrag)
			{
				timeCounter = timeCounter + Time.deltaTime;

				if(timeCounter >= news_TimePerAutoMove)
				{
					timeCounter = 0;
					// With 3 pages the sequence runs 0, 1, 2, 0, and MoveHorizontalTo snaps the
					// scroll view to that page.
					news_CurrentPage = News_GetNextPageIndex(news_CurrentPage);
					scrollRectSnap.MoveHorizontalTo(news_CurrentPage);
				}
			}
			else
				timeCounter = 0f; //Reset time_per_atuo_Move when user interaction 
		}
	}
	#endregion


	/// <summary>
	/// Raises the mailLetter click event.
	/// When player click Image of inbox item
	/// </summary>
	/// <param name="_letterID">Index.</param>
	public void Inbox_Letter_Click(int _letterID)
	{
		lobbyManager.ClaimInbox(_letterID);
	}

	public IEnumerator LoadNews(List<NewsBO> newsLists)
	{
		// Old pages are destroyed before new ones are built, so a reload replaces the pages
		// instead of adding to them.
		for(int i = newsPageContent.childCount - 1; i >= 0 ; i--)
			Destroy(newsPageContent.GetChild(i).gameObject);
		
		news.Clear();

		//Create News Page


		for(int i = 0 ; i < newsLists.Count ; i++)
		{
			news.Add(new Data_News());
			// Waiting on LoadData ensures news[i] is filled before SetData reads its sprite, and
			// keeps the pages in list order.
			yield return StartCoroutine(news[i].LoadData(newsLists[i]));

			GameObject refGameObject = (GameObject)Instantiate(news_Prefab ,newsPageContent, false);
			refGameObject.GetComponent<UINewsItem>().SetData(news[i]);
		}

		// The snap view is rebuilt and reset to page 0 only after every page exists, so its page
		// count matches newsLists.Count.
		scrollRectSnap.Setup();
		scrollRectSnap.SetScreens(newsLists.Count);
		scrollRectSnap.MoveHorizontalTo(0);
		SetPageIndicator(0, newsLists.Count);

		yield return null;
	}

	private void News_Initialize()
	{
		// Any non-empty saved string counts as on, and SetToggle writes this key.
		if(!PlayerPrefs.HasKey("GAMENEWSDATE") || PlayerPrefs.GetString("GAMENEWSDATE") == string.Empty)
		{
			ui_News_Toggle.isOn = false;
		}
		else
		{
			ui_News_Toggle.isOn = true;
		}
	}

	public void SetPageIndicator(int _currentIndex, int _maxPage)
	{
		// OnValueChange can call this on every scroll frame, so the text is rebuilt only when the
		// page or the count changes.
		if(news_CurrentPage == _currentIndex && news_CurrentMaxPage == _maxPage)
			return;

		news_CurrentPage = _currentIndex;
		news_CurrentMaxPage = _maxPage;

		temp_StringBuilder.Length = 0;

		// For index 1 of 3 the result is a plain dot, a white dot and then a plain dot.
		for(int i = 0 ; i < _maxPage ; i++)
		{
			if(i != _currentIndex)
			{
				temp_StringBuilder.Append(".");
			}
			else
			{
				temp_StringBuilder.Append("<color=\"white\">.</color>");
			}
		}

		news_PageIndicatorText.text = temp_StringBuilder.ToString();
	}

	public int News_GetNextPageIndex(int _currentPage)
	{
		//If it is not last cell
		if(_currentPage < news_CurrentMaxPage - 1)
		{
			_currentPage = _currentPage + 1;
		}
		//If it is last cell
		else
		{
			_currentPage = 0;
		}

		return _currentPage;
	}

	public void Internal_News_OpenShop(int _itemID)
	{
		ClosePage();
		lobbyManager.uiShop.OpenToItem(_itemID);
	}

	public void Internal_News_OpenInApp(int _itemID)
	{
		ClosePage();
		lobbyManager.uiShop.OpenToInApp(_itemID);
	}

	public void Internal_News_OpenPack(int _itemID)
	{
		ClosePage();
		lobbyManager.ui_ItemPack.GoToItem(_itemID);
	}

	#region UI
	public override IEnumerator Initialize()
	{
		//Load news data from server
		yield return StartCoroutine(LoadNewsFromServer());
	}

	/// <summary>
	/// Letter data is loaded before the base opens the page, so the scroller already holds the
	/// current list when it becomes visible.
	/// </summary>
	protected override void Internal_OpenPage ()
	{
		LoadInboxData();
		News_Initialize();
		SetType(Inbox_PageType.Inbox);
		base.Internal_OpenPage ();

		// Position 0 is the spot the letter scroller treats as the start of the list when it hides
		// its up arrow.
		letterScroller.verticalNormalizedPosition = 0f;
	}

	public void RefreshPage()
	{
		// The reload passes the refilled list to the scroller, which redraws its cells; the
		// explicit RefreshCells then redraws them again.
		LoadInboxData();	
		letterScroller.RefreshCells();
	}

	public void SetType(Inbox_PageType _type)
	{
		// The old tab is disabled first because both tab setters write uiHeader.sprite, and
		// enabling last leaves the header of the new tab showing.
		SetActiveSubPage(currentType, false);
		currentType = _type ;
		SetActiveSubPage(_type, true);
	}

	private void SetActiveSubPage(Inbox_PageType _type, bool _status)
	{
		switch(_type)
		{
		case Inbox_PageType.Inbox:
			Inbox_SetActive(_status);
			break;
		case Inbox_PageType.News:
			News_SetActive(_status);
			break;
		}
	}

	private void Inbox_SetActive(bool _status)
	{
		if(_status)
		{
			uiHeader.sprite = HeaderSprite_letter;

			letterButton.sprite = buttonActiveSprite;

			letterButtton_Text.color = Color.white;
			// Moving the active button to last sibling draws it above the other tab button.
			letterButton.transform.SetAsLastSibling();
		}
		else
		{
			letterButton.sprite = buttonDeactiveSprite;
			letterButtton_Text.color = deactiveButtonTextColor;
			letterButton.transform.SetAsFirstSibling();
		}

		letter_Canvas.enabled = _status;
	}

	private void News_SetActive(bool _status)
	{
		if(_status)
		{
			uiHeader.sprite = HeaderSprite_news;

			newsButton.sprite = buttonActiveSprite;

			newsButton_Text.color = Color.white;
			newsButton.transform.SetAsLastSibling();
		}
		else
		{
			newsButton.sprite = buttonDeactiveSprite;
			newsButton_Text.color = deactiveButtonTextColor;
			newsButton.transform.SetAsFirstSibling();
		}

		news_Canvas.enabled = _status;

		//Reset time counter when enable page
		timeCounter = 0;
	}
	#endregion


	#region Event Method
	public void OpenPageButton_Click()
	{
		OpenPage();
	}

	public void ClosePageButton_Click()
	{
		ClosePage();
	}

	public void LetterButton_Click()
	{
		SetType(Inbox_PageType.Inbox);
	}

	public void LetterButton_ClaimAll_Click()
	{
		// The claim-all request is sent only after the player confirms in the popup.
		UI_PopupConfirm.OpenTextConfirm(TextManager.GetText("claimallconfirm"),new IntResultCallBackMethod(CallBack_ConfirmClaimAll));
	}

	public void NewsButton_Click()
	{
		SetType(Inbox_PageType.News);
	}

	public void NewsScrollRect_OnValueChange()
	{
		int _currentPage;

		// The scroll snap writes the page it currently shows into _currentPage.
		scrollRectSnap.GetCurrentHorizonPage(out _currentPage);

		SetPageIndicator(_currentPage, scrollRectSnap.screens);
	}
	#endregion

	private int CallBack_ConfirmClaimAll()
	{
		ClaimAllInbox();
		return 1;
	}

	void LoadInboxData()
	{
		List<InboxBO> tempLetterList = new List<InboxBO>();

		// Start may not have run yet when the page is first opened, so the manager is fetched here
		// on demand.
		if(gameManager == null)
			gameManager = GameManager.GetInstance();

		tempLetterList = gameManager.Inboxs;

		letters.Clear();
		// Each InboxBO is wrapped in a new LetterData, so the list is rebuilt on every load and
		// not updated in place.
		for ( int cnt = 0 ; cnt < tempLetterList.Count ; cnt++)
		{
			letters.Add(new LetterData(tempLetterList[cnt]));
		}

		// An empty inbox hides the claim-all button and shows the no-letter text instead.
		if(letters.Count == 0)
		{
			letter_ClaimAllButton.image.enabled = false;
			letter_ClaimAllButton_Text.enabled = false;
			letter_NoLetter_Text.enabled = true;
		}
		else
		{
			letter_ClaimAllButton.image.enabled = true;
			letter_ClaimAllButton_Text.enabled = true;
			letter_NoLetter_Text.enabled = false;
		}

		letter_letterCount_text.text = TextManager.GetText("inbox") + " : " + letters.Count.ToString();

		//Send letter list to scroller
		letterScroller.SetLetterList(letters);
	}

	public void ClaimAllInbox()
	{
		lobbyManager.ClaimAllInbox();
	}

	public IEnumerator LoadNewsFromServer()
	{
		yield return StartCoroutine(LoadNews(lobbyManager.GM.News));
	}

	public void OnRecieveClaimInbox(InboxBO _inboxData)
	{
		Callback_OnRecieveClaimInbox_InboxData = _inboxData;
		Callback_OnRecieveClaimInbox_CloseLoadingPage(_inboxData);
	}

	private void Callback_OnRecieveClaimInbox_CloseLoadingPage(InboxBO _inboxData)
	{
		Callback_OnRecieveClaimInbox_InboxData = _inboxData;
		Callback_OnRecieveClaimInbox();
	}

	private void Callback_OnRecieveClaimInbox()
	{
		InboxBO _inboxData = Callback_OnRecieveClaimInbox_InboxData;

		//Popup reward result
		if (_inboxData.giftBO != null)
		{
			for (int i = 0; i < letters.Count; i++)
			{
				if (letters[i].id == _inboxData.id)
				{
					UI_PopupResultPage.OpenItemResult(letters[i].rewardName , letters[i].rewardSprite , letters[i].rewardQty);
					break;
				}
			}
		}

		// The flag is cleared even when there is no gift, so letter clicks unblock on every
		// single-claim reply.
		isRequestingClaimInbox = false;
	}

	public void OnRecieveClaimAll(int _chip, int _gold, List<ItemBO> _itemList)
	{
		//Show popup result
		List<PopupItemList_ItemData> itemDatas = new List<PopupItemList_ItemData>();

		// Zero amounts are skipped; for example 0 chips and 50 diamonds give a single entry.
		if(_chip > 0)
			itemDatas.Add(new PopupItemList_ItemData(chipSprite, "Chips", _chip));
		if(_gold > 0)
			itemDatas.Add(new PopupItemList_ItemData(diamonSprite, "Diamons", _gold));
		
		for(int i = 0 ; i < _itemList.Count ; i++)
		{
			// Items are named and iconed by matching item_id against the shop list, and an item
			// missing from the shop is left out of the popup.
			for(int j = 0 ; j < gameManager.Shop.Count ; j++)
			{
				if(gameManager.Shop[j].item_id == _itemList[i].item_id)
				{
					itemDatas.Add(new PopupItemList_ItemData(AssetGameManager.Instance.GetAssetSpriteItemIcon(gameManager.Shop[j].asset_name), 
						gameManager.Shop[j].name, _itemList[i].amount));
					break;
				}
			}
		}

		// The popup opens only when at least one reward remains after filtering.
		if(itemDatas.Count > 0)
		{
			UI_PopupItemList.OpenPage(itemDatas);
		}
	}

	#region News
	public void SetToggle(bool status)
	{
		if (status)
		{
			// Storing today's date turns the toggle on at the next open, and the empty string
			// turns it off.
			PlayerPrefs.SetString("GAMENEWSDATE", System.DateTime.Now.ToShortDateString());
		}
		else
		{
			PlayerPrefs.SetString("GAMENEWSDATE", string.Empty);
		}
	}
	#endregion
}
