/// <summary>
/// SE番号
/// </summary>
public static class SEType
{
	public const int TRANSITION = 1;
}
