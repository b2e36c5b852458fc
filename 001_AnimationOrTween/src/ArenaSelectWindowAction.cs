/*
 * Builds two kinds of arena menu buttons from prefab parts: one button per battle rank, and one
 * per rival loaded for a rank. Each Generate instantiates the part, attaches the component, and
 * calls Setting and then UpdateUI. UpdateUI places the button in a vertical stack and wires its
 * click to Action, which starts an ArenaController coroutine on GameCore.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class RankSelectButtonAction : CommonObjectAction
{
	/// <summary>
	/// Rank number shown on the label and passed to LoadRivals when the button is clicked.
	/// </summary>
	private
	int rank = 0;
	
	public static GameObject Generate(GameObject parent, int rank, int line)
	{
		GameObject temp = GameView.CreateParts("Button/MenuButton", parent);
		temp.AddComponent<RankSelectButtonAction>();
		// Setting must run before UpdateUI, because UpdateUI reads rank and line.
		temp.GetComponent<RankSelectButtonAction>().Setting(rank, line);
		temp.GetComponent<RankSelectButtonAction>().UpdateUI();
		return temp;
	}

	public override int startPos 
	{
		get {return 290;}
	}

	public void Setting(int rank,int line)
	{
		this.rank = rank;
		this.line = line;
	}
	
	public void UpdateUI()
	{
		CustomGameObject.FindChild(this.gameObject,"Label").GetComponent<UILabel>().text = "バトルランク" + rank.ToString();
		CustomGameObject.SetPositionY(gameObject, startPos - line * (height+10));
		GameView.UpdateButtonAction(this.gameObject, Action, 1);
	}
	
	
	public void Action()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadRivals(rank));
	}

}

public class RivalButtonAction : CommonObjectAction
{
	public static GameObject Generate(GameObject parent,object jsonData,int index)
	{
		GameObject temp = GameView.CreateParts("Arena/ButtonRival", parent);
		temp.AddComponent<RivalButtonAction>();
		temp.GetComponent<RivalButtonAction>().Setting(jsonData,index);
		temp.GetComponent<RivalButtonAction>().UpdateUI();
		return temp;
	}
	
	public override int startPos 
	{
		get {return 250;}
	}

	private int index = -1;
	private JsonObject rival;
	[SerializeField]
	int unitPosX=-230;
	[SerializeField]
	int unitPosY=0;

	public void Setting(object jsonData, int index)
	{
		// The raw JSON is wrapped once here and kept, so UpdateUI and Action both read the same
		// rival.
		rival = new JsonObject(jsonData);
		this.index = index;
	}
	
	public void UpdateUI()
	{
		List<GameUnitModel> unitLists = new List<GameUnitModel>();
		int avgLv = 0;
		int unitCount = 0;
		foreach(object unit in rival.GetList("user_arena_unit_list"))
		{
			GameUnitModel model = new GameUnitModel(unit);
			unitLists.Add(new GameUnitModel(unit));
			unitCount++;
			// Levels are summed here and then divided by the unit count with integer division, so
			// levels 10 and 11 display as 10.
			avgLv += model.lv;
		}

		CustomGameObject.FindChild(this.gameObject,"PlayerName").GetComponent<UILabel>().text = string.Format("{0}",rival.GetString("user_name"));
		CustomGameObject.FindChild(this.gameObject,"AveLv").GetComponent<UILabel>().text = "パーティ平均Lv." + (avgLv/unitCount);
		CustomGameObject.FindChild(this.gameObject,"Rank").GetComponent<UILabel>().text = "プレイヤーランク" + rival.GetInt("lv");

		// Only the first unit in the list is drawn as a doll on the button, at the serialized
		// offset.
		GameUnitDollBaseAction.Create(this.gameObject, unitLists[0], unitPosX, unitPosY);
		CustomGameObject.SetPositionY(gameObject, startPos - index * (height + 10));
		GameView.UpdateButtonAction(this.gameObject, Action, 1);
	}
	
	public void Action()
	{
		// The chosen rival is stored in GameValue before the confirm coroutine starts.
		GameValue.selectRival = rival;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankBattleConfirm());
	}
	
}
