/// <summary>
/// フッターの選択タブ (CommonAction.GetFooterType)
/// </summary>
public enum InfoFooterType
{
	GACHA = FooterType.Gacha,
}
