/*
 * Shows reward details for a co-op event: the boss figure from the event's troops, and the host
 * and damage reward lists as drop buttons. Create adds the component through AddComponentSafe.
 * Init(coopEvent) stores the event and calls SingleMode before the base Init, then UpdateUI fills
 * the boss slot and the reward slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoopInfoWindowAction : CommonWindowAction
{
    CoopMasterEventModel coopEvent;

    public static GameObject Create(GameObject parent, int depth, CoopMasterEventModel coopEvent)
    {
        GameObject panel = GameView.CreatePanel("Coop/CoopInfoWindow", parent, depth);
        CoopInfoWindowAction action = CustomGameObject.AddComponentSafe<CoopInfoWindowAction>(panel);
        action.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        action.Init(coopEvent);
        action.UpdateUI();
        action.PlayWindow();
        return panel;
    }

    protected override string title
    {
        get { return "報酬詳細"; }
    }

    protected override string detail
    {
        // The body text comes straight from the event, so coopEvent must be set before this is
        // read.
        get { return coopEvent.rewardDetailText; }
    }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void Init(CoopMasterEventModel coopEvent)
    {
        this.coopEvent = coopEvent;
        SingleMode();
        Init();
    }

    public void UpdateUI()
    {
        BossInfo();
        DungeonInfo();
    }

    void BossInfo()
    {
        GameObject posObj = CustomGameObject.FindChild(Window, "BossInfo");
        // Each step returns quietly when the prefab lacks the node or the event has no enemy,
        // leaving the slot empty.
        if (posObj == null) return;
        MasterEnemyModel masterEnemy = coopEvent.troopsEnemy();
        if (masterEnemy == null) return;
        GameObject unitPositionObj = CustomGameObject.FindChild(posObj, "UnitPos");
        // The two zeros are passed to CreateCoop as they are.
        MasterUnitDollAction.CreateCoop(unitPositionObj, masterEnemy.masterUnit, 0, 0);
    }

    void DungeonInfo()
    {
        GameObject posInfoObj = CustomGameObject.FindChild(Window, "ScrollPanel/Info");
        if (posInfoObj == null) return;
        List<GameRewardModel> hpReward = coopEvent.hostRewardList;

        for (int i = 0; i < hpReward.Count; i++)
        {
            // Slot names are 1-based with a "0" prefix: index 0 maps to ButtonDropPos01 and index
            // 8 to ButtonDropPos09, while index 9 would look up ButtonDropPos010. A reward whose
            // slot is not found is skipped.
            GameObject pos = CustomGameObject.FindChild(posInfoObj, "Challenge/ButtonDropPos0" + (i + 1));
            if (pos == null) continue;
            ButtonDropAction.Create(pos, hpReward[i]);
        }

        List<GameRewardModel> damageReward = coopEvent.damageRewardList;
        for (int i = 0; i < damageReward.Count; i++)
        {
            // Damage rewards use the same numbering under the Damage node, independent of the host
            // rewards.
            GameObject pos = CustomGameObject.FindChild(posInfoObj, "Damage/ButtonDropPos0" + (i + 1));
            if (pos == null) continue;
            ButtonDropAction.Create(pos, damageReward[i]);
        }
    }

    public override void ActionNG()
    {
        // The window is destroyed directly instead of calling base.ActionNG.
        Destroy(gameObject);
    }
}
