/*
 * Builds a paged notice of the dungeons and towns unlocked by the dungeon just cleared, with one
 * page per unlocked entry, and the NG button pages through them. Create destroys the panel and
 * returns null when nothing was unlocked. Init reads the cleared dungeon id from GameWorld and
 * then resets GameWorld's cleared id, last challenged dungeon and first-clear flag.
 */
using UnityEngine;

using System.Collections.Generic;

public class ReleaseWorldWindowAction : CommonWindowAction 
{
	/// <summary>
	/// The page of details now shown; ActionNG advances it.
	/// </summary>
	protected int index = 0;
	private int condId = -1;
	protected List<string> details = new List<string>();
	
	public static GameObject Create(GameObject parent, int depth)
	{
		var obj = GameView.CreatePanel("Window/Warning", parent, depth);
		obj.AddComponent<ReleaseWorldWindowAction>();
		obj.GetComponent<ReleaseWorldWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<ReleaseWorldWindowAction>().Init();
		// No unlocked entries means no window: the panel is destroyed at once and the caller gets
		// null.
		if (obj.GetComponent<ReleaseWorldWindowAction>().isWindow == false)
		{
			DestroyImmediate(obj);
			return null;
		}
		
		obj.GetComponent<ReleaseWorldWindowAction>().UpdateUI();
		obj.GetComponent<ReleaseWorldWindowAction>().PlayWindow();
		//SE
		SoundManager.Instance.PlaySE(9);
		return obj;
	}
	
	protected List<MasterDungeonModel> releases { get { return MasterDungeonModel.FindAll (x => x.conditionId == condId); } }
	
	public bool isWindow { get { return details.Count > 0; } }
	
	protected override string title { get { return "クエスト"; } }
	protected override string detail { get { return string.Empty; } }

	public override void Init ()
	{
		base.Init (); 
		condId = GameWorld.clearDungeonId;
		SingleMode();
		foreach (var it in releases)
		{
			var str = string.Empty;
			// The world line is added only when no dungeon was last challenged or it belongs to a
			// different world.
			if (GameWorld.lastChallengeDungeon == null ||  GameWorld.lastChallengeDungeon.masterWorldId != it.masterWorldId)
			{
				str += "ワールド　[FFFF00]" + it.masterWorld.name + "[-]\n";
				str += "\n";
			}
			str += "ダンジョン　[FFFF00]" + it.name + "[-]\n";
			str += "\n";
			str += "が開放されました！";
			details.Add(str);
		}
		
		
		// Towns whose rank condition is this cleared dungeon also get a page each.
		foreach (var it in MasterTownModel.FindAll (x => x.needType == (int)GameEnum.COND_CATEGORY2.CATEGORY2_DUNGEON_RANK && x.needRank == condId))
		{
			var str = string.Empty;
			str += "町　[FFFF00]" + it.name + "[-]\n";
			str += "\n";
			str += "が開放されました！";
			details.Add(str);
		}

		// Clears the shared clear state once the pages are built.
		GameWorld.clearDungeonId = -1;
		GameWorld.lastChallengeDungeon = null;
		GameWorld.isFirstClear = false;
	}

	
	public void UpdateUI()
	{
		CustomGameObject.FindChild (Window, "Detail").GetComponent<UILabel>().text = details[index];
		// 次のページがあれば Text を次へ にする
		if (details.Count > index + 1) {
			CustomGameObject.FindChild (Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "次へ";
		} else {
			CustomGameObject.FindChild (Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		}
	}
	
	public override void ActionNG()
	{
		index++;
		// Moving past the last page closes the window.
		if (details.Count > index) {
			UpdateUI();
		}else {
			Destroy(gameObject);
		}
	}
}
