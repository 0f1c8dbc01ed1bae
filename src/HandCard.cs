/*
 * Tracks one chair's hand of card units, either CardUnit or VJRoomCardUnit, and sequences their
 * animations. SetCard subscribes the hand to each card's move and flip events. OpenCard sets
 * onOpen and stores the score and the callback. Once every card has stopped moving,
 * OnMoveSuccessCallback runs any pending replacement, fires _callbackMoveSuccess and flips the
 * cards. When every card reports flipped, OnFlipSuccessCallback passes the stored ScoreCard to the
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class HandCard {

	public int chairPointer;
	public List<CardUnit> cardUnitList = new List<CardUnit>();
	public List<VJRoomCardUnit> vjCardUnitList = new List<VJRoomCardUnit>();
	public Transform[] hold2card_trm;
	public Transform[] hold3card_trm;
	public Transform[] open2card_trm;
	public Transform[] open3card_trm;

	[HideInInspector]
	public int chairNumber;
	[HideInInspector]
	public bool onReplacement;
	[HideInInspector]
	public bool onOpen;
	[HideInInspector]
	public int qty;
	public ScoreCard scoreCard;

    private UnityAction<ScoreCard> callback;
    public UnityEvent _callbackMoveSuccess;
	
	public HandCard () {
		chairNumber = 0;
		qty = 0;
		onOpen = false;
		onReplacement = false;
		cardUnitList = new List<CardUnit>();
	}

	/// <summary>
	/// Handlers are removed before the lists are cleared so that cleared cards no longer call back
	/// into this hand; qty, scoreCard and callback are not reset here.
	/// </summary>
	public void ResetCard() {
		if(cardUnitList != null && cardUnitList.Count > 0) {
			foreach(CardUnit card in cardUnitList) {
				card.RemoveMoveSuccess(OnMoveSuccessCallback);
				card.RemoveFlipSuccess(OnFlipSuccessCallback);
			}
			cardUnitList.Clear();
		}

		if(vjCardUnitList != null && vjCardUnitList.Count > 0) {
			foreach(VJRoomCardUnit vjcard in vjCardUnitList) {
				vjcard.RemoveMoveSuccess(OnMoveSuccessCallback);
				vjcard.RemoveFlipSuccess(OnFlipSuccessCallback);
			}
			vjCardUnitList.Clear();
		}
		
		onOpen = false;
		onReplacement = false;
	}

	public void SetCard(CardUnit cardUnit) {
		cardUnit.AddMoveSuccess(OnMoveSuccessCallback);
        cardUnit.AddFlipSuccess(OnFlipSuccessCallback);
		cardUnitList.Add(cardUnit);
	}

    public void SetCard(VJRoomCardUnit vjCardUnit) {
        vjCardUnit.AddMoveSuccess(OnMoveSuccessCallback);
        vjCardUnit.AddFlipSuccess(OnFlipSuccessCallback);
        vjCardUnitList.Add(vjCardUnit);
    }

    /// <summary>
    /// Creates the UnityEvent on first use so that listeners can be added even when none was
    /// assigned.
    /// </summary>
    public void AddMoveSuccess(UnityAction action){
        if(_callbackMoveSuccess == null)
            _callbackMoveSuccess = new UnityEvent();
        
        _callbackMoveSuccess.AddListener(action);
    }

    public void RemoveMoveSuccess(UnityAction action){
        if(_callbackMoveSuccess != null)
            _callbackMoveSuccess.RemoveListener(action);    
    }

	public void OpenCard(ScoreCard scoreCard = null, UnityAction<ScoreCard> action = null) {
		onOpen = true;
		this.scoreCard = scoreCard;
		callback = action;

		if(cardUnitList.Count > 0) {
			for(int i = 0;i < cardUnitList.Count;i++) {
				cardUnitList[i].OpenCard();
			}
		}

		if(vjCardUnitList.Count > 0) {
			for(int i = 0;i < vjCardUnitList.Count;i++) {
				vjCardUnitList[i].OpenCard();
			}
		}
	}
	
	/// <summary>
	/// Runs after each card's move but acts only when no card is still moving, so with three cards
	/// only the call after the last move passes. Replacement runs before the open step, and onOpen
	/// is cleared before flipping so that later move completions do not flip again.
	/// </summary>
	public void OnMoveSuccessCallback() {
		if (isCanOpenCard()) {
			if (onReplacement) {

				if(cardUnitList.Count > 0) {
					for(int i = 0;i < cardUnitList.Count;i++) {
						cardUnitList[i].Replacement();
					}
				}

				if(vjCardUnitList.Count > 0) {
					for(int i = 0 ; i < vjCardUnitList.Count ; i++) {
						vjCardUnitList[i].Replacement();
					}
				}
				onReplacement = false;
			}
			
			if(onOpen) {
                // Listeners run before the cards start flipping.
                if(_callbackMoveSuccess != null)
				    _callbackMoveSuccess.Invoke();

				onOpen = false;
				if(cardUnitList.Count > 0) {
					for(int i = 0;i < cardUnitList.Count;i++) {
						cardUnitList[i].FlipCard();
					}
				}

				if(vjCardUnitList.Count > 0) {
					for(int i = 0;i < vjCardUnitList.Count;i++) {
						vjCardUnitList[i].FlipCard();
					}
				}
				
			}
		}
	}

	/// <summary>
	/// Fires only when every card reports flipped and OpenCard was given both a callback and a
	/// ScoreCard; without a ScoreCard nothing is reported.
	/// </summary>
	public void OnFlipSuccessCallback() {
		if (isCardFliped() && callback != null && scoreCard != null) {
			callback(scoreCard);
		}
	}

	/// <summary>
	/// The normal list takes priority: if it holds any cards, the VJ list is ignored. With both
	/// lists empty it returns false, so OnMoveSuccessCallback does nothing.
	/// </summary>
	public bool isCanOpenCard() {
		if(cardUnitList.Count > 0) {
			for(int i = 0;i < cardUnitList.Count;i++) {
				if(cardUnitList[i].IsMoving)	
					return false;
			}
			return true;
		}

		if(vjCardUnitList.Count > 0) {
			for(int i = 0;i < vjCardUnitList.Count;i++) {
				if(vjCardUnitList[i].IsMoving)
					return false;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Uses the same list priority as isCanOpenCard and returns false when the hand holds no cards.
	/// </summary>
	public bool isCardFliped() {
		if(cardUnitList.Count > 0) {
			for(int i = 0;i < cardUnitList.Count;i++) {
				if(!cardUnitList[i].IsFliped)
					return false;
			}
			return true;
		}

		if(vjCardUnitList.Count > 0) {
			for(int i = 0;i < vjCardUnitList.Count;i++) {
				if(!vjCardUnitList[i].IsFliped)
					return false;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Depends only on qty and not on the card lists; e.g. qty 0 counts as empty even while cards
	/// are held.
	/// </summary>
	public bool isEmptyHand() {
		if (qty < 1) {
			return true;
		}
		return false;
	}
}
