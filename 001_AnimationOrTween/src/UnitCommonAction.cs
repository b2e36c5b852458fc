/*
 * Base behaviour for unit list screens: it builds a sorted, cached list of the user's units, lays
 * them out as a five-column grid of doll objects, and wires up the header, detail, page and
 * background controls. The sortUnits property turns the user's sort setting into a list of numeric
 * sort keys per unit, and caches the result until that setting changes or Reset is called.
 * UpdateList and UpdateListAsync walk that list and create or reuse one object per index, grouping
 * the objects into child panels of panelCount each. Subclasses change the result by overriding the
 * virtual window lookups, the unit source, the detail text and the empty action handlers.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

public class UnitCommonAction : CommonUIAction
{
    protected virtual GameObject Party { get { return CustomGameObject.FindChild(TopAnchor, "Party"); }}
    protected virtual GameObject DetailWindow { get { return CustomGameObject.FindChild(BottomAnchor, "DetailWindow"); }}
    protected virtual GameObject ComposeMaterialWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type1Window"); }}
    protected virtual GameObject SellWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type2Window"); }}
    protected virtual GameObject PageWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type3Window"); }}
    protected virtual GameObject DetailAndButtonWindow { get { return CustomGameObject.FindChild(BottomAnchor, "Type4Window"); }}
    protected virtual GameObject Sort { get { return CustomGameObject.FindChild(Header, "Sort"); }}
    
    protected virtual UILabel LeaderSkillLabel { get { return CustomGameObject.FindComponent<UILabel>(Party, "ReaderSkill/Text"); } }
    
    /// <summary>
    /// Number of unit objects under each child panel; GetUnitPanel divides the index by this.
    /// </summary>
    protected virtual int panelCount { get {return 100;}}
    
    protected virtual string detail { get { return string.Empty; }}
    protected virtual List<UserUnitModel> units { get { return UserUnitModel.GetAllUnits(); } }
    /// <summary>
    /// Y of the first grid row; each later row is 200 units lower.
    /// </summary>
    protected virtual int startPos { get { return 135; } }

    protected List<GameSortModel> sortUnits_ = null;
    /// <summary>
    /// -100 matches no sort setting, so the first read always builds the list.
    /// </summary>
    protected int lastSort = -100;
    protected virtual List<GameSortModel> sortUnits { 
        get {
            // The cache is keyed only on sortForUnit; Reset clears it so the next read rebuilds
            // it.
            if(sortUnits_ != null && lastSort == UserModel.myUser.sortForUnit)
            {
                return sortUnits_;
            }
            
            List<UserUnitModel> units = this.units;
            List<GameSortModel> sortList = new List<GameSortModel>();
            bool lvSort = false;
            bool rareSort = false;
            bool elementSort = false;
            foreach(UserUnitModel data in units) {
                GameSortModel sortData = new GameSortModel();
                sortData.id = data.id;
                sortData.masterId = data.masterUnitId;
                // The first sub-value is the field chosen by sortForUnit, for example 4 for attack
                // and 9 for the total enhancement value; any value outside 1 to 13 falls back to
                // the unit id.
                if(UserModel.myUser.sortForUnit == 1){
                    sortData.AddSubValue(data.lv);
                    lvSort = true;
                }else if(UserModel.myUser.sortForUnit == 2){
                    sortData.AddSubValue(data.fixedHp);
                }else if(UserModel.myUser.sortForUnit == 3){
                    sortData.AddSubValue(data.fixedMp);
                }else if(UserModel.myUser.sortForUnit == 4){
                    sortData.AddSubValue(data.fixedAtk);
                }else if(UserModel.myUser.sortForUnit == 5){
                    sortData.AddSubValue(data.fixedDef);
                }else if(UserModel.myUser.sortForUnit == 6){
                    sortData.AddSubValue(data.fixedMat);
                }else if(UserModel.myUser.sortForUnit == 7){
                    sortData.AddSubValue(data.fixedMdf);
                }else if(UserModel.myUser.sortForUnit == 8){
                    sortData.AddSubValue(data.fixedSpd);
                }else if ( UserModel.myUser.sortForUnit == 9){//強化値
                    sortData.AddSubValue(data.totalAdd);
                }else if ( UserModel.myUser.sortForUnit == 10){//レア
                    sortData.AddSubValue(data.rare);
                    rareSort = true;
                }else if ( UserModel.myUser.sortForUnit == 11){//属性
                    // Element is negated, so after the ascending sort and the Reverse below, a
                    // lower element number comes first.
                    sortData.AddSubValue(data.element*-1);
                    elementSort = true;
                }else if ( UserModel.myUser.sortForUnit == 12) {//限界突破
                	sortData.AddSubValue(data.powerUpCount);
				}else if ( UserModel.myUser.sortForUnit == 13) {//お気に入り
                	sortData.AddSubValue(data.favorite);
				}else{
					sortData.AddSubValue(data.id);
				}
                // Level, rarity and element follow as tie-breakers unless one of them is already
                // the primary key, so sort 1 gives the keys lv, rare, -element, and sort 4 gives
                // fixedAtk, lv, rare, -element.
                if(lvSort == false)
                {
                    sortData.AddSubValue(data.lv);
                }
                if(rareSort == false)
                {
                    sortData.AddSubValue(data.rare);
                }
                if(elementSort == false)
                {
                    sortData.AddSubValue(data.element*-1);
                }
                sortList.Add(sortData);
            }
            
            if(!CustomList.IsEmpty(sortList)){
                int order = UserModel.myUser.sortForUnitOrder;
                // Every entry has the same number of sub-values, since the sort setting does not
                // change during the loop, so the first entry's count holds for all of them.
                int count = sortList[0].subValues.Count;
                // The masterId difference is used only when all sub-values are equal; otherwise
                // the first sub-value that differs decides, and order 1 flips the sign.
                sortList.Sort(delegate(GameSortModel x, GameSortModel y) {
					int val = 0;
					if(order == 0){
						val = x.masterId - y.masterId;
					}else{
						val = y.masterId - x.masterId;
					}
					if(count > 0)
					{
						int subVal = 0;
						for(int i = 0;i < count;i++){
							if(x.subValues[i] != y.subValues[i]){
								if(order == 0){
									subVal = x.subValues[i] - y.subValues[i];
								}else{
									subVal = y.subValues[i] - x.subValues[i];
								}
								if(subVal !=0)
                                {
									val = subVal;
									break;
								}
							}
						}
					}
					
					return val;
				});
                // Reversing the ascending result puts the highest keys first when order is 0; for
                // example, levels 10, 30, 20 end up as 30, 20, 10.
                sortList.Reverse();
            }
            
            this.sortUnits_ = sortList;
            this.lastSort = UserModel.myUser.sortForUnit;
            
            return sortList;
        }
    }
    
    /// <summary>
    /// Reads go through the cache, so calling this on each loop pass does not rebuild the list.
    /// </summary>
    protected virtual int nowCount { get { return sortUnits.Count; } }
    protected virtual int maxCount { get { return UserModel.myUser.maxUnitCount; } }
    
    protected virtual void UpdateSort() 
    { 
        GameView.UpdateButtonAction(Sort, ActionSort);
    }
    
    public virtual void ActionSort() 
    { 
        // The controller receives UpdateListAsync as the step that redraws the list after the sort
        // is changed.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Sort(UpdateListAsync));
    }
    
    protected virtual void UpdateCount() 
    { 
        // Shown as "now/max", for example "42/100".
        CustomGameObject.FindChild(Header, "Count").GetComponent<UILabel>().text = nowCount + "/" + maxCount;
    }
    
    public virtual void UpdateList() 
    {
        for(int i = 0; i < nowCount; i++)
        {
            GameSortModel gameSort = sortUnits[i];
            UpdateData(gameSort, i);
        }

        UIGrid grid = ScrollGrid;
        if(grid !=null)
            grid.Reposition();
    }
    
    /// <summary>
    /// Spreads the work over frames, one unit per frame, then sets up the scroll view one frame
    /// after the last unit.
    /// </summary>
    public virtual IEnumerator UpdateListAsync() 
    {
        for(int i = 0; i < nowCount; i++)
        {
            GameSortModel gameSort = sortUnits[i];
            var obj = UpdateData(gameSort, i);
            yield return null;
        }
        yield return null;
        SettingScroll();
    }
    public void Reset(){
        sortUnits_ = null;
    }

    public virtual GameObject UpdateData(GameSortModel gameSort, int index) 
    { 
        // A null unit hides any object already at this index instead of creating one.
        UserUnitModel userUnit = gameSort.userUnit;
        GameObject obj = GetUnitObject(index);
        if(userUnit != null)
        {
            if(obj == null)
            {
                obj = CreateData(userUnit.id, index);
                obj.name = "Unit" + index;
                obj.AddComponent<UIDragScrollView>();
                obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
                // Newly created objects get a drag component so dragging over a unit still scrolls
                // the list; the select handler is bound again on reuse, since the index may now
                // hold a different unit.
                ActionSelectUnitList(obj, userUnit);
            }
            else
            {
                obj.SetActive(true);
                LoadData(obj, userUnit.id);
                ActionSelectUnitList(obj, userUnit);
            }
        }
        else
        {
            if(obj == null)
            {
            }
            else
            {
                obj.SetActive(false);
            }
        }

        return obj;
    }
    
    public virtual GameObject GetUnitPanel(int index) 
    {
        // For example, index 250 with panelCount 100 goes under "Panel2", which is created on
        // first use at the scroll panel's depth.
        GameObject panel = CustomGameObject.FindChild(Objects, "Panel" + (index / panelCount));
        if(panel == null)
        {
            panel = GameView.CreatePanel("Common/Panel", Objects, ScrollPanel.GetComponent<UIPanel>().depth);
            panel.name = "Panel" + (index / panelCount);
        }
        
        return panel;
    }
    
    public virtual GameObject GetUnitObject(int index) 
    {
        return CustomGameObject.FindChild(GetUnitPanel(index), "Unit" + index);
    }
    
    public virtual GameObject CreateData(int id, int index) 
    {
    	// Five columns are spaced 120 apart from x -240 to 240; index 7 is placed at x 0 and y
    	// startPos - 200, which is -65 when startPos is 135.
    	GameObject obj = DefaultDollAction.Create(GetUnitPanel(index), id, -240 + (index %5)*120, startPos - 200 * (index / 5));
        obj.name = "Unit" + index;
        return obj;
    }
    
    public virtual void LoadData(GameObject obj, int id) 
    { 
        obj.GetComponent<DefaultDollAction>().Load(id);
    }
    
    public virtual void UpdateEndPos(GameObject lastObject) 
    { 
    }
    
    public virtual void ActionSelectUnitList(GameObject obj, UserUnitModel userUnit) 
    { 
        UnitDollAction act = obj.GetComponent<UnitDollAction>();
        if(act != null){
            // Only objects that carry a UnitDollAction are selectable; the unit model is passed to
            // ActionUnitSelect as its parameter.
            GameView.UpdateButtonAction(act.buttonObject, ActionUnitSelect, userUnit);
        }
    }
    
    public virtual void ActionUnitSelect(object param) 
    {
    }
    
    protected virtual void UpdateDetailWindow() 
    {
        // With the default empty detail text, the window stays hidden.
        if(detail != string.Empty)
        {
            DetailWindow.SetActive (true );
            CustomGameObject.FindChild( DetailWindow, "Label").GetComponent<UILabel>().text = detail;
        }
        else
        {
            DetailWindow.SetActive (false );
        }
    }
    
    protected virtual void UpdateDetailAndButtonWindow() 
    {
        if(detail != string.Empty)
        {
            DetailAndButtonWindow.SetActive (true );
            CustomGameObject.FindChild( DetailAndButtonWindow, "Label").GetComponent<UILabel>().text = detail;
            GameView.UpdateButtonAction( CustomGameObject.FindChild( DetailAndButtonWindow, "Button"), ActionDetailAndButtonWindow);
        }
        else
        {
            DetailAndButtonWindow.SetActive (false );
        }
    }
    
    public virtual void ActionDetailAndButtonWindow() 
    { 
    }
    
    protected virtual void UpdatePage() 
    { 
        GameView.UpdateButtonAction( CustomGameObject.FindChild( PageWindow, "Right"), ActionNextPage);
        GameView.UpdateButtonAction( CustomGameObject.FindChild( PageWindow, "Left"), ActionPrevPage);
    }
    
    protected virtual void UpdatePageCount() 
    { 
        CustomGameObject.FindChild( PageWindow, "Count").GetComponent<UILabel>().text = string.Empty;
    }
    
    protected virtual void ActionPrevPage() 
    { 
    }
    
    protected virtual void ActionNextPage() 
    { 
    }
    
    protected void UpdateBgButton(GameCore.Callback callback) 
    {
        GameObject obj = BgSprite.gameObject;
        
        UIButton script = obj.GetComponent<UIButton>();
        
        // Without a UIButton component, the background is left unwired.
        if(script != null)
        {
            script.enabled = true;
            GameView.UpdateButtonAction(obj, callback);
        }
    }

    public override int GetFooterType() { return 1; }
}
