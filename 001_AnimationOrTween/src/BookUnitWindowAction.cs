/*
 * Read-only book page for a master unit. Create builds "Book/BookUnitConfirm". Init(unit) stores
 * the unit before Init, because title and detail read it, then SingleMode leaves the close button.
 * UpdateUI places the unit doll and lists learnable skill names. It fills two stat blocks, raw
 * stats at the normal level cap and stats times 1.6 at the extended cap. It then fills the leader
 * and passive skill text, the profile, and the rank and element icons. ActionNG destroys the
 * window.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookUnitWindowAction : CommonWindowAction {
	
	public static GameObject Create(GameObject parent, int depth, MasterUnitModel unit){
		GameObject gameObject = GameView.CreatePanel("Book/BookUnitConfirm", parent, depth);
		gameObject.AddComponent<BookUnitWindowAction>();

		gameObject.GetComponent<BookUnitWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		gameObject.GetComponent< BookUnitWindowAction >().Init(unit);
		gameObject.GetComponent< BookUnitWindowAction >().UpdateUI();
		gameObject.GetComponent< BookUnitWindowAction >().PlayWindow();

		return gameObject;
	}

	/// <summary>
	/// Null until Init(unit) runs. Title, detail and UpdateUI all read it.
	/// </summary>
	MasterUnitModel unit;

	/// <summary>
	/// For example, bookId 12 gives "ID.12 " followed by the name in yellow through NGUI colour
	/// markup.
	/// </summary>
	protected override string title { get { return "ID." + unit.bookId + " [FFFF00]" + unit.name; } }
	protected override string detail { get { return unit.masterJob.detail; } }

	public void Init(MasterUnitModel unit){
		this.unit = unit;
		Init();
		SingleMode();
	}
	
	protected override string buttonTextNG { get { return "閉じる"; } }

	public void UpdateUI(){
		UpdateUnitDoll();

		//スキル表示
		List<string> nameList = new List<string>();
		foreach(var e in unit.masterJob.learnSkill){
			nameList.Add(e.name);
		}
		// Names are joined one per line. An empty learnSkill list leaves the label blank.
		CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>().text = string.Join("\n", nameList.ToArray());

		UnityEngine.GameObject gp = CustomGameObject.FindChild(Window, "GrowParam");
		// For example, normalLvMax 50 puts "Lv50" before the suffix.
		CustomGameObject.FindComponent<UILabel>(gp, "LvMax").text = "Lv" + unit.normalLvMax + "のとき";
		UpdateStatusRank(CustomGameObject.FindChild(gp, "HpParam/Value"), unit.hp, true);
		UpdateStatusRank(CustomGameObject.FindChild(gp, "MpParam/Value"), unit.mp);
		UpdateStatusRank(CustomGameObject.FindChild(gp, "AtkParam/Value"), unit.atk);
		UpdateStatusRank(CustomGameObject.FindChild(gp, "DefParam/Value"), unit.def);
		UpdateStatusRank(CustomGameObject.FindChild(gp, "SpdParam/Value"), unit.spd);
		UpdateStatusRank(CustomGameObject.FindChild(gp, "MatParam/Value"), unit.mat);
		UpdateStatusRank(CustomGameObject.FindChild(gp, "MdfParam/Value"), unit.mdf);

		UnityEngine.GameObject gp2 = CustomGameObject.FindChild(Window, "GrowParam02");
		// The shown level is the sum of both caps. For example, 50 + 20 gives "Lv70".
		CustomGameObject.FindComponent<UILabel>(gp2, "LvLimit").text = "Lv" + (unit.normalLvMax + unit.extendLvMax) + "のとき";
		// The 1.6 factor is floored. For example, hp 1234 gives 1974.4, which shows as 1974.
		UpdateStatusRank(CustomGameObject.FindChild(gp2, "HpParam/Value"), Mathf.FloorToInt(unit.hp * 1.6f), true);
		UpdateStatusRank(CustomGameObject.FindChild(gp2, "MpParam/Value"), Mathf.FloorToInt(unit.mp * 1.6f));
		UpdateStatusRank(CustomGameObject.FindChild(gp2, "AtkParam/Value"), Mathf.FloorToInt(unit.atk * 1.6f));
		UpdateStatusRank(CustomGameObject.FindChild(gp2, "DefParam/Value"), Mathf.FloorToInt(unit.def * 1.6f));
		UpdateStatusRank(CustomGameObject.FindChild(gp2, "SpdParam/Value"), Mathf.FloorToInt(unit.spd * 1.6f));
		UpdateStatusRank(CustomGameObject.FindChild(gp2, "MatParam/Value"), Mathf.FloorToInt(unit.mat * 1.6f));
		UpdateStatusRank(CustomGameObject.FindChild(gp2, "MdfParam/Value"), Mathf.FloorToInt(unit.mdf * 1.6f));

		CustomGameObject.FindComponent<UILabel>(gp2, "Star/Label").text = MasterDefineModel.GetPowerUpCountMax().ToString();

		//リーダースキル
		MasterSkillModel leadSkill = unit.leaderSkill;
		// Placeholder text used when the unit has no leader skill, and reused below for the
		// passive skill.
		string detail = "なし";
		if(leadSkill != null) {
			detail = leadSkill.detail;
		}
		CustomGameObject.FindComponent<UILabel>(Window, "ReaderSkill/ReaderSkillDetail").text = detail;

		//パッシブスキル
		MasterSkillModel passive = unit.passiveSkill;
		detail = "なし";
		if(passive != null) {
			detail = passive.detail;
		}
		CustomGameObject.FindComponent<UILabel>(Window, "PassiveSkill/PassiveSkillDetail").text = detail;

		// this.detail is the job detail property, not the local skill text above.
		CustomGameObject.FindComponent<UILabel>(Window, "Profile/Detail").text = this.detail;

		UISpriteCustom.ChangeSprite(CustomGameObject.FindComponent<UISprite>(Window, "Rank/RankIcon"), unit.rankSpriteName());
		CustomGameObject.FindComponent<UILabel>(Window, "Attribute/AttributeLabel").text = unit.elementName();
		UISpriteCustom.ChangeSprite(CustomGameObject.FindComponent<UISprite>(Window, "Attribute/AttributeIcon"), unit.elementSpriteName());
	}
	
	private void UpdateUnitDoll() {
		// The doll is placed at 0,0 under UnitPosition. Book mode is set only if the component is
		// found.
		UnityEngine.GameObject unitDoll = MasterUnitDollAction.Create(CustomGameObject.FindChild(Window, "UnitPosition"), unit, 0, 0);
		
		MasterUnitDollAction unitDollAction = unitDoll.GetComponent<MasterUnitDollAction>();
		
		if (unitDollAction != null){
			unitDollAction.SetBookDetail();
		}
	}
	
	/// <summary>
	/// The sign of value picks up or down sprites and its magnitude picks the icon count. For
	/// example, -2 shows two down icons at x 30 and 50, 1 shows only the middle one at 40, 3 or
	/// more shows all three at 20, 40 and 60, and 0 shows the middle "same" icon.
	/// </summary>
	private void UpdateSt(int value, string path){
		CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(true);
		CustomGameObject.FindChild(Window, "St/" + path + "/2").SetActive(true);
		CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(true);
		if (value != 0){
			int dispWing = Mathf.Abs(value);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/1"), 20f);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/2"), 40f);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/3"), 60f);
			
			CustomGameObject.FindChild(Window, "St/" + path + "/1").GetComponent<UISprite>().spriteName = value <= 0 ? "crystal_states_down" : "crystal_states_up";
			CustomGameObject.FindChild(Window, "St/" + path + "/2").GetComponent<UISprite>().spriteName = value <= 0 ? "crystal_states_down" : "crystal_states_up";
			CustomGameObject.FindChild(Window, "St/" + path + "/3").GetComponent<UISprite>().spriteName = value <= 0 ? "crystal_states_down" : "crystal_states_up";
			if (dispWing == 2){
				CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/1"), 30f);
				CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "St/" + path + "/2"), 50f);
				CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
			}else if (dispWing == 1){
				CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(false);
				CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
			}
		}else{
			CustomGameObject.FindChild(Window, "St/" + path + "/2").GetComponent<UISprite>().spriteName = "crystal_states_same";
			CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(false);
			CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
		}
	}
	
	public override void ActionNG(){
		Destroy(this.gameObject);
	}

	private void UpdateStatusRank(GameObject gameObject, int val, bool isHigh = false){
		// Writes the number as plain text. For example, 1974 shows "1974".
		UILabel l = gameObject.GetComponent<UILabel>();
		l.text = val.ToString();
	}
}
