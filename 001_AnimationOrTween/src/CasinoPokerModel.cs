/*
 * Serializable per-hand state: the role result, the dealt card values and one flag per slot
 * marking the cards to deal, open or flip back. A new instance starts with all five flags true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CasinoPokerModel {
	
	// 役判定結果 PokerRole.
	[SerializeField]
	public int roleNum;

	// 配られたカードリスト.
	[SerializeField]
	private List<int> cardList = new List<int>();
	// カード交換リスト
	[SerializeField]
	private bool[] changeCardsList = { true, true, true, true, true };

	// Cardリスト getter / setter.
	public List<int> CardList  {
		get {
			return this.cardList;
		}
		set {
			this.cardList = value;
		}
	}
	
	// カード交換リスト　getter / setter.
	public bool[] ChangeCardList  {
		get {
			return this.changeCardsList;
		}
		set {
			this.changeCardsList = value;
		}
	}
	
	// カード変更必要かどうか.
	public bool IsChangeCard() {
		// Returns true if any slot is flagged; when every card is held (all false) there is
		// nothing to exchange.
		foreach (bool b in this.changeCardsList) {
			if (b) return true;
		}
		
		return false;
	}
}
