/// <summary>
/// ミッションのカテゴリー (OrderListAction: 1:イベント 2:スタンダード 3:チュートリアル 4:デイリー)
/// </summary>
public enum MissionCategoryId
{
	EVENT = 1,
	NORMAL = 2,
	ACHIVEMENT = 3,
	DAILY = 4,
}
