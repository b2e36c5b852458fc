/*
 * Shows the detail screen for one unit, held either as a UserUnitModel or as a GameUnitModel.
 * Create tears down any previous instance, builds the panel and runs Init to store the model and
 * wire buttons. UpdateUI then fills the portrait, stats, level, skills, profile, equipment and
 * equipment lock. Every update casts the stored object to InterfaceModel and returns early on
 * null. The GameUnitModel path hides the equipment change, rename and lock controls.
 */
using UnityEngine;

public class UserUnitDetailAction : UnitCommonAction
{
	/// <summary>
	/// Holds the most recent detail screen; Create destroys the previous one through it, so only
	/// one exists from these factories.
	/// </summary>
	public static UserUnitDetailAction instance = null;
	
	protected int depthCreate = 0;

	/// <summary>
	/// Stored as object; the methods below cast it to InterfaceModel, so a non-null value of any
	/// other type throws InvalidCastException there.
	/// </summary>
	public object unit;
	public int userUnitId = 0;

	public GameObject unitSkillPos;
	public GameObject skillSetPrefab;

	/// <summary>
	/// Created from skillSetPrefab on the first UpdateSkillInfo and reused after that.
	/// </summary>
	private UnitPartySkill skillAct;


	private GameObject TopPanel{
		get{
			return CustomGameObject.FindChild(TopAnchor, "TopPanel");
		}
	}

	private GameObject Tab1Panel{
		get{
			return CustomGameObject.FindChild(TopAnchor, "Tab1Panel");
		}
	}

	/// <summary>
	/// ParamsInfo and UnitInfo resolve the same UnitStatus child.
	/// </summary>
	private GameObject ParamsInfo{
		get{
			return CustomGameObject.FindChild(TopPanel, "UnitStatus");
		}
	}
	
	private GameObject UnitInfo{
		get{
			return CustomGameObject.FindChild(TopPanel, "UnitStatus");
		}
	}
	
	private UISprite TopUnit{
		get{
			return CustomGameObject.FindComponent<UISprite>(TopPanel, "Unit");
		}
	}

	private GameObject EquipObject{
		get{
			return CustomGameObject.FindChild(TopPanel, "Equip");
		}
	}

	private GameObject EquipChangeButton{
		get{
			return CustomGameObject.FindChild(EquipObject, "Button1");
		}
	}

	private UILabel LeaderSkillLabel{
		get{
			return CustomGameObject.FindComponent<UILabel>(Tab1Panel, "ReaderSkillBg/Detail");
		}
	}
	
	private UILabel passiveSkillLabel{
		get{
			return CustomGameObject.FindComponent<UILabel>(Tab1Panel, "PassiveSkillBg/Detail");
		}
	}

	private UILabel profileLabel{
		get{
			return CustomGameObject.FindComponent<UILabel>(Tab1Panel, "FlavorText/Detail");
		}
	}

	
	private GameObject EquipWeapon{
		get{
			return CustomGameObject.FindChild(EquipObject, "Equip01");
		}
	}
	
	private GameObject EquipShield{
		get{
			return CustomGameObject.FindChild(EquipObject, "Equip02");
		}
	}
	
	private GameObject EquipAccessory{
		get{
			return CustomGameObject.FindChild(EquipObject, "Equip03");
		}
	}
	
	private int depth {
		get {
			return gameObject.GetComponent<UIPanel> ().depth;
		}
	}

	/// <summary>
	/// Returned by GetUnitDetailLockShow; the GameUnitModel Init forces it to false.
	/// </summary>
	bool isLockShow = true;

