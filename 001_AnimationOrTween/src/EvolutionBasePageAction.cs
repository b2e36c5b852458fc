/*
 * Unit list page for choosing the base unit to evolve. Create builds the shared unit page, sets
 * the global selectUserUnitId to -1 and selectList to a new empty list, then runs UpdateUI.
 * UpdateUI hides the party area and fills the page. Each entry is an EvolutionBaseDollAction.
 * Picking a unit whose isEvolutionSelect is true records its id globally and opens the evolution
 * info screen; other units do nothing.
 */
using System.Collections.Generic;
using UnityEngine;


public class EvolutionBasePageAction : UnitPageCommonAction
{
	/// <summary>
	/// Declared new, so it hides the base Create and is reached only when called through this type.
	/// </summary>
	public new static GameObject Create(GameObject parent, int depth)
    {
        EvolutionBasePageAction comp = null;
        GameObject obj = GameView.CreateUIPanel<EvolutionBasePageAction>("Unit/UnitPage", parent, -1);
        comp = obj.GetComponent<EvolutionBasePageAction>();
        comp.InitDepth();

        GameValue.selectUserUnitId = -1;
        GameValue.selectList = new List<int>();

        comp.UpdateUI();
        return obj;
	}

	protected override string prefix { get { return "evolution_base_unit";} }
	protected override string detail { get { return "進化素材を使用し、ユニットを進化させます\n条件：最大Lvのユニット(上限開放されたLvは含みません)";} }

	public void UpdateUI()
	{
		Party.SetActive(false);
		UpdateDetailAndButtonWindow();
		UpdateNowPageList();
		InitPage();
		InitDepth();
	}

	public override void ActionDetailAndButtonWindow()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().TutorialFarst());
	}

	public override GameObject CreateData(int id, int index)
	{
		// Entries are named UnitN by their index on the page.
		GameObject top = EvolutionBaseDollAction.Create(GetUnitPanel(index), id, 0, 0, true);
		top.name = "Unit" + index;

		return top;
	}

	public override void LoadData(GameObject obj, int id)
	{
		obj.GetComponent<EvolutionBaseDollAction>().Load(id);
	}

	public override void ActionUnitSelect(object param)
	{
		UserUnitModel userUnit = param as UserUnitModel;

		// Units not marked for evolution leave the global selection unchanged.
		if (userUnit.isEvolutionSelect)
		{
			GameValue.selectUserUnitId = userUnit.id;

			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Info());
		}
	}

	public override string GetTitleName()
	{
		return "進化 ベース選択";
	}

	public override string GetBackContollerName()
	{
		return "Unit";
	}

	public override string GetBackMethodName()
	{
		return "Top";
	}
}
