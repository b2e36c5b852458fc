/*
 * Loads the skill-card selection prefab and attaches its behaviour; Create uses the given parent
 * and resets Y to 0, while CreateForPage uses the battle command window and keeps the prefab's
 * position.
 */
using UnityEngine;

/// <summary>
/// バトル表示 スキルカード選択画面
/// </summary>
public class BattleSkillSelectAction : BaseBattleSkillSelectAction
{
    public static GameObject Create(GameObject parent)
    {
        GameObject obj = GameView.CreateParts("Battle/SkillSelect", parent);
        CustomGameObject.SetPositionY(obj, 0);
        CustomGameObject.AddComponentSafe<BattleSkillSelectAction>(obj);

        return obj;
    }

    public static GameObject CreateForPage()
    {
        GameObject obj = GameView.CreateParts("Battle/SkillSelect", BattleAction.Instance.CommandWindow);
        CustomGameObject.AddComponentSafe<BattleSkillSelectAction>(obj);

        return obj;
    }

}
