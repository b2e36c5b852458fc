/*
 * Provides the shared base for the unit doll prefab used in unit lists. Each view part can be set
 * in the inspector; otherwise it is found lazily under a fixed child path and then cached. Load
 * stores an id, and UpdateUI chooses UpdateNewUI when the id changed or UpdateKeepUI when it is
 * the same; subclasses fill in both. The SetSpriteUnitAndFrame overloads draw the element frame
 * and the unit image from several model types. Every doll listens to the static favorite callback
 * from Start until it is destroyed and reacts only to its own id.
 */
using UnityEngine;

public class UnitDollAction : CommonObjectAction {
	
	/// <summary>
	/// These are inspector references; a null one is resolved by its getter below on first use.
	/// </summary>
	[SerializeField]
	protected UILabel _plusNum;
	
	[SerializeField]
	protected UILabel _unitLevelNum;
	
	[SerializeField]
	protected UILabel _unitText;
	
	[SerializeField]
	protected UISprite _unitRank;
	
	[SerializeField]
	protected GameObject _powerup;
	
	[SerializeField]
	protected UILabel _powerupCount;
	
	[SerializeField]
	protected GameObject _favorite;
	
	[SerializeField]
	protected UISprite _imageBlank;
	
	[SerializeField]
	protected GameObject _select;
	
	[SerializeField]
	protected UISprite _unitFrame;
	
	[SerializeField]
	protected GameObject _buttonObj;

	[SerializeField]
	protected UISprite _batchSprite;

	[SerializeField]
	protected UILabel _batchLabel;

	[SerializeField]
	protected UISprite _bgSprite;

	[SerializeField]
	protected GameObject _frontObj;

	[SerializeField]
	protected GameObject _equipObj;

	/// <summary>
	/// Paths are relative to this doll's root and follow the prefab layout; a search only runs
	/// while the field is still null.
	/// </summary>
	protected UILabel PlusNum {
		get {
			if (_plusNum == null) {
				_plusNum = gameObject.FindComponent<UILabel> ("Front/Plus");
			}
			return _plusNum;
		}
	}
	
	protected UILabel UnitLevelNum {
		get {
			if (_unitLevelNum == null) {
				_unitLevelNum = gameObject.FindComponent<UILabel> ("Front/LevelLabel");
			}
			return _unitLevelNum;
		}
	}
	
	protected UILabel UnitText {
		get {
			if (_unitText == null) {
				_unitText = gameObject.FindComponent<UILabel> ("Front/UnitCenterText");
			}
			return _unitText;
		}
	}
	
	protected UISprite UnitRank {
		get {
			if (_unitRank == null) {
				_unitRank = gameObject.FindComponent<UISprite> ("Front/Rank");
			}
			return _unitRank;
		}
	}
	
	protected GameObject Powerup {
		get {
			if (_powerup == null) {
				_powerup = gameObject.FindChild ("Front/PowerupCount");
			}
			return _powerup;
		}
	}
	
	protected UILabel PowerupCount {
		get {
			if (_powerupCount == null) {
				_powerupCount = gameObject.FindComponent<UILabel> ("Front/PowerupCount/Label");
			}
			return _powerupCount;
		}
	}
	
	protected GameObject Favorite {
		get {
			if (_favorite == null) {
				_favorite = gameObject.FindChild ("Front/Favorite");
			}
			return _favorite;
		}
	}
	
	protected UISprite ImageBlank {
		get {
			if (_imageBlank == null) {
				_imageBlank = gameObject.FindComponent<UISprite> ("UnitMask/ImageBlank");
			}
			return _imageBlank;
		}
	}
	
	protected GameObject Select {
		get {
			if (_select == null) {
				_select = gameObject.FindChild ("Front/Select");
			}
			return _select;
		}
	}
	
	protected UISprite UnitFrame {
		get {
			if (_unitFrame == null) {
				_unitFrame = gameObject.FindComponent<UISprite> ("Front/Frame");
			}
			return _unitFrame;
		}
	}
	
	public GameObject buttonObject {
		get {
			if (_buttonObj == null) {
				// The button target is the same Front/Frame child that holds the frame sprite.
				_buttonObj = gameObject.FindChild ("Front/Frame");
			}
			return _buttonObj;
		}
	}
	
	public UISprite BatchSprite {
		get {
			if(_batchSprite == null) {
				_batchSprite = gameObject.FindComponent<UISprite>("Front/Batch");
			}
			return _batchSprite;
		}
	}

	public UILabel BatchLabel {
		get {
			if(_batchLabel == null) {
				_batchLabel = gameObject.FindComponent<UILabel>("Front/Batch/Label");
			}
			return _batchLabel;
		}
	}

	public UISprite BgSprite {
		get {
			if(_bgSprite == null) {
				_bgSprite = gameObject.FindComponent<UISprite>("UnitMask/Bg");
			}
			return _bgSprite;
		}
	}

