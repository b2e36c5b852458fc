/*
 * Draws a unit frame cell: a frame sprite chosen by element, plus a unit image, rank icon, level
 * text, plus value, favorite mark, center text, and selection and shadow overlays. Cast turns the
 * object into a copy of the UnitFrameVer3 layout once. Each SettingFor method calls Cast first, so
 * the named children exist before they are looked up. The SettingFor methods fill the cell from
 * empty, game, battle, user or master unit data. SettingContent and CheckContent then adapt it to
 * the mode in GameValue.selectUnitContents.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ジオメトリ表示？：表示切替
/// </summary>
public class UnitFrameAction : CommonAction {
	///-----------------------------------------------------------------------
	/// <summary>
	/// ユニットが入る場所?表示はこっちしかしてない
	/// </summary>
	///-----------------------------------------------------------------------
	protected virtual GameObject ImageBlank { get { return CustomGameObject.FindChild(gameObject, "ImageBlank"); } }
	/// <summary>
	/// Each child accessor searches by name on every access, so it finds something only after Cast
	/// has moved the children in.
	/// </summary>
	protected virtual GameObject UnitCenterText { get { return CustomGameObject.FindChild(gameObject, "UnitCenterText"); } }
	protected virtual GameObject Element { get { return CustomGameObject.FindChild(gameObject, "Element"); } }
	protected virtual GameObject LevelLabel { get { return CustomGameObject.FindChild(gameObject, "LevelLabel"); } }
	protected virtual GameObject Favorite { get { return CustomGameObject.FindChild(gameObject, "Favorite"); } }
	protected virtual GameObject Shadow { get { return CustomGameObject.FindChild(gameObject, "Shadow"); } }
	protected virtual GameObject Select { get { return CustomGameObject.FindChild(gameObject, "Select"); } }
	///-----------------------------------------------------------------------
	/// <summary>
	/// 情報がゲームバリューが持っている
	/// </summary>
	///-----------------------------------------------------------------------
	public GameValue.UnitContents unitContents{ get{ return GameValue.selectUnitContents; } }
	
	/// <summary>
	/// id is the lookup key for userUnit and masterUnit and the index into GetHelpers for gameUnit.
	/// It is -1 until SettingId runs or after SettingForEmpty, and each property access repeats its
	/// lookup.
	/// </summary>
	private int id = -1;
	private bool isCast;
	///-----------------------------------------------------------------------
	/// <summary>
	/// 使用するモデルで作る場所の違い
	/// </summary>
	///-----------------------------------------------------------------------
	private UserUnitModel userUnit{
		get {
			return UserUnitModel.Find(x => x.id == id); 
		}
	}
	private MasterUnitModel masterUnit{
		get {
			return MasterUnitModel.Find(x => x.id == id);
		}
	}
	private GameUnitModel gameUnit{
		get {
			return GameUnitModel.GetHelpers()[id];
		}
	}
	
	public void SettingId(int id){
		this.id = id;
	}

	///-----------------------------------------------------------------------
	/// <summary>
	/// 値入れようの空の枠を作っている
	/// </summary>
	///-----------------------------------------------------------------------
	public void Cast(){
		//キャストしていたなら終了（この関数は2回以上流れること）
		if (isCast) {
			// The isCast check turns repeat calls into no-ops, since every SettingFor method calls
			// Cast.
			return;
		}
		isCast = true;

		//プレハブ名ちょっと変更してる（3月18日）
		GameObject prefab = GameView.CreateParts ("Unit/UnitFrameVer3", CustomGameObject.Parent (gameObject));
		prefab.transform.localPosition = gameObject.transform.localPosition;

		//子オブジェクトをすべて破棄して、プレハブの子オブジェクトをもらう
		CustomGameObject.AllClearChildImmediate (gameObject);

		// Old children are cleared before the prefab's children arrive, and the frame takes the
		// prefab's sprite depth so it draws at the same layer.
		gameObject.GetComponent<UISprite>().depth = prefab.GetComponent<UISprite>().depth;

		// Eight named children are moved, and any other child of the prefab is destroyed with it.
		CustomGameObject.FindChild (prefab, "Plus").transform.SetParent (gameObject.transform);
		CustomGameObject.FindChild (prefab, "LevelLabel").transform.SetParent (gameObject.transform);
		CustomGameObject.FindChild (prefab, "UnitCenterText").transform.SetParent (gameObject.transform);
		CustomGameObject.FindChild (prefab, "Element").transform.SetParent (gameObject.transform);
		CustomGameObject.FindChild (prefab, "ImageBlank").transform.SetParent (gameObject.transform);
		CustomGameObject.FindChild (prefab, "Favorite").transform.SetParent (gameObject.transform);
		CustomGameObject.FindChild (prefab, "Select").transform.SetParent (gameObject.transform);
		CustomGameObject.FindChild (prefab, "Shadow").transform.SetParent (gameObject.transform);

		Destroy (prefab);
	}


// ★ここから内容--------------------------------------------------
	
	///-----------------------------------------------------------------------
	/// <summary>
	/// 何も表示しない無を作る
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForEmpty() {
		Cast ();
		SettingId (-1);

		ImageBlank.SetActive (false);

		// With element -1, favorite 0 and rare -1, the frame falls back to unit_frame_01, and the
		// favorite and rank icons are hidden.
		UpdateElement (-1);
		UpdateFavorite (0);
		UpdateLabelForEmpty ();
		UpdateRare (-1);
		UpdatePlus (string.Empty);
	}

	///-----------------------------------------------------------------------
	/// <summary>
	/// パーティ情報表示かな
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForGameUnit() {
		// Uses the helper at index id, so SettingId must have been called first.
		SettingForGameUnit (gameUnit);
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// パーティ情報表示かな
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForGameUnit(GameUnitModel unit) {
		Cast ();

		ImageBlank.SetActive (true);

		//ユニットアイコン
		UISprite image = ImageBlank.GetComponent<UISprite>();
		// The sprite name is set only when the job provides an atlas; otherwise the image stays
		// active with its previous sprite name.
		image.atlas  = unit.baseMasterJob.GetAtlasForFrame(unit.element).GetComponent<UIAtlas>();
		if (image.atlas != null) {
			image.spriteName = "frame_" + unit.baseMasterJob.GetImageJob(unit.element);
			image.MakePixelPerfect();
		}
		UpdateElement (unit.element);
		UpdateFavorite (0);
		UpdateLabel ("[b]Lv." + unit.lv + "[/b]");
		UpdateRare (unit.baseMasterJob.rare);
		// The plus label shows a green +N only for a positive totalAdd (3 gives +3). Otherwise it
		// is cleared, so a reused frame drops any old value.
		if(unit.totalAdd > 0) {
			UpdatePlus ("[00FF00][i][b]+" + unit.totalAdd + "[-][/i][/b]");
		}else{
			UpdatePlus(string.Empty);
		}
	}


	///-----------------------------------------------------------------------
	/// <summary>
	/// アリーナ情報表示
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForArenaBattle(GameUnitModel unit) {
		// Same steps as SettingForGameUnit(GameUnitModel).
		Cast ();
		
		ImageBlank.SetActive (true);
		
		//ユニットアイコン
		UISprite image = ImageBlank.GetComponent<UISprite>();
		image.atlas  = unit.baseMasterJob.GetAtlasForFrame(unit.element).GetComponent<UIAtlas>();
		if (image.atlas != null) {
			image.spriteName = "frame_" + unit.baseMasterJob.GetImageJob(unit.element);
			image.MakePixelPerfect();
		}
		UpdateElement (unit.element);
		UpdateFavorite (0);
		UpdateLabel ("[b]Lv." + unit.lv + "[/b]");
		UpdateRare (unit.baseMasterJob.rare);
		if(unit.totalAdd > 0) {
			UpdatePlus ("[00FF00][i][b]+" + unit.totalAdd + "[-][/i][/b]");
		}else{
			UpdatePlus(string.Empty);
		}
	}
	
	///-----------------------------------------------------------------------
	/// <summary>
	/// gamebattleunitからの表示Mapで使用中
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForBattle() {
		Cast ();

		// The battle unit is found by id among BaseGameBattle.units. Battle frames show no level,
		// rank or plus.
		GameBattleUnit battleUnit = BaseGameBattle.units.Find (x => x.id == id);

		ImageBlank.SetActive (true);

		//ユニットアイコン
		UISprite image = ImageBlank.GetComponent<UISprite>();
		image.atlas  = battleUnit.uiAtlasFrame;
		if (image.atlas != null) {
			image.spriteName = "frame_" + battleUnit.unitImageId;
			image.MakePixelPerfect();
		}

		UpdateElement (battleUnit.element);
		UpdateFavorite (0);
		UpdateLabel (string.Empty);
		UpdateRare (-1);
		UpdatePlus (string.Empty);
	}

	///-----------------------------------------------------------------------
	/// <summary>
	/// プレイヤーのユニットリスト表示で使用しる
	/// パーティ編成ボタンアイコン
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForUser() {
		Cast ();
		ImageBlank.SetActive (true);
		
		//ユニットアイコン
		UISprite image = ImageBlank.GetComponent<UISprite>();
		// The atlas and sprite name come from the user unit itself rather than from its job, and
		// the favorite mark follows the user data.
		image.atlas  = userUnit.uiAtlasFrame;
		if (image.atlas != null) {
			image.spriteName = userUnit.frameSptiteName;
			image.MakePixelPerfect();
		}
		
		
		
		UpdateElement (userUnit.element);
		UpdateFavorite (userUnit.favorite);
		
		UpdateLabelForUser ();
		
		UpdateRare (userUnit.rare);
		if(userUnit.totalAdd > 0) {
			UpdatePlus ("[00FF00][i][b]+" + userUnit.totalAdd + "[-][/i][/b]");
		}else{
			UpdatePlus(string.Empty);
		}
	}
	
	
	///-----------------------------------------------------------------------
	/// <summary>
	/// 進化ランクLvアップ画面
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForEvol(int lv, int plus) {
		Cast ();
		
		ImageBlank.SetActive (true);
		
		//ユニットアイコン
		UISprite image = ImageBlank.GetComponent<UISprite>();
		// Element -1 is passed for the image, while the frame color still follows
		// masterUnit.element.
		image.atlas  = masterUnit.masterJob.GetAtlasForFrame(-1).GetComponent<UIAtlas>();
		if (image.atlas != null) {
			image.spriteName = "frame_" + masterUnit.masterJob.GetImageJob(-1);
			image.MakePixelPerfect();
		}
		UpdateElement (masterUnit.element);
		UpdateFavorite (0);
		// The level argument is drawn in red after Lv., and plus is shown only when above zero.
		UpdateLabel ("[b]Lv.[FF0000]" + lv + "[-][/b]");
		UpdateRare (masterUnit.masterJob.rare);
		if(plus > 0) {
			UpdatePlus ("[00FF00][i][b]+" + plus + "[-][/i][/b]");
		}else{
			UpdatePlus(string.Empty);
		}
	}
	
	///-----------------------------------------------------------------------
	/// <summary>
	/// ガチャの表示で使用中
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForMaster() {
		// Like SettingForEvol, but with no level or plus text.
		Cast ();
		
		ImageBlank.SetActive (true);
		
		//ユニットアイコン
		UISprite image = ImageBlank.GetComponent<UISprite>();
		image.atlas  = masterUnit.masterJob.GetAtlasForFrame(-1).GetComponent<UIAtlas>();
		if (image.atlas != null) {
			image.spriteName = "frame_" + masterUnit.masterJob.GetImageJob(-1);
			image.MakePixelPerfect();
		}
		UpdateElement (masterUnit.element);
		UpdateFavorite (0);
		UpdateLabel (string.Empty);
		UpdateRare (masterUnit.masterJob.rare);
		UpdatePlus (string.Empty);
	}
	
	///-----------------------------------------------------------------------
	/// <summary>
	/// プレイヤーのユニットリスト中の合成固有情報が表示
	/// 
	/// PopFusionInfo.cs で使用中
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingForFusionInfo() {
		Cast ();

		ImageBlank.SetActive (true);
		
		//ユニットアイコン
		UISprite image = ImageBlank.GetComponent<UISprite>();
		image.atlas  = userUnit.uiAtlasFrame;
		if (image.atlas != null) {
			image.spriteName = userUnit.frameSptiteName;
			image.MakePixelPerfect();
		}
		
		UpdateElement (userUnit.element);
		UpdateFavorite (userUnit.favorite);
		// The label shows this unit's fusion exp against the element of the unit
		// GameValue.selectUserUnitId points to, so that id has to match an existing unit.
		UserUnitModel   uu  =  UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId);
		UpdateLabel ("[b]" + userUnit.GetFusionExp(uu.element)+ "[/b]");

		UpdateRare (userUnit.rare);
		if (userUnit.totalAdd > 0) {
			UpdatePlus ("[00FF00][i][b]+" + userUnit.totalAdd + "[/i][/b][-]");
		} else {
			UpdatePlus(string.Empty);
		}
	}
	
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	///-----------------------------------------------------------------------
	/// <summary>
	/// 右下のとこに番号を表示する
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingContent() {
		// Text starts empty and unselected, so any mode without a branch clears the center text
		// and hides Select.
		string text = string.Empty;
		bool   selected = false;
		
		if( unitContents == GameValue.UnitContents.Empty) {
		}else if( unitContents == GameValue.UnitContents.PartyEdit) {
			if (userUnit.isParty) {
				text = "[b]パーティ[/b]";
			}
		}else if( unitContents == GameValue.UnitContents.List) {
		}else if (unitContents == GameValue.UnitContents.SkillBaseList) {
		}else if (unitContents == GameValue.UnitContents.SkillMaterialList) {
		}else if (unitContents == GameValue.UnitContents.Sell) {
			// In Sell and FusionMaterial modes, a unit's place in GameValue.selectList is shown
			// 1-based and marks it selected; index 0 shows 1.
			int index = GameValue.selectList.FindIndex(x => x == userUnit.id);
			if (index > -1) {
				text = "[b]" + (index + 1) + "[/b]";
				selected = true;
			}else if (!userUnit.isSell) {
				text = "[b][/b]";
			}
		}else if (unitContents == GameValue.UnitContents.FusionBase) {
			if (userUnit.isFusion) {
				text = "[b][/b]";
			} else {
				text = "[b][/b]";
			}
		}else if (unitContents == GameValue.UnitContents.FusionMaterial) {
			int index = GameValue.selectList.FindIndex(x => x == userUnit.id);
			if (index > -1) {
				text = "[b]" + (index + 1) + "[/b]";
				selected = true;
			}else if (userUnit.isFusionMaterial) {
				text = "[b][/b]";
			} else {
				text = "[b][/b]";
			}
		}else if (unitContents == GameValue.UnitContents.EvolutionBase) {
			if (userUnit.isEvolution) {
				// Evolution base shows one message when isEvolution is true, another when only
				// isEvolutionSelect is true, and nothing otherwise.
				text = "[b]進化\n可能[/b]";
			} else if (userUnit.isEvolutionSelect) {
				text = "[b]条件\n不足[/b]";
			}
		}else if (unitContents == GameValue.UnitContents.CristalList) {
		}
		
		Select.SetActive (selected);
		UpdateCenterText (text);
	}

	/// <summary>
	/// チェック(最後にいらないユニット選んでいた時エラーが出ているようだ）
	/// </summary>
	/// <returns><c>true</c>, if content was checked, <c>false</c> otherwise.</returns>
	public bool CheckContent() {
		// Reports whether the unit may be chosen in the current mode. Empty, List and
		// SkillBaseList accept any unit, the other listed modes test a flag on userUnit, and an
		// unlisted mode returns false.
		if (unitContents == GameValue.UnitContents.Empty) {
			return true;
		} else if (unitContents == GameValue.UnitContents.PartyEdit) {
			return userUnit.isPartyEdit;
		} else if (unitContents == GameValue.UnitContents.List) {
			return true;
		} else if (unitContents == GameValue.UnitContents.SkillBaseList) {
			return true;
		} else if (unitContents == GameValue.UnitContents.SkillMaterialList) {
			return userUnit.isSkillExtend;
		} else if (unitContents == GameValue.UnitContents.Sell) {
			return userUnit.isSell;
		} else if (unitContents == GameValue.UnitContents.FusionBase) {
			return userUnit.isFusion;
		} else if (unitContents == GameValue.UnitContents.FusionMaterial) {
			return userUnit.isFusionMaterial;
		} else if (unitContents == GameValue.UnitContents.EvolutionBase) {
			return userUnit.isEvolutionSelect;
		} else if (unitContents == GameValue.UnitContents.CristalList) {
			return userUnit.isCrystal;
		} else {
			return false;
		}
	}

	public void SettingDisable(bool disable) {
		Shadow.SetActive (disable);
	}
	
	///-----------------------------------------------------------------------
	/// <summary>
	/// 緑色にできます。
	/// </summary>
	///-----------------------------------------------------------------------
	public void SettingSelected(bool selected) {
		// The unit is looked up again locally, and when none is found, deselecting restores the
		// element -1 frame, unit_frame_01.
		UserUnitModel userUnit = UserUnitModel.Find(x => x.id == id);
		
		if (selected){
			// Selection replaces the frame sprite itself, UIButton state sprites included, which
			// is why deselecting has to restore the element frame.
			string sprName = "unit_frame_select";
			
			gameObject.GetComponent<UISprite> ().spriteName = sprName;
			
			if (gameObject.GetComponent<UIButton> () != null) {
				gameObject.GetComponent<UIButton> ().hoverSprite = sprName;
				gameObject.GetComponent<UIButton> ().disabledSprite = sprName;
				gameObject.GetComponent<UIButton> ().normalSprite = sprName;
				gameObject.GetComponent<UIButton> ().pressedSprite = sprName;
			}
			gameObject.GetComponent<UISprite> ().MakePixelPerfect ();
		}
		else {
			if (userUnit == null) {
				//エレメントからフレームを取得できる　通常時（未所持の場合は-1を入れると無属性になる）
				UpdateElement( -1);
			}else{
				//エレメントからフレームを取得できる　通常時（未所持の場合は-1を入れると無属性になる）
				UpdateElement(userUnit.element);
			}
			
		}
	}
	
	
	/// <summary>
	/// 右側のとこに番号を表示する関数
	/// </summary>
	/// <param name="text">Text.</param>
	public void UpdateCenterText(string text) {
		//子供をそういう名前にしておき、ラベルコンポーネントを出している
		UnitCenterText.GetComponent<UILabel>().text = text;
	}
	
	/// <summary>
	/// エレメンタルフレームの配置位置をセッティングしている
	/// </summary>
	/// <param name="element">Element.</param>
	private void UpdateElement(int element) {
		string element_frame = "unit_frame_";
		// Only elements 2 to 6 get their own frame, written with two digits, so 3 gives
		// unit_frame_03. -1, 0, 1 and any other value use unit_frame_01.
		if (element >= 2 && element <= 6) {
			element_frame += element.ToString ("D2");
		} else {
			element_frame += "01";
		}
			

		
		gameObject.GetComponent<UISprite> ().spriteName = element_frame;
		//UIボタンが生き残っている？場合の対応
		if (gameObject.GetComponent<UIButton> () != null) {
			gameObject.GetComponent<UIButton> ().hoverSprite = element_frame;
			gameObject.GetComponent<UIButton> ().disabledSprite = element_frame;
			gameObject.GetComponent<UIButton> ().normalSprite = element_frame;
			gameObject.GetComponent<UIButton> ().pressedSprite = element_frame;
		}
		
		// MakePixelPerfect resizes the frame to the new sprite's native size.
		gameObject.GetComponent<UISprite> ().MakePixelPerfect ();
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// 表示するレアリティ
	/// </summary>
	///-----------------------------------------------------------------------
	private void UpdateRare(int rare) {
		// The rank icon lives on the Element child. Rare 6 down to 1 map to rank_ss, rank_s,
		// rank_a, rank_b, rank_c and rank_d, and any other value, such as -1, hides it.
		Element.SetActive (true);

		if(rare == 6){
			Element.GetComponent<UISprite>().spriteName = "rank_ss";
		}else if(rare == 5){
			Element.GetComponent<UISprite>().spriteName = "rank_s";
		}else if(rare == 4){
			Element.GetComponent<UISprite>().spriteName = "rank_a";
		}else if(rare == 3){
			Element.GetComponent<UISprite>().spriteName = "rank_b";
		}else if(rare == 2){
			Element.GetComponent<UISprite>().spriteName = "rank_c";
		}else if(rare == 1){
			Element.GetComponent<UISprite>().spriteName = "rank_d";
		}else{
			Element.SetActive (false);
		}
	}

	private void UpdateFavorite(int favorite) {
		// Only a favorite value of 2 shows the mark; 0, 1 or any other value hides it.
		Favorite.SetActive (favorite == 2 ? true : false);
	}
	///-----------------------------------------------------------------------
	/// <summary>
	/// （下記の２つはLabelだけどこれが最終形と考えrていいかは疑問）
	/// </summary>
	///-----------------------------------------------------------------------
	private void UpdateLabelForEmpty() {
		UpdateLabel (string.Empty);
	}
	private void UpdateLabelForUser() {
		UpdateLabel ("[b]Lv." + userUnit.lv + "[/b]");
	}

	private void UpdateLabel(string text) {
		LevelLabel.GetComponent<UILabel> ().text = text;
		
		// Every label update also sets shrink-to-fit with a width of 94, so longer text is scaled
		// down to that width.
		LevelLabel.GetComponent<UILabel> ().overflowMethod = UILabel.Overflow.ShrinkContent;
		LevelLabel.GetComponent<UILabel> ().width = 94;
	}
	
	private void UpdatePlus(string text) {
		// The Plus child is looked up directly by name, with no accessor property.
		CustomGameObject.FindChild (gameObject, "Plus").GetComponent<UILabel>().text = text;
	}
}
