/// <summary>
/// ミッションの種類 (master_mission.type)
/// </summary>
public enum MissionType
{
	/// <summary>
	/// Starts at 1 and the later members count up from it, so PT_ALL_LIMIT is 15.
	/// </summary>
	BATTLEWIN = 1,
	BATTLECONTINUE,
	RARELIMIT,
	MAKEELEMENT,
	ELEMENTLIMIT,
	JOBLIMIT,
	POINTLIMIT,
	CHCOUNT,
	BATTLECLASS,
	LVUP,
	COMBOCOUNT,
	PROCOUNT,
	SEX,
	TYPE,
	PT_ALL_LIMIT,
}
