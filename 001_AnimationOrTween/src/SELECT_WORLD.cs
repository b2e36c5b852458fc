/// <summary>
/// 選択するワールド
/// </summary>
public enum SELECT_WORLD
{
	NORMAL = MasterWorldModel.DefineType.NORMAL,
}
