/*
 * Builds the dungeon lobby screen as a single static instance and starts quests from it. Create
 * loads the lobby panel, attaches this component and runs Init, PlayBGM, UpdateUI and
 * SettingScroll in that order. CreateInstance makes only a bare, inactive object that carries the
 * component. NextQuestStart finds the open quest for the current section and hands it to the
 * battle controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonLobbyAction : BaseDungeonLobbyAction
{
	public static DungeonLobbyAction instance;

    public static GameObject Create(GameObject parent, int depth)
    {
		// Drops the previous lobby panel before a new one is stored, so the static field never
		// points at a stale screen.
		if (instance != null) DestroyImmediate(instance.gameObject);

		GameObject gameObject = GameView.CreatePanel("Dungeon/Lobby", parent, depth);
		instance = gameObject.AddComponent<DungeonLobbyAction>() as DungeonLobbyAction;

		instance.Init();
        instance.PlayBGM();
        instance.UpdateUI();
		instance.SettingScroll();

        return gameObject;
    }
	
	/** NEW 休息所のインスタンス化 */
    public static GameObject CreateInstance(GameObject parent, int depth)
    {
        if (instance != null) DestroyImmediate(instance.gameObject);

        GameObject gameObject = new GameObject("Dungeon/Lobby");
        CustomGameObject.SetParent(gameObject, parent);

        instance = gameObject.AddComponent<DungeonLobbyAction>() as DungeonLobbyAction;

        // None of the setup that Create runs (Init, BGM, UI, scroll) happens here, and the object
        // starts inactive.
        gameObject.SetActive(false);

        return gameObject;
    }

	/** 次のクエストを開始☆ */
    public void NextQuestStart()
    {
        // If no open quest matches nowSection, nothing is started.
        MasterQuestModel currentQuest = opens.Find(x => x.section == nowSection);
        if (currentQuest != null)
        {
            // The coroutine runs on GameCore rather than on this component, so it is not stopped
            // when this lobby object is deactivated or destroyed.
            GameCore.instance.StartCoroutine(QuestStart(currentQuest));
        }
    }

	protected override IEnumerator QuestStart(MasterQuestModel param)
	{
		GameCore.instance.ActiveClick(false);
		
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(param));

		yield return null;
	}
}
