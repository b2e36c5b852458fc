/*
 * Draws an equipment-style icon with frame, rank and element marks for an item, a unit, a reward
 * or money. The static Create overloads instantiate the Item/ButtonItemIcon prefab, attach this
 * component and call the matching UpdateUI. Child sprites come from serialized fields when set in
 * the inspector; otherwise they are looked up by name on first use and cached. masterItem is
 * assigned only by UpdateUI(MasterItemModel), reached directly or through the id overloads.
 * SetActionItem binds a detail tap only after such an update.
 */
using UnityEngine;

/// <summary>
/// 装備アイテムのアイコン（フレーム、ランク、属性も含む）
/// </summary>
public class ItemIconAction : MonoBehaviour {

	[SerializeField]
	GameObject _button;

	/// <summary>
	/// ボタンオブジェクト
	/// </summary>
	GameObject ButtonObj {
		get {
			// Falls back to the icon's own object when no button was assigned.
			if( _button == null ) {
				_button = this.gameObject;
			}
			return _button;
		}
	}


	/// <summary>
	/// アイコン画像
	/// </summary>
	[SerializeField]
	UISprite _iconSprite;
	UISprite IconSprite {
		get {
			// Looked up once under the name RewardIcon and kept; if nothing is found the field
			// stays null and the search repeats on the next access.
			if( _iconSprite == null ) {
				_iconSprite = CustomGameObject.FindComponent<UISprite>(this.gameObject,"RewardIcon");	
			}
			return _iconSprite;
		}

	}

	/// <summary>
	/// ランク画像
	/// </summary>
	[SerializeField]
	UISprite _rankSprite;
	UISprite RankSprite {
		get {
			if( _rankSprite == null ) {
				_rankSprite = CustomGameObject.FindComponent<UISprite>(this.gameObject,"Rank");	
			}
			return _rankSprite;
		}
		
	}

	/// <summary>
	/// 属性画像
	/// </summary>
	[SerializeField]
	UISprite _elementSprite;
	UISprite ElementSprite {
		get {
			if( _elementSprite == null ) {
				_elementSprite = CustomGameObject.FindComponent<UISprite>(this.gameObject,"Element");	
			}
			return _elementSprite;
		}
		
	}

	[SerializeField]
	UISprite _unitSprite;
	UISprite UnitSprite {
		get {
			if( _unitSprite == null ) {
				_unitSprite = CustomGameObject.FindComponent<UISprite>(this.gameObject,"Unit");
			}
			return _unitSprite;
		}
	}

	/// <summary>
	/// Set only by the item overload of UpdateUI; SetActionItem and ActionItem act on it.
	/// </summary>
	MasterItemModel masterItem;

	/// <summary>
	/// アイコンを生成
	/// </summary>
	/// <returns>The create.</returns>
	public static ItemIconAction Create(GameObject parent){

		var obj = GameView.CreateParts("Item/ButtonItemIcon",parent);
		var action = CustomGameObject.AddComponentSafe<ItemIconAction>(obj);
		// The component is enabled whether it was just added or already on the prefab.
		action.enabled = true;
		return action;
	}

	/// <summary>
	/// アイコンを生成2
	/// </summary>
	/// <returns>The create.</returns>
	public static ItemIconAction Create(GameObject parent, GameRewardModel reward,bool flgUnit=false) {
		
		var action = Create(parent);
		action.UpdateUI(reward, flgUnit);
		
		return action;
	}

	/// <summary>
	/// アイコンを生成
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="id">MasterItemModelのID</param>
	public static ItemIconAction Create(GameObject parent,int id){
		
		var action = Create(parent);

		// If no master item matches the id and Find yields null, UpdateUI returns early and the
		// icon keeps its prefab look.
		var item = MasterItemModel.Find(x=>x.id == id);
		action.UpdateUI(item);
		
		return action;
	}
	public static ItemIconAction Create(GameObject parent,MasterItemModel item){
		
		var action = Create(parent);
		
		action.UpdateUI(item);
		
		return action;
	}

