using System.Collections.Generic;

public class CasinoHiLowModel
{
	/// <summary>
	/// 引き分け
	/// </summary>
	public const int ResultTypeDraw = 0;
	/// <summary>
	/// ディーラーに勝ち
	/// </summary>
	public const int ResultTypeWin = 1;
	/// <summary>
	/// ディーラーから負け
	/// </summary>
	public const int ResultTypeLose = 2;

	/// <summary>
	/// 予想（1ならhi,0ならlow）
	/// </summary>
	public int isUp;
	/// <summary>
	/// 何枚目の挑戦か
	/// </summary>
	private int doubleUpcount;
	/// <summary>
	/// 前のベット額を記録
	/// </summary>
	private int prevBet;
	/// <summary>
	/// [0]が左、[1]が右
	/// </summary>
	private List<int> cardList = new List<int>(2){ 0,0 };
	public List<int> CardList
	{
		get
		{
			return cardList;
		}
		set
		{
			cardList = value;
		}
	}

	/// <summary>
	/// 右のカードを左に移動させる 
	/// </summary>
	public void CardLeftToRight()
	{
		// Copies the right card onto the left for the next round; the name says the opposite
		// direction. The right slot keeps its old value until it is replaced.
		CardList[0] = CardList[1];
	}

	/// <summary>
	/// 左のカードのカード番号（タイプ除外）を示す
	/// </summary>
	public int CardLeftNum()
	{
		// Card ids here are one-based, so 1 is subtracted before ranking. Id 1 is rank 1 (A).
		return CardsType.CardNum(CardList[0]-1);
	}

	/// <summary>
	/// 右のカードのカード番号（タイプ除外）を示す
	/// </summary>
	public int CardRightNum()
	{
		return CardsType.CardNum(CardList[1]-1);
	}

	/// <summary>
	/// 上のボタンを押したかどうか
	/// </summary>
	public bool IsUp
	{
		get{ return isUp==1; }
		set
		{
			isUp = value ? 1 : 0;
		}
	}

	public int DoubleUpcount
	{
		get{return doubleUpcount;}
		set
		{
			doubleUpcount = value;
		}
	}

	public int PrevBet
	{
		get
		{ 
			return prevBet;
		}
		set
		{
			prevBet = value;
		}
	}

	/// <summary>
	/// 負けた
	/// </summary>
	public bool IsLose { get { return ResultType == ResultTypeLose; } }
	/// <summary>
	/// 勝った
	/// </summary>	
	public bool IsWin { get { return ResultType == ResultTypeWin; } }
	/// <summary>
	/// 引き分け
	/// </summary>	
	public bool IsDraw { get { return ResultType == ResultTypeDraw; } }

	/// <summary>
	/// どっちか返す。
	/// </summary>
	public int ResultType
	{
		get{
			// A bet of zero or less counts as a loss. Otherwise an unchanged bet from prevBet is a
			// draw, and any change counts as a win. prevBet must be saved before the server
			// updates casinoBet.
			int current = UserModel.myUser.casinoBet;
			if( current<=0 ) {
				return ResultTypeLose;
			}
			int diff = prevBet - UserModel.myUser.casinoBet;
			if( diff==0 ) {
				return ResultTypeDraw;
			}
			return ResultTypeWin;
		}
	}
}
