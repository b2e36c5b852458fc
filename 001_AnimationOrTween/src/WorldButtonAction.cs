/*
 * Drives one world banner in the normal world list. Generate instantiates the prefab, attaches
 * this component and stores the world and its row, then draws it. Tapping the banner stores the
 * world's id in GameValue.selectWorld and opens the dungeon list, which reads that value to find
 * its world.
 */
using UnityEngine;

public class WorldButtonAction : CommonObjectAction {
    //ワールドのマスターデータ
    private MasterWorldModel masterWorld;
	
	public static GameObject Generate(GameObject parent, MasterWorldModel masterWorld, int line){
		GameObject obj = GameView.CreateParts("World/ButtonWorld", parent);  
		obj.AddComponent<WorldButtonAction>();
		obj.GetComponent<WorldButtonAction>().Setting(masterWorld,line);
		obj.GetComponent<WorldButtonAction>().UpdateUI();
		return obj;
	}

    /// <summary>
    /// 値を設定する
    /// </summary>
    /// <param name="masterWorld"></param>
	public void Setting(MasterWorldModel masterWorld, int line){
		this.masterWorld = masterWorld;
		this.line = line;
	}

    /// <summary>
    /// UIの表示更新
    /// </summary>
    public void UpdateUI()
    {
        CustomGameObject.FindChild(this.gameObject, "Name").GetComponent<UILabel>().text = masterWorld.name;
        CustomGameObject.FindChild(this.gameObject, "Detail").GetComponent<UILabel>().text = masterWorld.detail;
        // The Clear and New badges follow the world's flags each time UpdateUI runs.
        CustomGameObject.FindChild(this.gameObject, "Clear").SetActive(masterWorld.isClear);
        CustomGameObject.FindChild(this.gameObject, "New").SetActive(masterWorld.isNew);

        string campaignString = this.masterWorld.campaignLabel;
        if (!CustomString.IsNullOrEmpty(campaignString))
        {
            // The campaign label is switched on only when there is text; otherwise it stays as the
            // prefab left it.
            CustomGameObject.FindChild(this.gameObject, "Campaign").SetActive(true);
        }
        CustomGameObject.FindChild(this.gameObject, "Campaign").GetComponent<UILabel>().text = campaignString;

        // Rows are spaced height plus 10 apart, so row 1 with height 120 sits at startPos - 130.
        CustomGameObject.SetPositionY(this.gameObject, startPos - (line) * (height + 10));
        GameView.UpdateButtonAction (this.gameObject, new GameCore.Callback(Action), 1);
    }
	
	public void Action()
    {
        // Must run before Dungeon loads, since DungeonListAction finds its world through
        // GameValue.selectWorld.
        GameValue.selectWorld = this.masterWorld.id;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Dungeon());
	}
}
