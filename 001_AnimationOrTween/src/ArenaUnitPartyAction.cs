/*
 * Shows a ranked player's arena party in the shared unit status screen, with the editing controls
 * hidden. Create takes the component that is already on the UnitStatus part, enables it and gives
 * it the ranking data. Start then hides the buttons and arrows and fills the party dolls, the
 * leader skill, and the status, equipment and skill tabs. It does this through overrides that each
 * read the unit list from that data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaUnitPartyAction : UnitPartyActionEx
{
	/// <summary>
	/// Ranking data for the displayed player; every tab override takes its units and leader from
	/// here.
	/// </summary>
	private RankingDataModel.UserRankingDatas datas;

	public static ArenaUnitPartyAction Create(GameObject parent, RankingDataModel.UserRankingDatas datas)
	{
		GameObject	unit_party_gobj = GameView.CreateParts("Unit/UnitStatus", parent);
		ArenaUnitPartyAction	instance = unit_party_gobj.GetComponent<ArenaUnitPartyAction>();
		instance.enabled	= true;
		// Start reads datas, so Create assigns it right after fetching the component.
		instance.datas = datas;
		return instance;
	}

	private GameObject EditButton
	{
		get { return CustomGameObject.FindChild(this.gameObject, "EditButton1"); }
	}

	private GameObject EquipButton
	{
		get { return CustomGameObject.FindChild(this.gameObject, "EquipButton1"); }
	}

	private GameObject PartyCountObj
	{
		get { return CustomGameObject.FindChild(this.gameObject, "Count"); }
	}

	/// <summary>
	/// These empty overrides keep the base class's destroy and per-frame logic from running for
	/// this display-only view.
	/// </summary>
	protected override void OnDestroy()
	{

	}

	public override void Update()
	{

	}

	protected override void Start()
	{
		// The edit, equip, paging arrow and party count objects are hidden because this screen
		// only displays the ranking party.
		EditButton.SetActive(false);
		EquipButton.SetActive(false);
		ArrowRObj.SetActive(false);
		ArrowLObj.SetActive(false);
		PartyCountObj.SetActive(false);
		InitSkillTab();
		UpdateTab(1);
		UpdateParty();
		UpdateTabAll();
	}

	protected override void UpdatePartyUnit()
	{
		List<GameUnitModel> unit_model_list	= datas.GetUnitList();
		
		for(int now = 0; now < unit_model_list.Count; now++)
		{
			GameUnitModel model	= unit_model_list[now];
			int				num = (now + 1);
			GameObject	pos	= CustomGameObject.FindChild(Party, "UnitPos/UnitDoll" + num);
			GameObject	unit= CustomGameObject.FindChild(pos , "Unit" + num);

			// A doll is reused when found by name; a new doll is named Unit+num so that later
			// calls reload it instead of creating a duplicate. Index 0 maps to UnitDoll1/Unit1.
			if(unit == null)
			{
				// 新規生成
				unit = GameUnitDollAction.Create(pos, model, 0, 0);
				unit.name	= "Unit" + num;
			}
			else
			{
				// 更新
				unit.GetComponent<GameUnitDollAction>().Load(model);
			}
		}
	}

	protected override void UpdateStatusTab()
	{
		if(leaderSkill != null)
		{
			leaderSkill.UpdateLeaderSkill(datas.LeaderUnit());
		}

		if(statusUnitObjs.Length <= 0)
		{
			return;
		}

		List<GameUnitModel> unit_model_list	= datas.GetUnitList();
		
		// Slots are filled by list position, so statusUnitObjs needs at least as many entries as
		// the unit list.
		for(int now = 0; now < unit_model_list.Count; now++)
		{
			GameUnitModel model	= unit_model_list[now];
			statusUnitObjs[now].SetStatus(model);
		}

	}

	protected override void UpdateEquipTab()
	{
		int	tab_unit_count	= equipUnits.Length;

		if(tab_unit_count <= 0)
		{
			return;
		}

		List<GameUnitModel> unit_model_list	= datas.GetUnitList();
		
		// Same positional rule: equipUnits needs an entry for each unit in the list.
		for(int now = 0; now < unit_model_list.Count; now++)
		{
			GameUnitModel model	= unit_model_list[now];
			equipUnits[now].UpdateEquip(model);
		}
	}

	protected override void UpdateSkillTab()
	{
		// Unlike the other tab arrays, skillActs is checked for null before its length is read.
		if(skillActs == null)
		{
			return;
		}

		int	tab_unit_count	= skillActs.Length;

		if(tab_unit_count <= 0)
		{
			return;
		}

		List<GameUnitModel> unit_model_list	= datas.GetUnitList();
		
		for(int now = 0; now < unit_model_list.Count; now++)
		{
			GameUnitModel model	= unit_model_list[now];
			skillActs[now].UpdateSkill(model);
		}
	}
}
