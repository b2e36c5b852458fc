/// <summary>
/// ホームバナーの表示場所 (InfoHomeBannerModel.placeType)
/// </summary>
public enum HOME_MODE
{
	NORMAL = InfoHomeBannerPlaceType.Home,
}