	protected GameObject FrontObj {
		get {
			if(_frontObj == null) {
				_frontObj = gameObject.FindChild("Front");
			}
			return _frontObj;
		}
	}

	protected GameObject EquipObj {
		get {
			if(_equipObj == null) {
				_equipObj = gameObject.FindChild("Front/Equip");
			}
			return _equipObj;
		}
	}

	~UnitDollAction() {
		// Removes the same listener that Start adds; OnDestroy below does the same when the object
		// is destroyed.
		UserUnitModel.callbackFavorite.RemoveListener (CallbackFavorite);
	}

	protected void Start() {
		// The listener is attached only in Start, so a doll loaded right after AddComponent reacts
		// to favorite changes only once Unity has run Start, before its first Update.
		UserUnitModel.callbackFavorite.AddListener (CallbackFavorite);
	}

	void OnDestroy() {
		UserUnitModel.callbackFavorite.RemoveListener (CallbackFavorite);
	}

	/// <summary>
	/// Id of the unit shown; -1 means nothing has been loaded yet.
	/// </summary>
	protected int id = -1;

	/// <summary>
	/// Id used by the last full redraw; UpdateUI compares it with id to choose the cheaper path.
	/// </summary>
	protected int tempId = -1;

	public override int height {
		get {
			return 190;
		}
	}
	
	public override int margin {
		get {
			return 140;
		}
	}
	
	public override int topHideY {
		get {
			// The hide bounds move by the doll height, for example base.topHideY + 190.
			return base.topHideY + height;
		}
	}
	
	public override int bottomHideY {
		get {
			return base.bottomHideY - height;
		}
	}
	
	/// <summary>
	/// Calling Load twice with the same id only runs UpdateKeepUI.
	/// </summary>
	public void Load(int id) {
		this.id = id;
		UpdateUI ();
	}
	
	virtual public bool activeUnit {
		get {
			return true;
		}
	}
	
	override public Color activeColor {
		get {
			// Read by ActiveUnit; the color is grey when a subclass reports the unit as inactive.
			return activeUnit ? Color.white : Color.gray;
		}
	}
	
	public void ActiveSelect(bool value) {
		Select.SetActive(value);
	}
	
	virtual protected void UpdateUI() {
		
		// Example: with tempId -1, Load(12) sets tempId to 12 and runs UpdateNewUI; a later
		// Load(12) goes to UpdateKeepUI, while Load(15) redraws fully again.
		if (id == tempId) {
			UpdateKeepUI();
		}else {
			tempId = id;
			UpdateNewUI();
		}
	}
	
	virtual protected void UpdateBlank() {

		PlusNum.text = string.Empty;

		UnitLevelNum.text = string.Empty;

		UnitText.text = string.Empty;

		PowerupCount.text = string.Empty;

		// Resets the frame to the element-00 background.
		GameView.UpdateAllSprite (UnitFrame.gameObject, "unit_list_bg_00");

		UnitRank.gameObject.SetActive (false);

		Favorite.SetActive (false);

		Powerup.SetActive (false);

		ImageBlank.gameObject.SetActive (false);

		// Passing null hides the equip mark.
		SetEquipFavorite(null);

	}
	
	virtual protected void ActiveUnit() {
		GameView.UpdateColor(ImageBlank.gameObject, activeColor);
		GameView.UpdateAllColor(FrontObj, activeColor, false);
		// Batch sits under Front, so it is set back to white after Front is tinted; swapping these
		// two lines would grey the badge as well.
		GameView.UpdateAllColor(BatchSprite.gameObject, Color.white, false);
	}

	virtual public void CastDepthForUnit(int depth) {


	}

	virtual public void CastDepth(int depth = 0) {

	}

	virtual public void Action() {
	}

	override public void Update() {
	}
	
	virtual public void UpdateNewUI(){
	}
	
	virtual public void UpdateKeepUI() {
	}
	
	protected void SetSpriteUnitAndFrame(UserUnitModel unit) {
		
		// The frame sprite comes from the unit's element, and the unit image is then drawn into
		// ImageBlank.
		GameView.UpdateAllSprite (UnitFrame.gameObject, unit.elementDollSpriteName());
		
		UISprite uiSprite = ImageBlank;
		
		if (uiSprite != null) {
			SetSpriteUnit(uiSprite, unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>(), unit.baseMasterJob.GetImageJob(unit.element), unit.masterUnit);
		}
	}
	
	protected void SetSpriteUnitAndFrame(MasterUnitModel unit, bool isSetColor = true) {
		
		GameView.UpdateAllSprite (UnitFrame.gameObject, unit.elementDollSpriteName());

		UISprite uiSprite = ImageBlank;
		
		if (uiSprite != null) {
			SetSpriteUnit(uiSprite, unit.masterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>(), unit.masterJob.GetImageJob(unit.element), unit);
			if (isSetColor) {
				// bookFlg 2 shows the image in white, 1 shows it in grey, and any other value
				// shows it in black.
				if (unit.bookFlg == 2) {
					GameView.UpdateAllColor(uiSprite.gameObject, Color.white, false);
				} else if (unit.bookFlg == 1) {
					GameView.UpdateAllColor(uiSprite.gameObject, Color.gray, false);
				} else {
					GameView.UpdateAllColor(uiSprite.gameObject, Color.black, false);
				}
			}
		}
	}
	
