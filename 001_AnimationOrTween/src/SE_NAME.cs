/// <summary>
/// SE番号
/// </summary>
public static class SE_NAME
{
	// キラキラ (EvolutionExecuteAction と同じ)
	public const int KIRA1 = 68;
}
