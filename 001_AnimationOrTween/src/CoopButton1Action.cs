/*
 * Builds one cooperative-play event button from a CoopMasterEventModel and handles taps on it.
 * Generate creates the Coop/Button1 parts, attaches this component, stores the event through
 * Setting and then calls UpdateUI. UpdateUI fills the labels, wires the detail button and chooses
 * between the challenge action and a warning that lists the conditions. Action allows a challenge
 * only below the battle-history limit and with enough CP, and can offer a stone-paid CP recovery
 * before moving on to the confirmation screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//================================================================================================
// 
/// <summary>
/// 協力プレイのイベントボタン表示処理
/// </summary>
//
//================================================================================================
public class CoopButton1Action : CommonObjectAction
{
    private CoopMasterEventModel coop;

    public static GameObject Generate(GameObject parent, CoopMasterEventModel coop)
    {
        GameObject gameObject = GameView.CreateParts("Coop/Button1", parent);
        // Returns null when the parts could not be created, so callers must check the result.
        if(gameObject == null) return null;
        gameObject.AddComponent<CoopButton1Action>();
        gameObject.GetComponent<CoopButton1Action>().Setting(coop);
        gameObject.GetComponent<CoopButton1Action>().UpdateUI();

        return gameObject;
    }

    public void Setting(CoopMasterEventModel coop)
    {
        this.coop = coop;
    }

    /// <summary>
    /// Layout values supplied to the base class.
    /// </summary>
    public override int margin { get { return 20; } }
    public override int topHideY { get { return 768; } }

    /// <summary>
    /// Returns every event, read fresh on each access.
    /// </summary>
    public List<CoopMasterEventModel> coopMasterEvents { get { return CoopMasterEventModel.FindAll(x => true); } }
    public static CoopGameHistoryModel activeMyHistory { get { return CoopMasterEventModel.activeMyHistory; } } // 自分の戦闘情報

    public void UpdateUI()
    {
        CustomGameObject.FindChild(gameObject, "Title").GetComponent<UILabel>().text = CustomString.ToWhite(coop.title);
        CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = CustomString.ToWhite("所要時間　" + XDate.ConvertTime2TimeText2(coop.time));
        // Uses the first host reward, so the event needs at least one entry in hostRewardList.
        CustomGameObject.FindChild(gameObject, "RewardDetail").GetComponent<UILabel>().text = CustomString.ToWhite("挑戦者レア報酬：" + coop.hostRewardList[0].displayName);
        CustomGameObject.FindChild(gameObject, "Entry").GetComponent<UILabel>().text = CustomString.ToWhite("参加可能人数：" + coop.maxEntries + "人");
        CustomGameObject.FindChild(gameObject, "CpUse").GetComponent<UILabel>().text = CustomString.ToWhite("消費CP：" + coop.cp);
        CustomGameObject.FindChild(gameObject, "Detail3").GetComponent<UILabel>().text = CustomString.ToWhite("※報酬の内容はランダムです。");

        // The detail button opens the event info window whether or not the event can be
        // challenged.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "DetailBtn"), delegate() {
            CoopInfoWindowAction.Create(GameCore.instance.Main, 50000, coop);

        }, GameAudioController.eAudioClipType.SystemButton);

        // Challengeable events run Action on tap; other events are greyed out, and a tap shows the
        // challenge conditions instead.
        if (coop.isChallenge) {
            GameView.UpdateButtonAction(gameObject, Action, GameAudioController.eAudioClipType.SystemButton);
        } else {
            GameView.UpdateAllColor(gameObject, Color.gray);
            GameView.UpdateButtonAction(gameObject, delegate(){
                string detail = "挑戦条件\n\n" + UserModel.GetConditionInfo (coop.conditionType, coop.conditionId);
                WarningAction.Create("挑戦できません",detail);
            }, GameAudioController.eAudioClipType.SystemButton);
        }

        List<MasterEnemyModel> troopsList = coop.troopsEnemyList();
        // The first troop enemy's unit is drawn in UnitFrame and greyed for events that can't be
        // challenged; an empty list or a null first entry leaves the frame empty.
        if (troopsList.Count > 0) {
            MasterEnemyModel masterEnemy = troopsList[0];
            if (masterEnemy != null) {
                MasterUnitModel masterUnit = masterEnemy.masterUnit;

                // キャラと属性アイコン
                GameObject element = MasterUnitDollAction.CreateCoop(CustomGameObject.FindChild(gameObject, "UnitFrame"), masterUnit);
                MasterUnitDollAction unitDollAction_ = element.GetComponent<MasterUnitDollAction>();
                if (unitDollAction_ != null && !coop.isChallenge) {
                    unitDollAction_.SetNotActiveColor ();
                }
            }
        }
    }

    public void Action()
    {
        // 戦闘ログが上限数に達した場合は挑戦できない
        int SAME_TIME_COOP_BATTLE_COUNT = MasterDefineModel.GetValueToInt("SAME_TIME_COOP_BATTLE_COUNT");
        // A challenge is blocked once the number of stored battle-history records reaches the
        // defined limit, so a limit of 3 blocks at 3 records.
        if(CoopGameHistoryModel.FindAll(x => true).Count >= SAME_TIME_COOP_BATTLE_COUNT){
            string displayInfo = "戦闘ログが"+SAME_TIME_COOP_BATTLE_COUNT+"件ある場合、挑戦が行えません。";
            displayInfo += "\n\n※戦闘ログ画面より終了済バトルのリザルトを\n確認すると戦闘ログがクリアされます。";
            WarningAction.Create("挑戦できません", displayInfo);                                    
            return;
        }

        if(activeMyHistory != null){
            Debug.Log (activeMyHistory.entryStatus.ToString());
            Debug.Log(activeMyHistory.endDate);
        }

        // With enough CP the player goes straight to the confirmation screen; otherwise recovery
        // is offered only when RECOVERY_CP_FLAG is 1, and in all other cases a shortage warning is
        // shown.
        if(UserModel.myUser.coopNowCp >= coop.cp) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().CoopConfirm(1,coop));
        } else if(MasterDefineModel.GetValueToInt("RECOVERY_CP_FLAG") == 1) {
            WarningAction.CreateForConfirm("CPを回復しますか？", "魔王石 [FFFF00]" + MasterDefineModel.GetValueToString("RECOVERY_CP_STONE") + " [-]個消費してCPを[FFFF00]" + MasterDefineModel.GetValueToString("MAX_CP") + "[-]回復しますか\n※超えた分は上限値にその分加算されます",
                delegate() {
                    // The stone count is checked when the player confirms. The recovery coroutine
                    // runs on this button, so it stops if the button's object is destroyed or
                    // deactivated.
                    if(UserModel.myUser.gameCoin >= MasterDefineModel.GetValueToInt("RECOVERY_CP_STONE")){
                        StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().RecoveryCp(delegate(object obj) {
                            WarningAction.Create("回復完了", "CPを[FFFF00]" + MasterDefineModel.GetValueToString("MAX_CP") + "[-]回復しました。",
                                delegate() {

                                    // After recovery the list header is refreshed before the
                                    // confirmation screen opens.
                                    CoopListAction.instance.UpdateHeader();
                                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().CoopConfirm(1,coop));
                                });
                        }));
                    }else{
                        // With too few stones, the player is offered the purchase screen instead.
                        WarningAction.CreateForConfirm("回復できません",
                            "魔王石が足りないため回復できませんでした。\n魔王石を購入しますか？",
                            delegate() {
                                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
                            },
                            delegate() {
                                Debug.Log("cancel");
                            }
                        );
                    }
                },
                delegate() {
                    Debug.Log("no");
                }
            );
        } else {
            WarningAction.Create("挑戦できません", "CPが足りません", 50000);
        }
    }
}