	protected void SetSpriteUnitAndFrame(MasterEnemyModel unit) {
		
		GameView.UpdateAllSprite (UnitFrame.gameObject, unit.elementDollSpriteName());

		UISprite uiSprite = ImageBlank;
		
		if (uiSprite != null) {
			SetSpriteUnit(uiSprite, unit.baseMasterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>(), unit.baseMasterJob.GetImageJob(unit.element), unit.masterUnit);
		}
	}
	
	protected void SetSpriteUnitAndFrame(GameBattleUnit unit) {

		// The frame name is built from the element as two digits; for example, element 3 gives
		// unit_list_bg_03.
		GameView.UpdateAllSprite (UnitFrame.gameObject, "unit_list_bg_" + unit.element.ToString ("D2"));

		UISprite uiSprite = ImageBlank;
		
		if (uiSprite != null) {
			SetSpriteUnit(uiSprite, unit.uiAtlasFull, unit.unitImageId, unit.masterUnit);
		}
	}

	protected void SetSpriteUnitAndFrame(GameUnitModel unit) {

		GameView.UpdateAllSprite (UnitFrame.gameObject, unit.elementDollSpriteName());

		UISprite uiSprite = ImageBlank;
		
		if (uiSprite != null) {
			SetSpriteUnit(uiSprite, unit.uiAtlasFull, unit.baseMasterJob.GetImageJob(unit.element), unit.masterUnit);
		}
	}
	
	protected void SetSpriteUnitAndFrame(MasterUnitEvolutionModel evol, UserUnitModel unit) {
				
		GameView.UpdateAllSprite (UnitFrame.gameObject, evol.evolutionUnit.elementDollSpriteName());
		UISprite uiSprite = ImageBlank;
		
		if (uiSprite != null) {
			
			// The atlas and image use the current unit's element but the evolved unit's job and
			// master data.
			SetSpriteUnit(uiSprite, evol.evolutionUnit.masterJob.GetAtlasForFull(unit.element).GetComponent<UIAtlas>(), evol.evolutionUnit.masterJob.GetImageJob(unit.element), evol.evolutionUnit);
			
			// The image stays black unless the evolved unit's bookFlg is 2.
			uiSprite.color = Color.black;

			if (evol.evolutionUnit.bookFlg == 2) {
				uiSprite.color = Color.white;
			}
		}
	}
	
	private void SetSpriteUnit(UISprite uiSprite, UIAtlas atlas, int imageId, MasterUnitModel unit) {
		
		//コンポネント無しだった場合
		if (uiSprite != null) {
			
			// ImageBlank is shown even if the atlas assigned below is null.
			ImageBlank.gameObject.SetActive(true);
			
			//アトラス切り替え
			uiSprite.atlas = atlas;
			
			if (uiSprite.atlas != null) {
				
				// With master data, the sprite name comes from it; without it, the name is built
				// from imageId, so 305 gives full_305.
				if (unit != null) {
					uiSprite.spriteName = unit.unitSpriteName;
				}else {
					uiSprite.spriteName = "full_" + imageId;
				}

				// Resizes the widget to the sprite's native size, as NGUI does, before the
				// per-unit offset and scale are set.
				uiSprite.MakePixelPerfect();
			}
			
			if (unit != null) {
				// Per-unit offsets and scale from the master data are applied to the image object.
				uiSprite.gameObject.SetPositionX((float)unit.unitDifferencePosX);
				uiSprite.gameObject.SetPositionY((float)unit.unitDifferencePosY);
				uiSprite.gameObject.SetScale(unit.unitDifferenceScale);

			}
		}
	}

	public void SetEquipFavorite(UserUnitModel unit) {
		// Null input, as from UpdateBlank, hides the equip mark; otherwise the mark follows
		// isFavoriteEquip.
		if (unit == null) {
			EquipObj.SetActive(false);
			return;
		}

		bool flg = unit.isFavoriteEquip;
		if (flg) {
			EquipObj.SetActive(true);
		} else {
			EquipObj.SetActive(false);
		}
	}

	virtual protected void CallbackFavorite(UserUnitModel unit) {
		
		// Every doll receives every favorite broadcast; the null and id checks limit the update to
		// the doll that shows that unit.
		if (unit == null) {
			return;
		}
		
		if (this.id != unit.id) {
			return;
		}

		SetEquipFavorite (unit);
		Favorite.SetActive(unit.favorite > 0);

		
	}
}
