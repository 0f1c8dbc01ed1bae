/*
 * Drives the local player's seat view: seated state, turn countdown and result display. SitChair
 * stores the player and chair number. OpenCountdownTurn starts a timer that Update drains into
 * countdown_img. ShowResult stores a ScoreCard, and ShowScore then shows either plain text or a
 * special label animation with highlighted text, depending on result type. It also calls
 * ShowDouble for the multiplier badge. Text updates are deferred with Invoke by method name, so
 * those names must stay in step with the strings. StandUp and HideResult both go through Clear,
 * which hides every result widget.
 */
using Doozy.Engine.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VJMyChairManager : ChairManagerBase
{
	#region Show Result		
	[Header("Detail Text")]
	public GameObject detail_frame_obj;

	public Text detail_txt;

	[SerializeField]
	protected Color resultNormalColor = Color.green;

	[SerializeField]
	protected Color resultSpecialColor = Color.red;

	[Header("Countdown")]
	public GameObject countdown_obj;

	public Image countdown_img;

	[Header("Double")]
	public GameObject double_obj;

	public Image double_img;

	public Sprite[] doubles_big_sp;

	public GameObject doublePositionMask1;

	public GameObject doublePositionMask2;
	#endregion

	[Header("Special Content")]
	public GameObject special_content;

	/// <summary>
	/// Label animation obtained from the base class and reparented under special_content; it is
	/// kept and reused when a later player has no label equipped.
	/// </summary>
	private AnimatorEvent special_animevnt;

	private bool amSitting;

	private bool isShowTurn;

	protected bool isShowResult;

	private bool isShowSpecical;

	private bool isShowDouble;

	private PlayerData playerData;

	protected ScoreCard scoreCard;

	private bool start_countdown;

	private float current_time;

	private float max_time;

	/// <summary>
	/// One argument table reused for every iTween call; it is cleared before each use.
	/// </summary>
	private Hashtable m_htTween = new Hashtable();

	#region Properties

	public bool AmSitting
	{
		get
		{
			return this.amSitting;
		}
	}

	public bool IsShowTurn
	{
		get
		{
			return this.isShowTurn;
		}
	}

	public bool IsShowResult
	{
		get
		{
			return this.isShowResult;
		}
	}

	public PlayerData GetPlayerdata()
	{
		return this.playerData;
	}

	#endregion

	protected override void Awake()
	{
		base.Awake();
		// Every turn and result widget starts hidden.
		FENRARIXHelper.SetActive(this.countdown_obj, false);
		FENRARIXHelper.SetActive(this.double_obj, false);
		FENRARIXHelper.SetActive(this.special_content, false);
		FENRARIXHelper.SetActive(this.detail_frame_obj, false);
		FENRARIXHelper.SetActive(this.detail_txt, false);
	}

	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{
		if (this.start_countdown)
		{
			this.current_time -= Time.deltaTime * 1f;
			// The ×100 and ×0.01 cancel, leaving remaining / total; e.g. a 10 s turn after 2.5 s
			// gives 7.5 × 100 / 10 × 0.01 = 0.75.
			this.countdown_img.fillAmount = this.current_time * 100f / this.max_time * 0.01f;
			// On reaching zero only the timer stops and the widget hides; isShowTurn stays true
			// until HideTurn.
			if (this.current_time <= 0f)
			{
				this.start_countdown = false;
				this.countdown_obj.SetActive(false);
			}
		}
	}

	public void SitChair(PlayerData playerData)
	{
		// chairNumber must be from 1 to maximumChair; otherwise nothing changes and the player
		// stays unseated.
		if (playerData.chairNumber > 0 && playerData.chairNumber <= base.maximumChair)
		{
			this.SetPlayerData(playerData);
			base.myChairNumber = playerData.chairNumber;
			this.amSitting = true;
		}
	}

	public void StandUp()
	{
		Color cyan = Color.cyan;
		base.myChairNumber = 0;
		this.amSitting = false;
		this.Clear();
	}

	public void OpenCountdownTurn(int time)
	{
		this.current_time = (float)time;
		this.max_time = (float)time;
		this.countdown_img.fillAmount = 1f;
		this.countdown_obj.SetActive(true);
		this.isShowTurn = true;
		this.start_countdown = true;
	}

	/// <summary>
	/// Acts only while a turn is shown, so calling it twice is harmless.
	/// </summary>
	public void HideTurn()
	{
		if (this.isShowTurn)
		{
			this.isShowTurn = false;
			this.start_countdown = false;
			this.countdown_obj.SetActive(false);
		}
	}

	/// <summary>
	/// ContinueCountdown and PauseCountdown keep current_time, so a paused turn resumes where it
	/// stopped.
	/// </summary>
	public void ContinueCountdown()
	{
		this.start_countdown = true;
	}

	public void PauseCountdown()
	{
		this.start_countdown = false;
	}

	/// <summary>
	/// An equipped label fetches a new unit for that asset on every call; without one, a "label_1"
	/// unit is fetched only if none is held yet. The unit starts hidden until ShowScore triggers
	/// it.
	/// </summary>
	public void SetPlayerData(PlayerData playerData)
	{
		this.playerData = playerData;
		if (playerData.special_label_equip != null)
		{
			this.special_animevnt = base.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
			this.special_animevnt.gameObject.transform.SetParent(this.special_content.transform);
			this.special_animevnt.transform.localPosition = Vector3.one;
			this.special_animevnt.transform.localScale = Vector3.one;
			this.special_animevnt.gameObject.SetActive(false);
		}
		else if (this.special_animevnt == null)
		{
			this.special_animevnt = base.GetSpecialLabelUnit("label_1");
			this.special_animevnt.gameObject.transform.SetParent(this.special_content.transform);
			this.special_animevnt.transform.localPosition = Vector3.one;
			this.special_animevnt.transform.localScale = Vector3.one;
			this.special_animevnt.gameObject.SetActive(false);
		}
	}

	public void SetScoreCard(ScoreCard scoreCard)
	{
		this.scoreCard = scoreCard;
	}
	
	public void SetSpecialTextColor()
	{
		this.detail_txt.color = this.resultSpecialColor;
	}
	
	public void SetNormalTextColor()
	{
		this.detail_txt.color = this.resultNormalColor;
	}

	/// <summary>
	/// Also empties the countdown ring so the result text stands alone.
	/// </summary>
	public void ShowScoreDetail()
	{
		if (this.scoreCard != null)
		{
			FENRARIXHelper.SetActive(this.detail_frame_obj, true);
			FENRARIXHelper.SetActive(this.detail_txt, true);
			this.countdown_img.fillAmount = 0f;
			this.detail_txt.text = string.Empty + this.scoreCard.name;
		}
	}

	/// <summary>
	/// A negative bet is stored as 0, e.g. -50 becomes 0.
	/// </summary>
	public void UpdateBetChip(int betChip)
	{
		if (this.playerData != null)
		{
			this.playerData.cost = betChip;
			if (this.playerData.cost < 0)
			{
				this.playerData.cost = 0;
			}
		}
	}

	public void ShowResult(ScoreCard scoreCard, float delay)
	{
		// A null result is ignored and any result already shown stays.
		if (scoreCard == null)
		{
			return;
		}
		this.SetScoreCard(scoreCard);
		this.ShowScore(delay);
	}

	public void ShowScore(float delay)
	{
		if (this.scoreCard != null)
		{
			// NORMAL hides the special content; the five special types show it and play their
			// trigger on the label. The branches differ only in the null test: the Unity bool
			// conversion also treats a destroyed object as missing.
			switch (this.scoreCard.type)
			{
				case CardResultType.NORMAL:
					FENRARIXHelper.SetActive(this.special_content, false);
					base.Invoke("SetNormalTextColor", delay);
					base.Invoke("ShowScoreDetail", delay);
					break;
				case CardResultType.STRAIGHT:
					FENRARIXHelper.SetActive(this.special_content, true);
					if (this.playerData != null && this.playerData.isMe)
					{
						if (this.special_animevnt != null)
						{
							this.special_animevnt.Default();
							this.special_animevnt.PlayWithTrigger("Straight");
						}
					}
					else if (this.special_animevnt)
					{
						this.special_animevnt.Default();
						this.special_animevnt.PlayWithTrigger("Straight");
					}
					base.Invoke("SetSpecialTextColor", delay);
					base.Invoke("ShowBuyinDetail", delay);
					break;
				case CardResultType.ROYAL:
					FENRARIXHelper.SetActive(this.special_content, true);
					if (this.playerData != null && this.playerData.isMe)
					{
						if (this.special_animevnt != null)
						{
							this.special_animevnt.Default();
							this.special_animevnt.PlayWithTrigger("Royal");
						}
					}
					else if (this.special_animevnt)
					{
						this.special_animevnt.Default();
						this.special_animevnt.PlayWithTrigger("Royal");
					}
					base.Invoke("SetSpecialTextColor", delay);
					base.Invoke("ShowBuyinDetail", delay);
					break;
				case CardResultType.KIND:
					FENRARIXHelper.SetActive(this.special_content, true);
					if (this.playerData != null && this.playerData.isMe)
					{
						if (this.special_animevnt != null)
						{
							this.special_animevnt.Default();
							this.special_animevnt.PlayWithTrigger("Kind");
						}
					}
					else if (this.special_animevnt)
					{
						this.special_animevnt.Default();
						this.special_animevnt.PlayWithTrigger("Kind");
					}
					base.Invoke("SetSpecialTextColor", delay);
					base.Invoke("ShowBuyinDetail", delay);
					break;
				case CardResultType.POKEIGHT:
					FENRARIXHelper.SetActive(this.special_content, true);
					if (this.playerData != null && this.playerData.isMe)
					{
						if (this.special_animevnt != null)
						{
							this.special_animevnt.Default();
							this.special_animevnt.PlayWithTrigger("Pok8");
						}
					}
					else if (this.special_animevnt)
					{
						this.special_animevnt.Default();
						this.special_animevnt.PlayWithTrigger("Pok8");
					}
					base.Invoke("SetSpecialTextColor", delay);
					base.Invoke("ShowBuyinDetail", delay);
					break;
				case CardResultType.POKNINE:
					FENRARIXHelper.SetActive(this.special_content, true);
					if (this.playerData != null && this.playerData.isMe)
					{
						if (this.special_animevnt != null)
						{
							this.special_animevnt.Default();
							this.special_animevnt.PlayWithTrigger("Pok9");
						}
					}
					else if (this.special_animevnt)
					{
						this.special_animevnt.Default();
						this.special_animevnt.PlayWithTrigger("Pok9");
					}
					base.Invoke("SetSpecialTextColor", delay);
					base.Invoke("ShowBuyinDetail", delay);
					break;
			}
			// Runs for every result type, so the multiplier badge is updated even for NORMAL.
			this.ShowDouble(delay);
			this.isShowResult = true;
		}
	}

	/// <summary>
	/// Reads scoreCard without a null check, so it relies on ShowScore having set one. doubleReward
	/// 2, 3 and 5 pick sprites 0, 1 and 2; other values above 1 keep the previous sprite. The badge
	/// scales in from zero over 0.3 s after delay.
	/// </summary>
	public void ShowDouble(float delay)
	{
		if (this.scoreCard.doubleReward > 1)
		{
			if (this.scoreCard.doubleReward == 2)
			{
				this.double_img.sprite = this.doubles_big_sp[0];
			}
			else if (this.scoreCard.doubleReward == 3)
			{
				this.double_img.sprite = this.doubles_big_sp[1];
			}
			else if (this.scoreCard.doubleReward == 5)
			{
				this.double_img.sprite = this.doubles_big_sp[2];
			}
			// Hands with fewer than three cards use the second mask position.
			if (this.scoreCard.size < 3)
			{
				this.double_obj.transform.localPosition = this.doublePositionMask2.transform.localPosition;
			}
			else
			{
				this.double_obj.transform.localPosition = this.doublePositionMask1.transform.localPosition;
			}
			this.double_obj.transform.localScale = Vector3.one;
			this.double_obj.SetActive(true);
			this.m_htTween.Clear();
			this.m_htTween.Add("x", 0);
			this.m_htTween.Add("y", 0);
			this.m_htTween.Add("delay", delay);
			this.m_htTween.Add("easeType", iTween.EaseType.easeOutBack);
			this.m_htTween.Add("time", 0.3);
			iTween.ScaleFrom(this.double_obj.gameObject, this.m_htTween);
			if (!this.isShowDouble)
			{
				this.isShowDouble = true;
			}
		}
		else
		{
			this.double_obj.SetActive(false);
		}
	}

	/// <summary>
	/// Hides only the label; the text and badge stay up until Clear.
	/// </summary>
	public void HideScore()
	{
		if (this.special_animevnt != null)
		{
			this.special_animevnt.Hide();
		}
		this.isShowSpecical = false;
	}
	public void HideResult()
	{
		this.Clear();
	}

	/// <summary>
	/// Resets the result flags and hides every result and countdown widget.
	/// </summary>
	private void Clear()
	{
		this.scoreCard = null;
		this.isShowResult = false;
		this.isShowDouble = false;
		this.isShowSpecical = false;
		FENRARIXHelper.SetActive(this.detail_frame_obj, false);
		FENRARIXHelper.SetActive(this.detail_txt, false);
		FENRARIXHelper.SetActive(this.countdown_obj, false);
		FENRARIXHelper.SetActive(this.double_obj, false);
		FENRARIXHelper.SetActive(this.special_content, false);
		if (this.special_animevnt != null)
		{
			this.special_animevnt.Hide();
		}
	}
}
