/*
 * Pages a sorted list of the user's units into grid panels, one panel per page, and turns pages by
 * arrow buttons, by horizontal flicks or by dragging the scroll view until a panel centers. The
 * number of units per page follows from screen height and from which header and bottom windows are
 * open. The current page is stored on UserModel under the prefix key and clamped whenever it is
 * read. UpdateList walks one page's index range through UpdateData, which reuses, creates or hides
 * a doll per index, and GetUnitPanel lazily builds that page's panel and names it by its page
 * number. A page turn refreshes the list, then the counter and arrows, then centers the scroll
 * view, and ActionFinished reads the centered panel's name back into the page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UnitPageCommonAction : UnitCommonAction
{
	GameObject _pageLeft;
	GameObject _pageRight;
	UILabel _pageCount;

	/// <summary>
	/// Page panels keyed by page index and filled lazily by GetUnitPanel; ActionPrevPage and
	/// ActionNextPage index it directly.
	/// </summary>
	Dictionary<int,GameObject> panels = new Dictionary<int,GameObject>();
	
	protected GameObject UnitDetail{
		get { return CustomGameObject.FindChild(GameCore.instance.Front,"UnitDetail");}
	}

	public override void Update()
	{
		FlickAction();
	}
	
	/// <summary>
	/// The upper flick bound widens from 0.15 to 0.3 while the party header is shown.
	/// </summary>
	protected virtual float GetFlickActionPageRateUp(){
		if(!isHeadDetail){
			return 0.15f;
		}
		return 0.3f;
	}
	
	protected virtual float GetFlickActionPageRateDown(){
		return 0.26f;
	}

	/// <summary>
	/// Flicks are ignored while a unit detail exists under the front object or while two or more
	/// main children are open.
	/// </summary>
	protected virtual void FlickAction(){
		if(UnitDetail != null){return;}
		if(GameCore.instance.GetMainChildCount() >= 2){return;}
		
		FlickActionPage( GetFlickActionPageRateUp() , GetFlickActionPageRateDown() );
	}
	
	/// <summary>
	/// Returns false while the pointer is still pressed or when either height check fails. A right
	/// flick goes to the previous page and a left flick to the next, and true is returned only when
	/// one of these fired.
	/// </summary>
	protected virtual bool FlickActionPage(float upRate , float downRate){
		bool flick = false;
		if(ClickManager.Instance.isPress){return flick;}
		if( ClickManager.Instance.isHeightArea(downRate) && ClickManager.Instance.isHeightArea(upRate,true) ){
			if( ClickManager.Instance.isFlickForRight ){
				ActionPrevPage();
				flick = true;
			}else if( ClickManager.Instance.isFlickForLeft ){
				ActionNextPage();
				flick = true;
			}else if( ClickManager.Instance.isRelease ){
			}
		}
		return flick;
	}

	protected virtual string prefix {
		get {
			return "user_page_common";
		}
	}

	/// <summary>
	/// Stored per prefix, so each subclass keeps its own page. Reads are clamped to 0..maxPage-1;
	/// when maxPage is 0 the getter yields -1, and UpdateList then does no work because its loop
	/// stops at a negative index.
	/// </summary>
	int nowPage {
		get {
			int page = UserModel.myUser.GetPageUserUnit(prefix);
			if(page < 0){
				page = 0;
			}else if(page >= maxPage){
				page = maxPage - 1;
			}
			return page;
		}
		set {
			UserModel.myUser.SetPageUserUnit(prefix,value);
		}
	}

	int maxPage {
		get {
			return GameValue.CalMaxPageCount(nowCount,panelCount);
		}
	}

	/// <summary>
	/// 列数
	/// </summary>
	protected virtual int rowCount {
		get {
			// Adds one row per 160 units of height above the base and removes one row each for the
			// header and the bottom windows. Example: 320 above the base gives 5 + 2 = 7 rows, or
			// 6 with the party header shown. A height at or below the base is raised to 1, so 1 /
			// 160 = 0 and the count starts from 5.
			int height = GameValue.gameHeight - GameValue.baseGameHeight;
			if(height <= 0){ height = 1;}
			int result = 5 + height / 160;
			if(isHeadDetail){result--;}
			if(isBottomDetail){result--;}
			return result;
		}
	}
	
	/// <summary>
	/// Five units per row, so 6 rows hold 30 units per page.
	/// </summary>
	protected override int panelCount {
		get {
			return rowCount * 5;
		}
	}

	protected virtual bool isHeadDetail {
		get {
			return Party.activeSelf;
		}
	}
	
	protected virtual bool isBottomDetail {
		get {
			return DetailWindow.activeSelf
				|| ComposeMaterialWindow.activeSelf
				|| SellWindow.activeSelf
				|| DetailAndButtonWindow.activeSelf;
		}
	}

	protected override string detail {
		get {
			return string.Empty;
		}
	}

	protected override void UpdateSort(){
		GameView.UpdateButtonAction(Sort,() => {
			ActionSort();
		});
	}
	
	/// <summary>
	/// Sorting runs as a UnitController coroutine that receives a callback refreshing the current
	/// page.
	/// </summary>
	public override void ActionSort(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Sort( () =>{
			return UpdateNowPageListSync();
		}));
	}

	protected override void UpdateCount(){
		SetCountName(String.Format("{0}/{1}",nowCount,maxCount));
	}

	public virtual void UpdateList(int page){
		// Example: page 2 with 30 per page covers indices 60..89. The loop stops early at
		// nowCount, and a negative start stops it at once.
		int startIndex = page * panelCount;
		int endIndex = startIndex + panelCount;
		int count = nowCount;
		List<GameSortModel> gameUnits = sortUnits;
		GameSortModel gameSort = null;
		for(int i = startIndex ; i < endIndex ; i++){
			if(i >= count || i < 0){break;}
			gameSort = gameUnits[i];
			UpdateData(gameSort,i);
		}
	}

	/// <summary>
	/// The doll for an index is reused if it exists, created under its page panel if not, and
	/// hidden when the entry has no user unit. Button handlers are rebound on every call so they
	/// carry the current unit.
	/// </summary>
	public override GameObject UpdateData(GameSortModel gameSort , int index){
		UserUnitModel userUnit = gameSort.userUnit;
		GameObject obj = GetUnitObject(index);
		if(userUnit != null){
			if(obj == null){
				obj = CreateData(userUnit.id,index);
				obj.name = "Unit" + index;
				ActionSelectUnitList(obj,userUnit);
			}else{
				obj.SetActive(true);
				LoadData(obj,userUnit.id);
				ActionSelectUnitList(obj,userUnit);
			}
		}else{
			if(obj != null){
				obj.SetActive(false);
			}
		}
		return obj;
	}

	public override GameObject GetUnitPanel(int index){
		// Example: index 65 with 30 per page falls on panel 2, which is placed at x 1280.
		int panelIndex = (int)(index / panelCount);
		GameObject result = null;
		if(!panels.TryGetValue(panelIndex,out result)){
			result = GameView.CreatePanel("Common/BasePagePanel",Objects,ScrollPanel.GetComponent<UIPanel>().depth);
			// The panel's name is its page index, which ActionFinished parses back into nowPage.
			result.name = panelIndex.ToString();
			CustomGameObject.SetPositionX(result,panelIndex * 640);
			CustomDictionary.AddOrReplase(panels,panelIndex,result);
			
			// While the party header is shown, each new panel is moved 150 lower.
			if(isHeadDetail){
				Vector3 pos = CustomGameObject.LocalPosition(result);
				CustomGameObject.SetPositionY(result,pos.y - 150);
			}
		}
		return result;
	}

	public virtual int unitPanelNum(int index){
		return (int)(index / panelCount);
	}

	public override GameObject CreateData(int id , int index){
		GameObject result = DefaultDollAction.Create(GetUnitPanel(index),id,0,0);
		result.name = "Unit" + index;
		return result;
	}
	
	/// <summary>
	/// A tap goes to ActionUnitSelect and a long press goes to ActionUnitSelectLong, each receiving
	/// this unit as its parameter.
	/// </summary>
	public override void ActionSelectUnitList(GameObject obj , UserUnitModel userUnit){
		UnitDollAction unit = obj.GetComponent<UnitDollAction>();
		if(unit == null){return;}
		GameView.UpdateButtonAction(unit.buttonObject,new GameCore.CallbackAndParam(ActionUnitSelect),userUnit);
		GameView.UpdateLongButtonAction(unit.buttonObject,new GameCore.CallbackAndParam(ActionUnitSelectLong),userUnit);
	}
	
	public override void ActionUnitSelect(object param){
	}
	
	public virtual void ActionUnitSelectLong(object param){
		UserUnitModel userUnit = param as UserUnitModel;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
	}
	
	/// <summary>
	/// Forwards to the UnitPartyEditAction on the party header when one is attached.
	/// </summary>
	public virtual void UpdateParty(){
		UnitPartyEditAction partyEdit = Party.GetComponent<UnitPartyEditAction>();
		if(partyEdit != null){
			partyEdit.UpdateParty();
		}
	}
	
	public override void ActionDetailAndButtonWindow(){}

	/// <summary>
	/// Found once under PageWindow and then cached; PageRight and PageCount work the same way.
	/// </summary>
	GameObject PageLeft {
		get {
			if(_pageLeft == null){
				_pageLeft = CustomGameObject.FindChild(PageWindow,"Left");
			}
			return _pageLeft;
		}
	}

	GameObject PageRight {
		get {
			if(_pageRight == null){
				_pageRight = CustomGameObject.FindChild(PageWindow,"Right");
			}
			return _pageRight;
		}
	}

	protected virtual void InitPage(){
		GameView.UpdateButtonAction(PageRight,() => {
			ActionNextPage();
		});
		GameView.UpdateButtonAction(PageLeft,() => {
			ActionPrevPage();
		});

		// After recentering, onFinished makes a drag that settles on a panel update nowPage
		// through ActionFinished.
		Objects.GetComponent<UICenterOnChild>().Recenter();
		Objects.GetComponent<UICenterOnChild>().onFinished = ActionFinished;
	}

	protected override void UpdatePage(){
		// The left arrow hides on the first page and the right arrow hides on the last.
		PageLeft.SetActive(nowPage > 0);
		PageRight.SetActive(nowPage < maxPage - 1);
	}

	UILabel PageCount {
		get {
			if(_pageCount == null){
				_pageCount = CustomGameObject.FindComponent<UILabel>(PageWindow,"Count");
			}
			return _pageCount;
		}
	}
	
	protected override void UpdatePageCount(){
		// Shown 1-based, so nowPage 0 of 3 pages reads "1 / 3".
		PageCount.text = string.Format("{0} / {1}",nowPage + 1,maxPage);
	}

	protected override void ActionPrevPage(){
		if(nowPage <= 0){return;}
		nowPage--;
		// UpdateList runs before CenterOn because filling the page creates its panel, which
		// panels[nowPage] then needs.
		UpdateList(nowPage);
		UpdatePageCount();
		UpdatePage();
		Objects.GetComponent<UICenterOnChild>().CenterOn(panels[nowPage].transform);
	}
	
	protected override void ActionNextPage(){
		if(maxPage <= nowPage + 1){return;}
		nowPage++;
		UpdateList(nowPage);
		UpdatePageCount();
		UpdatePage();
		Objects.GetComponent<UICenterOnChild>().CenterOn(panels[nowPage].transform);
	}

	protected virtual void ActionFinished(){
		GameObject centerObj = Objects.GetComponent<UICenterOnChild>().centeredObject;
		string name = centerObj.name;
		// Relies on every panel being named with its page index by GetUnitPanel.
		nowPage = int.Parse(name);
		UpdatePageCount();
	}

	public virtual void UpdateNowPageList(){
		UpdateCount();
		UpdateList(nowPage);
		UpdatePageCount();
		UpdatePage();
		GameObject panel = null;
		// TryGetValue is used here because a page with no units never created a panel.
		panels.TryGetValue(nowPage,out panel);
		if(panel != null){
			Objects.GetComponent<UICenterOnChild>().CenterOn(panel.transform);
		}
	}

	/// <summary>
	/// Wraps the refresh as an IEnumerator to fit the Sort callback.
	/// </summary>
	protected virtual IEnumerator UpdateNowPageListSync(){
		UpdateNowPageList();
		yield return null;
	}
	
	public override void OnHeaderSortButton(){
		ActionSort();
	}
	
	public override string GetCountName(){
		return string.Format("{0}/{1}",nowCount,maxCount);
	}
	
	public override int GetFooterType(){
		return 1;
	}

}
