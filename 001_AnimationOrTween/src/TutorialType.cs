/// <summary>
/// Constants for the tutorial steps; the 1000-range values sit outside the numbered sequence, so
/// ordering by value does not follow step order.
/// </summary>
public static class TutorialType
{
	/// <summary>
	///	なし
	/// </summary>
	public const int None = 0;

	/// <summary>
	///	フレーバーテキストここから
	/// </summary>
	public const int Name = 1;

	/// <summary>
	///	ストーリー1
	/// </summary>
	public const int PlayStory = 2;

	/// <summary>
	///	戦闘1
	/// </summary>
	public const int BattleStart = 3;

	/// <summary>
	///	自分の攻撃スキルの使い方
	/// </summary>
	public const int BattleFirst = 4;

	/// <summary>
	///	召喚
	/// </summary>
	public const int BattleSecond = 5;

	/// <summary>
	///	敵の攻撃
	/// </summary>
	public const int BattleThird = 6;

	/// <summary>
	///	魔王スキルの使い方
	/// </summary>
	public const int BattleFour = 7;

	/// <summary>
	///	勝利
	/// </summary>
	public const int BattleResult = 8;

	/// <summary>
	///	闘技場
	/// </summary>
	public const int BattleNextFirst = 9;


	public const int BattleNextSecond = 1000;

	public const int BattleNextResult = 1001;

	public const int BattleNextResult2 = 1002;

	public const int PlayStory2 = 10;

	public const int BattleForHome = 11;

	public const int GachaTop= 1003;

	public const int Finish = 12;

	//コントロールガイド生成
	public static bool IsCreateBattleGuide(int type)
	{
		// Guides show only while tutorialState is zero or below; any positive state returns false
		// for every type.
		if (SingletonMonoBehaviour<GameManager>.Instance.tutorialState <= 0)
		{
			switch (type)
			{
				case TutorialType.BattleFirst:
					if (BaseGameBattle.phase == 1) {
						return true;
					}
					break;

				case TutorialType.BattleSecond:
					if (BaseGameBattle.phase == 2) {
						return true;
					}
					break;

				// BattleThird and BattleFour share phase 3, so both guides can appear in the same
				// phase.
				case TutorialType.BattleThird:
				case TutorialType.BattleFour:
					if (BaseGameBattle.phase == 3) {
						return true;
					}
					break;
			}
		}
		return false;
	}

}