	public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit, bool isLockShow = true){
		// DestroyImmediate removes the old panel at once, before the new one is built, rather than
		// at frame end.
		if (instance != null) DestroyImmediate (instance.gameObject);
		
		GameObject newObject = GameView.CreateUIPanel<UserUnitDetailAction>("Unit/UnitDetail_New", parent, -1);
		instance = newObject.GetComponent<UserUnitDetailAction>();
		newObject.GetComponent<UserUnitDetailAction>().Init(userUnit, isLockShow);
		newObject.GetComponent<UserUnitDetailAction>().UpdateUI();
		// Stored after UpdateUI; in this class only InitEnd reads it.
		instance.depthCreate = depth;

		return newObject;
	}

	public static GameObject Create(GameObject parent, int depth, GameUnitModel userUnit){
		if (instance != null) DestroyImmediate (instance.gameObject);
		
		GameObject newObject = GameView.CreateUIPanel<UserUnitDetailAction>("Unit/UnitDetail_New", parent, -1);
		instance = newObject.GetComponent<UserUnitDetailAction>();
		newObject.GetComponent<UserUnitDetailAction>().Init(userUnit);
		newObject.GetComponent<UserUnitDetailAction>().UpdateUI();
		instance.depthCreate = depth;
		
		return newObject;
	}
	
	public void Init(GameUnitModel userUnit){
		userUnitId = userUnit.userUnitId;
		//ユニット情報
		this.unit = userUnit;
		
		UpdateButtons();
		isLockShow = false;
	}
	
	public void Init(UserUnitModel userUnit, bool isLockShow){
		//スキル
		userUnit.ReloadSkillStatus();
		
		userUnitId = userUnit.id;
		//ユニット情報
		this.unit = userUnit;
		
		UpdateButtons();
		
		this.isLockShow = isLockShow;
	}
	
	public void UpdateUI () {
		UpdateUnit();
		UpdateParamsInfo();
		UpdateUnitInfo();
		UpdateLeaderAndPassiveSkill();
		UpdateUnitProfile();
		UpdateEquipWeapon();
		UpdateSkillInfo();
		SetEquipFavorite();
	}

	public void UpdateSkillInfo()
	{
		// Because this variable is typed InterfaceModel, the InterfaceModel overload of
		// UpdateSkill is chosen at compile time for both model types, so both go through
		// validSkills filtered by isEnableSkillExtend.
		InterfaceModel unit = (InterfaceModel)this.unit;
        if (unit == null)
        {
            return;
        }
        
        // 非null検出
        if (unitSkillPos == null || skillSetPrefab == null) {
			return;
		}
		
		// プレハブ生成
		if(skillAct == null){
			// The skill row is copied under unitSkillPos once; skillAct stops later calls from
			// making a second copy.
			GameObject prefab = GameView.Copy(skillSetPrefab, unitSkillPos);
			skillAct = CustomGameObject.AddComponentSafe<UnitPartySkill>(prefab);
		}
		
	    skillAct.UpdateSkill(unit);
	}

	public void ActionButtonSkill(object param)
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController> ().SkillDetailConfirm (param as GameSkillModel));
	}

	public void UpdateUnitFavorite () {
		CommonHeaderAction.SetUnitDetail ();
	}

	public void UpdateUnitInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;
		if (unit == null)
		{
			return;
		}
		
		UILabel lvNumLabel = CustomGameObject.FindChild(UnitInfo, "LvValue").GetComponent<UILabel>();
		UILabel maxLvLabel = CustomGameObject.FindChild(UnitInfo, "LvTail").GetComponent<UILabel>();
		UILabel titleExpLabel = CustomGameObject.FindChild(UnitInfo, "Exp1").GetComponent<UILabel>();
		UILabel nextLexLabel = CustomGameObject.FindChild(UnitInfo, "Exp2").GetComponent<UILabel>();
		GameObject expGageSlider = CustomGameObject.FindChild(UnitInfo, "ExpBase");
		
		// [i] and [-] are NGUI markup that opens and closes italics; level 12 of 50 reads 12 and
		// /50 in italics.
		lvNumLabel.text = "[i]" + unit.lv + "[-]";
		maxLvLabel.text = "[i]/" + unit.maxLv + "[-]";
	    // At max level the Exp2 label is hidden, but the slider is still set from exp and nextExp.
	    if (unit.isMaxLv)
        {
            titleExpLabel.text = "最大レベルです";
            nextLexLabel.gameObject.SetActive(false);
            GameView.UpdateSlider(expGageSlider, unit.exp, unit.nextExp);
        }
        else
        {
            titleExpLabel.text = "次Lvまで";
            nextLexLabel.gameObject.SetActive(true);
            // Concatenating with empty strings turns nextExp into text, so 350 becomes "350".
            nextLexLabel.text = string.Empty + unit.nextExp + string.Empty;
            GameView.UpdateSlider(expGageSlider, unit.exp, unit.nextExp);
        }
	    
		CustomGameObject.FindChild(UnitInfo, "ElementLabel/Sprite").GetComponent<UISprite>().spriteName = unit.masterUnit.elementSpriteName ();
	}
	
	public void UpdateUnit()
	{
		// UI
		InterfaceModel unit = (InterfaceModel)this.unit;
		if (unit == null) {
			return;
		}

		UISprite unitSprite = TopUnit;
		// TopUnit may be absent from the prefab, and then the portrait step is skipped.
		if(unitSprite != null){
			unitSprite.atlas = unit.uiAtlasFull;
			unitSprite.spriteName = unit.fullSptiteName;
			// MakePixelPerfect first resets the sprite to its native size, so scaling by
			// enemyUnitScale does not compound across calls. A 400 by 600 sprite at 0.8 becomes
			// 320 by 480, truncated by the int cast.
			unitSprite.MakePixelPerfect();
			unitSprite.width = (int)(unitSprite.width * GameValue.enemyUnitScale);
			unitSprite.height = (int)(unitSprite.height * GameValue.enemyUnitScale);
		}
	}

	public void UpdateButtons(){
		InterfaceModel unit = (InterfaceModel)this.unit;
		if (unit == null)
		{
			return;
		}

		// This compares the exact runtime type, not assignability, so only a GameUnitModel itself
		// takes the hidden-button path.
		if (typeof(GameUnitModel) == unit.GetType())
		{
			EquipChangeButton.SetActive(false);
		}
		else{
			GameView.UpdateButtonAction(EquipChangeButton, EquipChangeButtonAction);
			// The lambda casts this.unit when the button is pressed, so it acts on whatever unit
			// is stored at that moment.
			GameView.UpdateButtonAction(CustomGameObject.FindChild(TopPanel, "RenameButton"), () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController> ().RenameWindow((UserUnitModel)this.unit)));
		}
	}
	
	private void UpdateParamsInfo()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;
		
		if (unit == null) {
			return;
		}
		// Each stat row shows the fixed value in Val1 and the bonus in Val2; fixedHp 1200 with
		// addHp 30 gives 1200 and (+30) in italics.
		string id = "StHp";
		CustomGameObject.FindChild(ParamsInfo, id + "/Val1").GetComponent<UILabel>().text = unit.fixedHp.ToString();
		CustomGameObject.FindChild(ParamsInfo, id + "/Val2").GetComponent<UILabel>().text = "[i](+" + unit.addHp + ")[-]";
		
		id = "StAtk";
		CustomGameObject.FindChild(ParamsInfo, id + "/Val1").GetComponent<UILabel>().text = unit.fixedAtk.ToString();
		CustomGameObject.FindChild(ParamsInfo, id + "/Val2").GetComponent<UILabel>().text = "[i](+" + unit.addAtk + ")[-]";
		
		id = "StDef";
		CustomGameObject.FindChild(ParamsInfo, id + "/Val1").GetComponent<UILabel>().text = unit.fixedDef.ToString();
		CustomGameObject.FindChild(ParamsInfo, id + "/Val2").GetComponent<UILabel>().text = "[i](+" + unit.addDef + ")[-]";
		
		id = "StMat";
		CustomGameObject.FindChild(ParamsInfo, id + "/Val1").GetComponent<UILabel>().text = unit.fixedMat.ToString();
		CustomGameObject.FindChild(ParamsInfo, id + "/Val2").GetComponent<UILabel>().text = "[i](+" + unit.addMat + ")[-]";
		
		id = "StMdf";
		CustomGameObject.FindChild(ParamsInfo, id + "/Val1").GetComponent<UILabel>().text = unit.fixedMdf.ToString();
		CustomGameObject.FindChild(ParamsInfo, id + "/Val2").GetComponent<UILabel>().text = "[i](+" + unit.addMdf + ")[-]";
		
		id = "StSpd";
		CustomGameObject.FindChild(ParamsInfo, id + "/Val1").GetComponent<UILabel>().text = unit.fixedSpd.ToString();
		CustomGameObject.FindChild(ParamsInfo, id + "/Val2").GetComponent<UILabel>().text = "[i](+" + unit.addSpd + ")[-]";
		
		// StPlus shows totalAdd with a leading plus sign.
		CustomGameObject.FindChild(ParamsInfo, "StPlus/Val1").GetComponent<UILabel>().text = "[i]+" + unit.totalAdd + "[-]";
	}

	public void UpdateLeaderAndPassiveSkill(){
		InterfaceModel unit = (InterfaceModel)this.unit;
		if (unit == null) {
			return;
		}
		
		// The default text stays when the unit has no leader skill, and the passive label follows
		// the same rule.
		string leaderText = "なし";
	    MasterSkillModel leaderSkill = unit.leaderSkill;
		if(leaderSkill != null){
			leaderText = leaderSkill.detail;
		}
		LeaderSkillLabel.text = leaderText;
		
		string passiveText = "なし";
		MasterSkillModel passiveSkill = unit.passiveSkill;
		if(passiveSkill != null){
			passiveText = passiveSkill.detail;
		}
		passiveSkillLabel.text = passiveText;
	}

	public void UpdateUnitProfile(){
		InterfaceModel unit = (InterfaceModel)this.unit;
		if (unit == null) {
			return;
		}
		string baseProfileText = unit.baseMasterJob.detail;
		profileLabel.text = baseProfileText;
	}
	
	public void UpdateEquipWeapon()
	{
		InterfaceModel unit = (InterfaceModel)this.unit;
		
		if (unit == null) {
			return;
		}
		var equipAct = CustomGameObject.AddComponentSafe<EquipInfoFromUnitAction> (EquipObject);
		equipAct.UpdateUI (unit);

	}

	public void EquipChangeButtonAction()
	{
		// Cast to UserUnitModel; UpdateButtons binds this action only when the unit is not a
		// GameUnitModel.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController> ().Unit((UserUnitModel)this.unit));
	}

	public void SetEquipFavorite(){
		InterfaceModel unit = (InterfaceModel)this.unit;
		if (unit == null) {
			return;
		}

		GameObject lockObj = CustomGameObject.FindChild (EquipObject, "Lock");
		// A GameUnitModel gets no equipment lock, so the control is hidden and no button is bound.
		if (typeof(GameUnitModel) == unit.GetType()) {
			lockObj.SetActive (false);
			return;
		}

		lockObj.SetActive (true);
        UISprite lockSprite = CustomGameObject.FindComponent<UISprite> (lockObj, "Sprite");
		GameObject labelBg = CustomGameObject.FindChild (lockObj, "LabelBg");
        // A favoriteEquip above zero picks the on sprite and shows its label; zero or below picks
        // the off sprite and hides the label.
        if (unit.favoriteEquip > 0) {
			UISpriteCustom.ChangeSprite (lockSprite, "equip_rock");
            labelBg.SetActive(true);
		} else {
			UISpriteCustom.ChangeSprite (lockSprite, "equip_rock_off");
            labelBg.SetActive(false);
		}
		GameView.UpdateButtonAction (lockObj, () => {
			// The lambda captures the local unit from this call, not the field, so the button acts
			// on the unit that was shown when it was bound.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController> ().FavoriteEquip((UserUnitModel)unit));
		}
		);
	}

	/// <summary>
	/// The title falls back to an empty string before a unit is stored.
	/// </summary>
	public override string GetTitleName() {
		InterfaceModel unit = (InterfaceModel)this.unit;
		if (unit == null) {
			return string.Empty;
		}
		return unit.masterUnit.name;
	}
	
	public override string GetBackContollerName() {
		return "Unit";
	}
	
	public override string GetBackMethodName() {
		return "DetailClose";
	}

	/// <summary>
	/// Returns the stored object unchanged, whether it is a UserUnitModel or a GameUnitModel.
	/// </summary>
	public override object GetUnitDetailModel() {
		return unit;
	}

	public override bool GetUnitDetailLockShow() {
		return isLockShow;
	}
	
	protected override void InitEnd () {
		base.InitEnd ();
		
		// Runs after the base step and sets every UIPanel below this object to the depth given to
		// Create.
		GameView.SetUIPanelDepthAll(gameObject, depthCreate);
	}
	
	public override int GetFooterType() {
		return -1;
	}
}
