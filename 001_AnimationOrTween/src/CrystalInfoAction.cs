/*
 * Panel showing a unit's crystal stat changes and skills beside a scrolling list of crystals it
 * can equip. Create keeps one instance. Init stores the unit and sets up the label, back button
 * and depth, then UpdateUI draws the stat arrows and the list. books calls
 * UserUnitBookModel.GetPossibleSetCrystal for the unit's element on every access. Rows named
 * Show0, Show1 and so on are reused between refreshes, and surplus rows are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalInfoAction : CommonAction
{
	public static CrystalInfoAction instance;
	private UserUnitModel userUnit;
	public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit)
	{
		// Only one instance is kept. The previous panel is removed before the panel is
		// rebuilt.
		if (instance != null) DestroyImmediate (CrystalInfoAction.instance.gameObject);
		GameObject ret = GameView.CreatePanel ("Crystal/Info", parent, depth);
		instance = ret.AddComponent<CrystalInfoAction> ();
		instance.Init (userUnit);
		instance.UpdateUI ();
		return ret;
	}

	/// <summary>
	/// Queried again on every access, including each loop pass in UpdateList.
	/// </summary>
	private List<UserUnitBookModel> books{
		get { return UserUnitBookModel.GetPossibleSetCrystal (userUnit.element);}
	}

	public void Init(UserUnitModel userUnit) 
	{
		this.userUnit = userUnit;
		DefaultDollAction.CreateNonPartyLabel (TopAnchor, userUnit.id, -230, -210);
		// The back button goes to the Crystal controller's Close.
		UpdateBackButton ("Crystal", "Close");
		InitDepth ();
	}

	public void UpdateUI()
	{
		UpdateUnitInfo ();
		UpdateList ();
	}

	private void UpdateUnitInfo()
	{
		UpdateSt (userUnit.masterJobChara.hp, "StHp");
		UpdateSt (userUnit.masterJobChara.mp, "StMp");
		UpdateSt (userUnit.masterJobChara.atk, "StAtk");
		UpdateSt (userUnit.masterJobChara.def, "StDef");
		UpdateSt (userUnit.masterJobChara.mat, "StMat");
		UpdateSt (userUnit.masterJobChara.mdf, "StMdf");
		UpdateSt (userUnit.masterJobChara.spd, "StSpd");
		// Without a crystalJob the label shows the no-equipment text and the skill list is
		// cleared.
		if (userUnit.crystalJob != null) {
			CustomGameObject.FindChild (TopAnchor, "Info/Label").GetComponent<UILabel> ().text = "[7cf7ff]"+userUnit.crystalJob.name+"[-]";
			var list = new List<string> ();
			foreach (var skill in userUnit.crystalJob.learnSkill) {
				list.Add (skill.name);
			}
			// Skill names are joined one per line.
			CustomGameObject.FindChild (TopAnchor, "Info/SkillDetail").GetComponent<UILabel> ().text = string.Join("\n",list.ToArray());
		} else {
			CustomGameObject.FindChild (TopAnchor, "Info/Label").GetComponent<UILabel> ().text = "装備なし";
			CustomGameObject.FindChild (TopAnchor, "Info/SkillDetail").GetComponent<UILabel> ().text = string.Empty;
		}
	}

	/// <summary>
	/// Each stat has three arrow slots. The sign of value picks up or down sprites, and the
	/// magnitude picks how many show: 3 or more shows all three, 2 hides slot 3, 1 shows only slot
	/// 2, and 0 shows slot 2 with the same sprite. For example, -2 shows down arrows in slots 1 and
	/// 2.
	/// </summary>
	private void UpdateSt(int value, string path)
	{
		// All three slots are enabled first so a refresh undoes slots hidden by an earlier call.
		CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/1").SetActive(true);
		CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/2").SetActive (true);
		CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/3").SetActive (true);
		if (value != 0) {
			var abs = Mathf.Abs (value);
			CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/1").GetComponent<UISprite> ().spriteName = (value <= 0) ? "crystal_states_down":"crystal_states_up";
			CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/2").GetComponent<UISprite> ().spriteName = (value <= 0) ? "crystal_states_down":"crystal_states_up";
			CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/3").GetComponent<UISprite> ().spriteName = (value <= 0) ? "crystal_states_down":"crystal_states_up";
			if (abs == 2) {
				CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/3").SetActive (false);
			} else if(abs == 1) {
				CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/1").SetActive (false);
				CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/3").SetActive (false);
			}
		} else {
			CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/2").GetComponent<UISprite> ().spriteName = "crystal_states_same";
			CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/1").SetActive(false);
			CustomGameObject.FindChild (CustomGameObject.FindChild (TopAnchor,"Info"), "St/"+path+"/3").SetActive(false);
		}
	}

	private void UpdateList()
	{
		
		// childCount is read before any new rows are added, so the hiding loop below covers only
		// indexes that may already exist.
		int count = Objects.transform.childCount;
		for(int i = 0; i < books.Count; i++){
			GameObject createObj = CustomGameObject.FindChild (Objects,"Show"+i);
			// A missing row is generated and named; an existing row is reactivated and refilled
			// with the current book and unit.
			if (createObj == null) 
			{
				createObj = CrystalEquipButtonAction.Generate (Objects,books[i],userUnit,i);
				createObj.name = "Show" + i;
				// Adds UIDragScrollView so dragging a row scrolls the list.
				createObj.AddComponent<UIDragScrollView> ().scrollView = scrollView;
			} else {
				createObj.SetActive (true);
				createObj.GetComponent<CrystalEquipButtonAction>().Setting(books[i],userUnit,i);
				createObj.GetComponent<CrystalEquipButtonAction>().UpdateUI();
			}
			// EndPos is moved on every pass, so it ends at the last row's endPos.
			CustomGameObject.SetPositionY (CustomGameObject.FindChild(ScrollPanel,"EndPos"), createObj.GetComponent<CrystalEquipButtonAction>().endPos);
		}
		// Leftover rows are hidden rather than destroyed so a later refresh with more books can
		// reuse them.
		for(int i = books.Count; i < count; i++){
			GameObject destroyObj = CustomGameObject.FindChild (Objects,"Show"+i);
			if (destroyObj != null) destroyObj.SetActive(false);
		}
		// Runs after EndPos is placed at the last row.
		SettingScroll ();
	}
}
