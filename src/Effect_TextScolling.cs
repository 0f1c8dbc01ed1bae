/*
 * Scrolls a stack of text panels: each new message slides in from one step above (or to the right
 * of) startPosition while the panel currently shown slides one step out the other way. Initialize
 * builds a fixed pool of TextMovePooling panels, and ScrollingMessage only queues text. Update
 * takes one message whenever no scroll is in progress. The first message is placed without
 * animation by Show. Later ones go through Scrolling, which calls Show to assign paths and then
 * drains queueMove, starting each panel's move. A panel leaving the view reports back through
 * OnFinished, which clears isMoving so the next message can be taken and raises onFinished once
 * the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Effect_TextScolling
/// </summary>
public class Effect_TextScolling : MonoBehaviour {

	//TEXT MOVE
	public GameObject textMovePrefab;
	//Pooling
	public int limitPools = 6;
	//-------------------------------
	[Header("Properties")]
	//-------------------------------
	public float delay;
	/// <summary>
	/// When true, panels move at moveSpeed or lastMoveSpeed; otherwise each move takes time
	/// seconds.
	/// </summary>
	public bool isUseSpeed = true;
	public bool horizontal;
	///////------------------------
	//Speed------------------------
	[Header("Eastype moving")]
	public iTween.EaseType tweenMoveingStyle = iTween.EaseType.linear;
	/// <summary>
	/// Used while more messages are waiting; lastMoveSpeed and tweenLastMovingStyle apply to the
	/// move of the final queued message.
	/// </summary>
	public float moveSpeed = 100;
	//-----------------------------
	//Plus Eastype moving
	//-----------------------------
	[Header("Eastype last moving")]
	public iTween.EaseType tweenLastMovingStyle = iTween.EaseType.easeOutBack;
	public float lastMoveSpeed = 50;
	//--------------------------------
	///////------------------------
	public float time = 1;
	/// <summary>
	/// Step between the shown slot and the slots above and below it; widthDistance is the same for
	/// horizontal mode.
	/// </summary>
	public float heightDistance;
	public float widthDistance;
	/// <summary>
	/// Vertical takes precedence over horizontal, and with both false the vertical offsets are
	/// still used.
	/// </summary>
	public bool vertical = true;
	//-------------------------------
	//Vector Position
	public Vector3 startPosition = new Vector3(0, 0, 0);
	//-------------------------------
	//List Move
	List<TextMovePooling> textMoveList = new List<TextMovePooling>();
	//-------------------------------
	//Event Listener
	public UnityEvent onMoving;
	public UnityEvent onFinished;
	//-------------------------------
	//Message
	string default_str = string.Empty;
	/// <summary>
	/// Text for the incoming panel; default_str is what the first placement shows.
	/// </summary>
	string lastest_str = string.Empty;
	//-------------------------------
	//Initialize and move status
	bool isInitialize = false;
	/// <summary>
	/// True until Show has placed the first panel; Default and Clear set it again.
	/// </summary>
	bool isFisrt = true;
	/// <summary>
	/// True from Show assigning a scroll until the outgoing panel finishes; gates Update.
	/// </summary>
	bool isMoving;
	//-------------------------------
	//Current number
	int current_number = 1;
	//-------------------------------
	//Queue Message List
	Queue<string> queueMessage = new Queue<string>();
	//Queue Move List
	Queue<TextMovePooling> queueMove = new Queue<TextMovePooling>();

	/// <summary>
	/// Start
	/// </summary>
	private void Start() {
		Initialize();
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		if (queueMessage.Count > 0 && !isMoving) {
			string message = string.Empty;
			// For the first message both strings are the message, so Show puts it on a panel at
			// startPosition.
			if (isFisrt) {
				message = queueMessage.Dequeue();
				SetDefualtMessage(message);
				SetNextMessage(message);
				Show();
			} else {
				message = queueMessage.Dequeue();
				SetDefualtMessage(default_str);
				SetNextMessage(message);
				Scrolling();
			}
		}
	}

	/// <summary>
	/// Initialize
	/// </summary>
	public void Initialize() {
		if (!isInitialize) {
			// AddComponent runs the panel's Awake on the active object, which deactivates it, so
			// every pooled panel starts hidden.
			for (int i = 0; i < limitPools; i++) {
				GameObject prefab = GameObject.Instantiate(textMovePrefab);
				prefab.name = "textMovePool";
				prefab.transform.SetParent(transform);
				prefab.transform.localScale = Vector3.one;
				prefab.SetActive(true);
				TextMovePooling textMove = prefab.AddComponent<TextMovePooling>();
				// Every panel reports completion to OnFinished; TextMovePooling only invokes it
				// for an outgoing panel.
				textMove.SetCallbackFinished(OnFinished);
				textMoveList.Add(textMove);
			}

			isInitialize = true;
		}
	}

	/// <summary>
	/// Default
	/// </summary>
	public void Default() {
		// Same reset as Clear, but the first panel shows the kept default_str instead of an empty
		// string.
		Initialize();
		isFisrt = true;
		queueMessage.Clear();
		queueMove.Clear();
		for (int i = 0; i < textMoveList.Count; i++) {
			textMoveList[i].Clear();
		}
		SetDefualtMessage(default_str);
		isMoving = false;
		Show();
	}

	/// <summary>
	/// ScrollingMessage
	/// </summary>
	public void ScrollingMessage(string message) {
		queueMessage.Enqueue(message);
	}

	/// <summary>
	/// Clear All Message Panel
	/// </summary>
	public void Clear() {
		Initialize();
		isFisrt = true;
		queueMessage.Clear();
		queueMove.Clear();
		for (int i = 0; i < textMoveList.Count; i++) {
			textMoveList[i].Clear();
		}
		SetDefualtMessage(string.Empty);
		isMoving = false;
		Show();
	}

	/// <summary>
	/// Invoke onMoving
	/// </summary>
	public IEnumerator OnMoving() {
		// Raises onMoving once per scroll, after the same delay the panels wait before moving.
		yield return new WaitForSeconds(delay);
		if (onMoving != null) {
			onMoving.Invoke();
		}
	}

	/// <summary>
	/// Set Defualt Message
	/// </summary>
	/// <param name="message"></param>
	public void SetDefualtMessage(string message) {
		this.default_str = message;
	}

	/// <summary>
	/// Set Next Message
	/// </summary>
	/// <param name="message"></param>
	private void SetNextMessage(string message) {
		this.lastest_str = message;
	}

	/// <summary>
	/// Scrolling (Move)
	/// </summary>
	private void Scrolling() {
		Show();
		if (queueMove.Count > 0) {
			StartCoroutine(OnMoving());
		}
		// The increment leaves i at 0, so the loop runs until queueMove is empty.
		for (int i = 0; i < queueMove.Count; i--, i++) {
			var textMove = queueMove.Dequeue();
			// With "2" and "3" queued, the scroll showing "2" still sees one waiting message and
			// uses moveSpeed, while the one showing "3" uses lastMoveSpeed.
			if (queueMessage.Count >= 1) {
				if (isUseSpeed) {
					textMove.SetSpeed(isUseSpeed, moveSpeed);
				} else {
					textMove.SetTime(time);
				}
				textMove.SetEaseType(tweenMoveingStyle);
			} else {
				if (isUseSpeed) {
					textMove.SetSpeed(isUseSpeed, lastMoveSpeed);
				} else {
					textMove.SetTime(time);
				}
				textMove.SetEaseType(tweenLastMovingStyle);
			}
			// The incoming panel is hidden until its delayed OnMove reactivates it at its start
			// point.
			if (!textMove.IsPrevious) {
				textMove.Hide();
			}
			textMove.SetDelay(delay);
			textMove.Move();
		}
	}

	/// <summary>
	/// Show
	/// </summary>
	private void Show() {
		int i = 0;
		// Does nothing while a scroll is running, so a panel's path is never reassigned mid-move.
		if (!isMoving) {
			//Make Old Panel to Next Panel
			for (i = 0; i < textMoveList.Count; i++) {
				Vector3 form = new Vector3(startPosition.x, startPosition.y, startPosition.z);
				Vector3 to;
				if (vertical) {
					to = new Vector3(startPosition.x, startPosition.y - heightDistance, startPosition.z);
				} else if (horizontal) {
					to = new Vector3(startPosition.x - widthDistance, startPosition.y, startPosition.z);
				} else {
					to = new Vector3(startPosition.x, startPosition.y - heightDistance, startPosition.z);
				}
				// On first placement only the first pool panel is used: it shows default_str at
				// startPosition, is marked outgoing and queued, and the method returns with
				// isMoving still false so the next message can scroll at once.
				if (isFisrt) {
					if (!queueMove.Contains(textMoveList[i])) {
						textMoveList[i].SetPrevious();
						textMoveList[i].SetFormPosition(form);
						textMoveList[i].SetToPosition(to);
						textMoveList[i].Show(default_str);
						queueMove.Enqueue(textMoveList[i]);
					}
					isFisrt = false;
					isMoving = false;
					return;
				}
				// Every panel still on screen and at rest becomes outgoing, e.g. with
				// startPosition (0,0,0) and heightDistance 50 it moves from y 0 to y -50.
				if (textMoveList[i].IsShowing && !textMoveList[i].IsMoving) {
					textMoveList[i].SetPrevious();
					textMoveList[i].SetFormPosition(form);
					textMoveList[i].SetToPosition(to);
					if (!queueMove.Contains(textMoveList[i])) {
						queueMove.Enqueue(textMoveList[i]);
					}
				}
			}

			//Fake Move Spawn new Panel
			for (i = 0; i < textMoveList.Count; i++) {
				// The first idle hidden panel takes the new text and moves from one step above to
				// startPosition, y 50 to 0 in the example; if none is free, nothing comes in.
				if (!textMoveList[i].IsMoving && !textMoveList[i].IsShowing) {
					Vector3 form;
					Vector3 to;
					if (vertical) {
						form = new Vector3(startPosition.x, startPosition.y + heightDistance, startPosition.z);
						to = new Vector3(startPosition.x, startPosition.y, startPosition.z);
					} else if (horizontal) {
						form = new Vector3(startPosition.x + widthDistance, startPosition.y, startPosition.z);
						to = new Vector3(startPosition.x, startPosition.y, startPosition.z);
					} else {
						form = new Vector3(startPosition.x, startPosition.y + heightDistance, startPosition.z);
						to = new Vector3(startPosition.x, startPosition.y, startPosition.z);
					}
					textMoveList[i].SetFormPosition(form);
					textMoveList[i].SetToPosition(to);
					textMoveList[i].Show(lastest_str);
					if (!queueMove.Contains(textMoveList[i])) {
						queueMove.Enqueue(textMoveList[i]);
					}
					break;
				}
			}
			isMoving = true;
		}
	}

	/// <summary>
	/// On Finished
	/// </summary>
	public void OnFinished() {
		// Runs per outgoing panel; checking queueMessage makes onFinished fire only after the last
		// queued message has scrolled.
		isMoving = false;
		if (queueMessage.Count <= 0) {
			onFinished.Invoke();
		}		
	}

	/// <summary>
	/// OnEventClick (for Show Sample)
	/// </summary>
	public void OnClickShowSample() {
		SetDefualtMessage("0");
		Default();
	}

	/// <summary>
	/// OnClickTestScrolling
	/// </summary>
	public void OnClickTestScrolling() {
		// Queues two numbered messages, e.g. "2" and "3" when current_number starts at 1.
		for (int i = 0; i < 2; i++) {
			current_number += 1;
			queueMessage.Enqueue("" + current_number);
		}	
	}
}
