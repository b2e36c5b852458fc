/// <summary>
/// ポーカーの役 (role_number, スプライト poker_hand_00no .. poker_hand_10rostfl)
/// </summary>
public enum PokerRole
{
	NotRole = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Straight = 4,
	Flush = 5,
	FullHouse = 6,
	Four = 7,
	StraightFlush = 8,
	FiveCard = 9,
	RoyalStraightFlush = 10,
}
