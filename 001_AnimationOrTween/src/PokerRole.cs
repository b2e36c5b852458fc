/// <summary>
/// ポーカーの役 (role_number, CasinoPokerType)
/// </summary>
public enum PokerRole
{
	/// <summary>
	/// Each role takes its CasinoPokerType value, so a cast between the two keeps the role even
	/// where names differ, such as Four and FourCard or Two and TwoPare.
	/// </summary>
	RoyalStraightFlush = CasinoPokerType.RoyalStraightFlush,
	FiveCard = CasinoPokerType.FiveCard,
	StraightFlush = CasinoPokerType.StraightFlush,
	Four = CasinoPokerType.FourCard,
	FullHouse = CasinoPokerType.FullHouse,
	Flush = CasinoPokerType.Flush,
	Straight = CasinoPokerType.Straight,
	Three = CasinoPokerType.ThreeCard,
	Two = CasinoPokerType.TwoPare,
	One = CasinoPokerType.OnePare,
	NotRole = CasinoPokerType.NoPare,
}
