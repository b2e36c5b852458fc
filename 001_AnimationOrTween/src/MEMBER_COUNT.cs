/// <summary>
/// パーティのメンバー番号
/// </summary>
public enum MEMBER_COUNT
{
	LEADER = 1,
}