	/// <summary>
	/// アイコンを生成
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="unit">MasterUnitModel</param>
	public static ItemIconAction Create(GameObject parent,MasterUnitModel unit){

		var action = Create(parent);
		action.UpdateUI(unit);

		return action;
	}

    #region 更新

    /// <summary>
    /// アップデート
    /// </summary>
    /// <param name="item">Item.</param>
    public void UpdateUI(MasterItemModel item){
	{
            // A null item changes nothing, including masterItem, so an earlier item's detail
            // action still applies.
            if (item == null){
                return;
            }
            masterItem = item;

			// Switches to the item layout, with the icon shown and the unit image hidden, before
			// the sprites are swapped.
			IconSprite.gameObject.SetActive(true);
			UnitSprite.gameObject.SetActive(false);
			
			item.ChangeSprite(IconSprite);
			RankSprite.spriteName =item.rareSpriteName;
			ElementSprite.spriteName = item.ElementSpriteName();
		}
	}


	/// <summary>
	/// アップデート
	/// </summary>
	/// <param name="unit">Unit.</param>
	public void UpdateUI(MasterUnitModel unit){

		if(  unit == null ){
			return;
		}
	
		unit.ChangeSprite(UnitSprite,true);

		// Unit layout, with the icon hidden and the unit image shown; masterItem is left as it
		// was.
		IconSprite.gameObject.SetActive(false);
		UnitSprite.gameObject.SetActive(true);

		RankSprite.spriteName = unit.rankSpriteName();
		ElementSprite.spriteName = unit.elementSpriteName();


	}

	/// <summary>
	/// アップデート（ドロップのべ１報酬アイコン用）
	/// </summary>
	public void UpdateUI(GameRewardModel reward,bool flgUnit = false) {
		
		// The unit image is used only when the reward is a unit and the caller passes flgUnit
		// true. Otherwise the reward is drawn into the icon sprite, and which sprite is visible
		// stays as the prefab or an earlier call left it.
		if (reward.IsUnitReward && flgUnit != false)
        {
            reward.ChangeIconSprite2( UnitSprite );
			// Resizes to the new image's native size, after the sprite change.
			UnitSprite.MakePixelPerfect();
			
			IconSprite.gameObject.SetActive(false);
			UnitSprite.gameObject.SetActive(true);
		}
		else
        {
            reward.ChangeIconSprite( IconSprite );
		}

		{
			UISprite sprite = RankSprite;
			// In this overload the rank and element sprites are optional and set only when found.
			if( sprite != null ) {
				sprite.spriteName = reward.rareSpriteName;
			}
		}

		{
			UISprite sprite = ElementSprite;
			if( sprite != null ) {
				sprite.spriteName = reward.ElementName;
			}
		}
	}



	/// <summary>
	/// アップデート
	/// </summary>
	/// <param name="id">id.アイテムマスターを検索する</param>
	public void UpdateUI(int id) {
		
		// Same id lookup as Create(parent, id); no match leaves the icon unchanged.
		var item = MasterItemModel.Find(model => model.id == id);
		UpdateUI(item);
	}

	public void UpdateMoneyUI() {
		// Money shows only its icon; the rank and element sprites get empty names, replacing any
		// earlier item's marks.
		MasterItemModel.ChangeSprite( IconSprite, IconType.MONEY );
		RankSprite.spriteName = "";
        ElementSprite.spriteName = "";
    }

    #endregion

    //装備フレーム非表示
    public void SetFrameActive(bool active) {
		// Assumes a child named Frame exists under this object.
		CustomGameObject.FindChild(this.gameObject, "Frame").SetActive(active);
	}

	/// <summary>
	/// アイテム詳細表示
	/// </summary>
	public virtual void SetActionItem() {
		// The tap is bound only once an item was shown; with no item, the button keeps whatever
		// binding it had.
		if( masterItem != null ) {
			GameView.UpdateButtonAction(ButtonObj,new GameCore.Callback(ActionItem), 
			                            (int)GameCore.SEType.ENTER);
		}
	}

	protected virtual void ActionItem() {
		if( masterItem != null ) {
			// The coroutine is started on GameCore's instance, so it belongs to that object rather
			// than to this icon.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(masterItem));
		}
	}
}
