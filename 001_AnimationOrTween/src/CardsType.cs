/// <summary>
/// カードのタイプ
/// </summary>
public static class CardsType
{
	public const int Spade = 0;
	public const int Heart = 1;
	public const int Clover = 2;
	public const int Dia = 3;
	public const int Joker = 4;

	/// <summary>
	/// カードの番号を示す
	/// </summary>
	public static int CardNum(int num)
	{
		// Four consecutive ids share one number: ids 0–3 give 1, and ids 48–51 give 13.
		return (num / 4) + 1;
	}

	/// <summary>
	/// カードの種別を示す
	/// </summary>
	public static int CardNumType(int num)
	{
		if (CardNumTypeJoker(num))
		{
			return Joker;
		}
		else
		{
			// The suit is the remainder, in the order of the constants above; for example, id 5
			// gives 1, which is Heart.
			return num % 4;
		}
	}

	/// <summary>
	/// ジョーカーかどうか
	/// </summary>
	public static bool CardNumTypeJoker(int num)
	{
		// Ids 52 and up, past the 13 × 4 regular cards, count as jokers.
		if (num >= (13 * 4))
		{
			return true;
		}
		return false;
	}
}
