/*
 * Drives the battle screen's UI and turns each player's choice of command into a queued or
 * executed battle action. Panel properties resolve child objects by path on first use, and the
 * skill and item lists reuse one shared pool of buttons. A list button or target tap goes through
 * ActionSelectList, UpdateTargetWindowForEffect and ActionTarget to SetCommand on the unit, then
 * to PlayBattle. PlayBattle either moves to the next player (NextOneTurnPlayer or NextPlayer) or
 * starts BattleController.BattlePhase. These steps share selectPlayer, selectButton,
 * selectCommanId, selectTarget, selectMode and autoMode. In co-op battles, Init starts timers that
 * poll the server into SyncUpdateUi, which refreshes the participant lists, the damage multiplier
 * and the floating action log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;


/// <summary>
/// MonoBehaviour-side controller for the battle scene; the command flow below reads and writes the
/// shared selection fields, so the order of calls matters.
/// </summary>
public class BaseBattleAction : CommonAction
{
    /// <summary>
    /// autoMode is true while the AI picks commands; CommonByAuto toggles it, and CommandByAutoOn
    /// and CommandByAutoOff set it.
    /// </summary>
    protected bool autoMode;
    /// <summary>
    /// True while the player may choose a command for selectPlayer; set by UpdateCommandByUnit and
    /// cleared by auto on/off and UpdateCommandByBattle. ActionMenu, CommonByAuto and
    /// ActionTargetForEnemy check it.
    /// </summary>
    protected bool selectMode;
    public bool isBattlePhase;
    public bool isStartOnceCommandPhase;
    protected List<string> showFootStrings = new List<string>();
    /// <summary>
    /// Invoked unconditionally by Paging after nowPage changes, so it must be assigned before
    /// Paging runs.
    /// </summary>
    protected GameCore.Callback callbackPage;

    // Inspector
    [SerializeField] GameObject _enemyPanel;
    [SerializeField] GameObject _footPanel;
    [SerializeField] GameObject _command;
    [SerializeField] GameObject _text;
    [SerializeField] GameObject _commandAuto;
    [SerializeField] BattleCommandWindowAutoAction _commandAutoAction;
    [SerializeField] GameObject _commandWindow;
    [SerializeField] GameObject _selectSceoll;
    [SerializeField] GameObject _logPanel;
    [SerializeField] protected BattleUnitAction[] _battleUnitActions;
    [SerializeField] GameObject _topObject;
    [SerializeField] GameObject _statusPanel;
    [SerializeField] GameObject _targetPanel;
    [SerializeField] GameObject _targetMainPanel;
    [SerializeField] GameObject _detailPanel;
    [SerializeField] BattleDetailPanelAction _detailPanelAction;
    [SerializeField] GameObject _gets;
    [SerializeField] GameObject _dropPanel;
    [SerializeField] GameObject _commandWindowStop;
    [SerializeField] GameObject _phasePanel;
    [SerializeField] GameObject _messagePanel;
    /// <summary>
    /// Found in Init for co-op battles by the user's coopMasterEventId; SyncUpdateUi reads
    /// maxEntries from it.
    /// </summary>
    public CoopMasterEventModel coopMasterEvent;
    /// <summary>
    /// While true, the co-op timers skip the server sync and the result call.
    /// </summary>
    public bool isAction;
    /// <summary>
    /// Set by EndCloseUpdate; once true, both co-op interval bodies do nothing.
    /// </summary>
    public bool isGameEnd;

    [SerializeField] protected UISprite _bg;
    [SerializeField] protected UISprite _bgAnim;

    public override void Update()
    {
        base.Update();
    }

    public bool GetSelectMode()
    {
        return selectMode;
    }

    /// <summary>
    /// Looked up again on every access: the first unit of type 1 or 2 whose partyMember equals
    /// selectPlayer, or null if there is none. Changing selectPlayer changes the result at once.
    /// </summary>
    public GameBattleUnit selectUnit
    {
        get
        {
            return BaseGameBattle.units.Find((x) =>
            {
                return (x.unitType == 1 || x.unitType == 2) && x.partyMember == selectPlayer;
            });
        }
    }
    /// <summary>
    /// Same lookup as selectUnit, keyed on targetPlayer instead.
    /// </summary>
    protected GameBattleUnit selectTargetPlayer
    {
        get
        {
            return BaseGameBattle.units.Find((x) =>
            {
                return (x.unitType == 1 || x.unitType == 2) && x.partyMember == targetPlayer;
            });
        }
    }
    /// <summary>
    /// -1 means nothing chosen for each of these indices.
    /// </summary>
    protected int targetPlayer = -1;
    protected int selectPlayer = -1;
    /// <summary>
    /// Holds the skill id or user item id of the pending command, or -1 for attack, guard and
    /// charge. ActionTarget sends command type 1 whenever this is zero or less.
    /// </summary>
    protected int selectCommanId = -1;
    /// <summary>
    /// Command type in progress: ActionSelectList sets 1 for an int param, 2 for a skill and 3 for
    /// an item. CommandByGuard sets 4 and CommandByCharge sets 10.
    /// </summary>
    protected int selectButton = -1;
    /// <summary>
    /// nowPage and maxPage feed the wraparound in Paging.
    /// </summary>
    protected int nowPage = -1;
    protected int maxPage = -1;
    /// <summary>
    /// partyMember of the chosen enemy, or -1 if none. ActionTargetForEnemy toggles it and
    /// EnemyTargetSelectAuto moves it off dead enemies.
    /// </summary>
    protected int selectTarget = -1;
    public int selectTargetEnemy
    {
        get
        {
            return selectTarget;
        }
        set
        {
            selectTarget = value;
        }
    }

    public bool AutoMode
    {
        get
        {
            return autoMode;
        }
        set
        {
            autoMode = value;
        }
    }

    /// <summary>
    /// Like the other panel properties, uses the inspector reference if set, otherwise finds the
    /// child by path and caches it. A null result is not cached, so the search runs again on the
    /// next access.
    /// </summary>
    public GameObject EnemyPanel
    {
        get
        {
            if (_enemyPanel == null)
            {
                _enemyPanel = CustomGameObject.FindChild(gameObject, "EnemyPanel");
            }
            return _enemyPanel;
        }
    }

    protected GameObject FootPanel
    {
        get
        {
            if (_footPanel == null)
            {
                _footPanel = CustomGameObject.FindChild(gameObject, "BottomAnchor/FootPanel");
            }
            return _footPanel;
        }
    }

    /// <summary>
    /// Resolved under FootPanel, so FootPanel's path must exist first; CommandAuto, CommandWindow
    /// and SelectScroll chain further from here.
    /// </summary>
    protected GameObject Command
    {
        get
        {
            if (_command == null)
            {
                _command = CustomGameObject.FindChild(FootPanel, "Command");
            }
            return _command;
        }
    }

    protected GameObject Text
    {
        get
        {
            if (_text == null)
            {
                _text = CustomGameObject.FindChild(FootPanel, "Text");
            }
            return _text;
        }
    }

    protected GameObject CommandAuto
    {
        get
        {
            if (_commandAuto == null)
            {
                _commandAuto = CustomGameObject.FindChild(Command, "WindowAuto");
            }
            return _commandAuto;
        }
    }

    /// <summary>
    /// Taken from the CommandAuto object; Init and the button-binding code dereference it directly.
    /// </summary>
    protected BattleCommandWindowAutoAction CommandAutoAction
    {
        get
        {
            if (_commandAutoAction == null)
            {
                _commandAutoAction = CommandAuto.GetComponent<BattleCommandWindowAutoAction>();
            }
            return _commandAutoAction;
        }
    }

    public GameObject CommandWindow
    {
        get
        {
            if (_commandWindow == null)
            {
                _commandWindow = CustomGameObject.FindChild(Command, "Window");
            }
            return _commandWindow;
        }
    }

    public GameObject SelectScroll
    {
        get
        {
            if (_selectSceoll == null)
            {
                _selectSceoll = CustomGameObject.FindChild(CommandWindow, "SelectScroll");
            }
            return _selectSceoll;
        }
    }

    /// <summary>
    /// Has no path fallback, unlike its neighbours; the inspector field must be assigned.
    /// </summary>
    public GameObject LogPanel
    {
        get
        {
            return _logPanel;
        }
    }

    /// <summary>
    /// Members are 1-based. Member 1 gives index 0, while member 0 or one past the array length
    /// gives null. Callers such as UpdateUnit use the result without a null check.
    /// </summary>
    protected BattleUnitAction GetBattleUnitAction(int member)
    {
        int index = member - 1;
        int length = _battleUnitActions.Length;
        if (index >= 0 && index < length)
        {
            return _battleUnitActions[index];
        }
        return null;
    }

    public GameObject TopObject
    {
        get
        {
            if (_topObject == null)
            {
                _topObject = CustomGameObject.FindChild(gameObject, "TopAnchor");
            }
            return _topObject;
        }
    }

    public GameObject StatusPanel
    {
        get
        {
            if (_statusPanel == null)
            {
                _statusPanel = CustomGameObject.FindChild(gameObject, "BottomAnchor/StatusPanel");
            }
            return _statusPanel;
        }
    }

    protected GameObject TargetPanel
    {
        get
        {
            if (_targetPanel == null)
            {
                _targetPanel = CustomGameObject.FindChild(gameObject, "BottomAnchor/TargetPanel");
            }
            return _targetPanel;
        }
    }

    protected GameObject TargetMainPanel
    {
        get
        {
            if (_targetMainPanel == null)
            {
                _targetMainPanel = CustomGameObject.FindChild(TargetPanel, "MainPanel");
            }
            return _targetMainPanel;
        }
    }

    protected GameObject DetailPanel
    {
        get
        {
            if (_detailPanel == null)
            {
                _detailPanel = CustomGameObject.FindChild(gameObject, "TopAnchor/DetailPanel");
            }
            return _detailPanel;
        }
    }

    /// <summary>
    /// Inspector-only reference; the detail labels written throughout the class depend on it.
    /// </summary>
    protected BattleDetailPanelAction DetailPanelAction
    {
        get
        {
            return _detailPanelAction;
        }
    }

    /// <summary>
    /// Resolved under DetailPanel (TopAnchor/DetailPanel).
    /// </summary>
    public GameObject Gets
    {
        get
        {
            if (_gets == null)
            {
                _gets = CustomGameObject.FindChild(DetailPanel, "Gets");
            }
            return _gets;
        }
    }

    public GameObject DropPanel
    {
        get
        {
            if (_dropPanel == null)
            {
                _dropPanel = CustomGameObject.FindChild(gameObject, "DropPanel");
            }
            return _dropPanel;
        }
    }

    /// <summary>
    /// Button pool shared by the skill and item lists. Entries are reused across rebuilds, and
    /// surplus ones are hidden rather than destroyed.
    /// </summary>
    protected List<GameObject> listObjects = new List<GameObject>();

    protected int page = 0;
    /// <summary>
    /// Set to list count minus 3 by both list builders, so it is negative for fewer than three
    /// entries.
    /// </summary>
    protected int max_page;

    /// <summary>
    /// Must run before the co-op timers are needed. It resets coopLogMax, so the first UpdateLog
    /// after it animates no entries and only records the count.
    /// </summary>
    public void Init()
    {
        coopLogMax = -1;

        // Co-op setup: swaps the auto buttons for the help button and timer, hides the item
        // button, and shows the detail sub-info.
        if (BaseGameBattle.isCoopBattle)
        {
            coopMasterEvent = CoopMasterEventModel.Find(x =>
            {
                return x.id == UserModel.myUser.coopMasterEventId;
            });

            CommandAutoAction.AutoButton1.SetActive(false);
            CommandAutoAction.AutoButton2.SetActive(false);
            CommandAutoAction.CoopButton2.SetActive(false);
            CommandAutoAction.HelpButton.SetActive(true);

            CommandAutoAction.TimeTextObj.SetActive(true);
            BattleAction.Instance.SetItemButtonActive(false);

            DetailPanelAction.SubInfo.SetActive(true);

            // Ticks once a second. When the end time has passed it hides the log, clamps the timer
            // to 0 and, unless an action is running, syncs without a result check on every tick.
            // Otherwise a clear triggers Result(1).
            SetInterval(1.0f, () =>
            {
                if (!isGameEnd)
                {
                    int remainedSeconds = XDate.GetRemainedTime(UserModel.myUser.coopEndDate);
                    if (remainedSeconds < 0)
                    {
                        LogPanel.SetActive(false);
                        remainedSeconds = 0;
                        if (!isAction)
                        {
                            StartCoroutine(BaseGameBattle.AsyncBattleServer(SyncUpdateUi, false));
                        }
                    }
                    else if (BaseGameBattle.CheckClear())
                    {
                        if (!isAction)
                        {
                            StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(1));
                        }
                    }

                    CommandAutoAction.TimeTextLabel.text = XDate.ConvertTime2TimeText2(remainedSeconds);
                }
            });

            // Ticks every 10 seconds and skips while a GameApi request is executing or an action
            // runs. The result check is requested only when ActionEndCount is zero or less.
            SetInterval(10.0f, () =>
            {
                if (!isGameEnd && !GameApi.isExecute && !isAction)
                {
                    bool isNeedResultCheck = !(BaseGameBattle.ActionEndCount > 0);
                    StartCoroutine(BaseGameBattle.AsyncBattleServer(SyncUpdateUi, isNeedResultCheck));
                }
            });

            // Chat send button. Empty input is ignored. On success the input box is cleared and a
            // sync pulls the new message into the log.
            GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "BottomAnchor/LogPanel/AddMessage/Button"), () =>
            {
                string message = CustomGameObject.FindChild(gameObject, "BottomAnchor/LogPanel/AddMessage/Input1").GetComponent<UIInput>().value;
                if (message != string.Empty)
                {
                    StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().AddMessage(message, (obj) =>
                    {
                        CustomGameObject.FindChild(gameObject, "BottomAnchor/LogPanel/AddMessage/Input1").GetComponent<UIInput>().value = string.Empty;

                        StartCoroutine(BaseGameBattle.AsyncBattleServer(SyncUpdateUi, false));
                    }));
                }
            });

        }
        else
        {
            // Solo battles show both auto buttons and hide the co-op-only buttons.
            CommandAutoAction.AutoButton1.SetActive(true);
            CommandAutoAction.AutoButton2.SetActive(true);
            CommandAutoAction.CoopButton2.SetActive(false);
            CommandAutoAction.HelpButton.SetActive(false);
        }
    }

    /// <summary>
    /// Users whose lastAccessTime plus 30 is still ahead of the current Unix time. For example,
    /// lastAccessTime 1000 is active at 1029 and inactive at 1030. It is recomputed on every
    /// access.
    /// </summary>
    List<CoopUserInfoModel> activeCoopUserInfoList
    {
        get
        {
            return coopUserInfoList.FindAll(x =>
            {
                return (x.lastAccessTime + 30) > XDate.NowUnixTime;
            });
        }
    }

    List<CoopUserRoomActionModel> coopUserRoomActionList = new List<CoopUserRoomActionModel>();
    List<CoopUserInfoModel> coopUserInfoList = new List<CoopUserInfoModel>();

    /// <summary>
    /// Expects a JsonObject carrying the lists coop_user_info and coop_user_room_action, and
    /// replaces both cached lists wholesale. The active count is read before the replacement so a
    /// change can be detected afterwards.
    /// </summary>
    public void SyncUpdateUi(object obj)
    {
        var activeCountNg = activeCoopUserInfoList.Count;

        List<CoopUserInfoModel> coopUserInfos = new List<CoopUserInfoModel>();
        foreach (var json in ((JsonObject)obj).GetList("coop_user_info"))
        {
            coopUserInfos.Add(new CoopUserInfoModel(json));
        }
        coopUserInfoList = coopUserInfos;

        List<CoopUserRoomActionModel> roomActions = new List<CoopUserRoomActionModel>();
        foreach (var json in ((JsonObject)obj).GetList("coop_user_room_action"))
        {
            roomActions.Add(new CoopUserRoomActionModel(json));
        }
        coopUserRoomActionList = roomActions;

        // One active user gives 1; n users give 1 + 0.1n, so 3 users give 1.3 and 0 users give 1.
        damageMagValue = activeCoopUserInfoList.Count == 1 ? 1 : (1 + activeCoopUserInfoList.Count * 0.1f);

        // Runs after both lists are replaced, because it reads names from coopUserInfoList.
        UpdateLog();

        // Writes to InfoPhaseLabel; UpdateTurnUI leaves this label alone in co-op, so the
        // participant count is not overwritten.
        DetailPanelAction.InfoPhaseLabel.text = $"参加数{coopUserInfos.Count}/{coopMasterEvent.maxEntries}";

        DetailPanelAction.SubinfoMultiLabel.text = $"{activeCoopUserInfoList.Count}人戦闘中";
        // The literal keeps a trailing decimal for the value 1, while other values use float
        // formatting such as 1.3.
        DetailPanelAction.SubinfoDamageLabel.text = damageMagValue != 1 ? damageMagValue.ToString() : "1.0";

        // Restarts every TweenScale on the damage label when the active count differs from the
        // count before the sync.
        if (activeCountNg != activeCoopUserInfoList.Count)
        {
            var tweens = DetailPanelAction.SubinfoDamageLabel.gameObject.GetComponents<TweenScale>();
            foreach (var tween in tweens)
            {
                tween.enabled = true;
                tween.ResetToBeginning();
            }
        }
    }

    public float damageMagValue = 1;

    /// <summary>
    /// Final teardown for co-op: a zero multiplier and isGameEnd stop both timers, and the log
    /// panel, help window and chat input are closed or cleared.
    /// </summary>
    public void EndCloseUpdate()
    {
        damageMagValue = 0;
        isGameEnd = true;
        LogPanel.SetActive(false);

        if (CoopHelpWindowAction.instance != null)
        {
            CoopHelpWindowAction.instance.ActionNG();
        }

        CustomGameObject.FindChild(gameObject, "BottomAnchor/LogPanel/AddMessage/Input1").GetComponent<UIInput>().value = string.Empty;
    }

    /// <summary>
    /// Depths are offsets from this object's UIPanel. With a root depth of 10, the enemy panel gets
    /// 11, the target main panel 51 and the phase panel 110, so target selection draws over status
    /// and drops.
    /// </summary>
    public override void SettingDepth()
    {
        //パネル深度設定
        var depth = gameObject.GetComponent<UIPanel>().depth;
        EnemyPanel.GetComponent<UIPanel>().depth = depth + 1;
        FootPanel.GetComponent<UIPanel>().depth = depth + 18;
        StatusPanel.GetComponent<UIPanel>().depth = depth + 20;
        SelectScroll.GetComponent<UIPanel>().depth = depth + 21;
        DetailPanel.GetComponent<UIPanel>().depth = depth + 25;
        DropPanel.GetComponent<UIPanel>().depth = depth + 26;
        TargetPanel.GetComponent<UIPanel>().depth = depth + 40;
        TargetMainPanel.GetComponent<UIPanel>().depth = depth + 41;
        PhasePanel.GetComponent<UIPanel>().depth = depth + 100;
        CustomGameObject.FindChild(gameObject, "PhasePanel/MainPanel").GetComponent<UIPanel>().depth = depth + 101;
        MessagePanel.GetComponent<UIPanel>().depth = depth + 100;
        CustomGameObject.FindChild(gameObject, "MessagePanel/MainPanel").GetComponent<UIPanel>().depth = depth + 101;

        //戦闘開始まで透明
        EnemyPanel.GetComponent<UIPanel>().alpha = 0;
    }

    #region View

    /// <summary>
    /// Does nothing in the tutorial; otherwise the option menu opens only in rank battles or while
    /// a command is being chosen.
    /// </summary>
    public virtual void ActionMenu()
    {
        if (UserModel.myUser.isTutorial)
        {
            return;
        }

        if (BaseGameBattle.isRankBattle || selectMode)
        {
            LogPanel.SetActive(false);
            StartCoroutine(GameCore.instance.LoadC<MenuController>().OptionSettingMenuBattleIn());
        }
    }

    /// <summary>
    /// Refreshes the tactics sprite, then greys the auto, tactics and item buttons.
    /// </summary>
    public virtual void UpdateStartPhaseAge()
    {
        UpdateCommandTactics();
        GameView.UpdateAllColor(CommandAutoAction.AutoButton1, Color.gray, false);
        GameView.UpdateAllColor(CommandAutoAction.AutoButton2, Color.gray, false);
        GameView.UpdateAllColor(CommandAutoAction.ItemButton, Color.gray, false);
    }

    public void UpdateAlphaByEnemyPanel(float alpha)
    {
        EnemyPanel.GetComponent<UIPanel>().alpha = alpha;
    }

    public void UpdateBg()
    {
        _bg.atlas = BaseGameBattle.bgAtlas;
        _bg.spriteName = "main";
        _bgAnim.atlas = BaseGameBattle.bgAtlas;
        _bgAnim.spriteName = "main";
    }

    /// <summary>
    /// Looks up the player or helper unit with the given partyMember; it may be null when passed
    /// on. The member must be between 1 and the unit action count, or the returned action is null.
    /// </summary>
    public virtual void UpdateUnit(int member)
    {
        GameBattleUnit unit = BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => { return x.partyMember == member; });
        BattleUnitAction battleUnitAction = GetBattleUnitAction(member);
        battleUnitAction.SettingUnit(unit);
        battleUnitAction.UpdateNormalUnit();
    }

    public virtual void UpdateUnitBattleStart(int member)
    {
        UpdateUnit(member);
    }

    /// <summary>
    /// All enemy views are created in a first pass and positioned in a second pass over the same
    /// list.
    /// </summary>
    public virtual void GenerateUnitsForEnemies()
    {
        foreach (var unit in BaseGameBattle.GetUnitByEnemies())
        {
            BattleUnitAction.Create(EnemyPanel, unit);
        }

        foreach (var unit in BaseGameBattle.GetUnitByEnemies())
        {
            unit.reference.SetPositionEnemy();
        }
    }
    #endregion

    #region View
    /// <summary>
    /// Parameters that are not a GameSkillModel arrive as null through the as cast.
    /// </summary>
    public void ActionButtonSkill(object param)
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().SkillDetailConfirm(param as GameSkillModel));
    }

    [SerializeField] GameObject _commandWindowNew;
    public GameObject CommandWindowNew
    {
        get
        {
            if (_commandWindowNew == null)
            {
                _commandWindowNew = CustomGameObject.FindChild(Command, "WindowA");
            }
            return _commandWindowNew;
        }
    }
    /// <summary>
    /// Does nothing for a null unit. It hides CommandWindowNew, then loops to the larger of the
    /// skill count and the pool size, so every pooled button is either filled or hidden. With 5
    /// pooled and 3 skills, buttons 3 and 4 are hidden. With 3 pooled and 5 skills, Button3 and
    /// Button4 are created.
    /// </summary>
    public virtual void UpdateListForAttackAndSkill(GameBattleUnit selUnit)
    {
        if (selUnit == null)
        {
            return;
        }

        var skills = selUnit.battleGameSkills;

        CommandWindowNew.SetActive(false);

        GameBattleUnit battleUnit = selUnit;

        int objectCount = listObjects.Count;
        int modelCount = skills.Count;
        // For example, 5 skills gives 2.
        max_page = modelCount - 3;

        GameObject allObj = CustomGameObject.FindChild(SelectScroll, "Objects");
        UICenterOnChildCustom uiCenterOnChileCustom = allObj.GetComponent<UICenterOnChildCustom>();

        for (int i = 0; i < (modelCount >= objectCount ? modelCount : objectCount); i++)
        {
            GameObject obj = null;
            if (objectCount > i)
            {
                obj = listObjects[i];
            }
            else
            {
                obj = BattleSkillSelectAction.Create(allObj);
                obj.name = "Button" + i.ToString();
                listObjects.Add(obj);
            }

            BattleSkillSelectAction buttonAction = obj.GetComponent<BattleSkillSelectAction>();
            if (buttonAction != null)
            {
                // StartPos is moved on every pass using the current button's width, so the last
                // button's width wins; a width of 200 puts it at -125.
                var pos = CustomGameObject.FindChild(SelectScroll, "StartPos");
                var posWidth = -(buttonAction.width / 2 + 25);
                CustomGameObject.SetPositionX(pos, posWidth);
            }

            // Marks the scroll ends for the centering component. With 4 skills: index 0 is
            // breakStart, 1 is backStartBack, 3 is breakEnd and 2 is backEndBack. Because the
            // chain is else-if, with 2 skills index 1 becomes backStartBack and breakEnd is not
            // set in this call.
            if (modelCount > i)
            {
                if (i == 0)
                {
                    uiCenterOnChileCustom.breakStartObject = obj;
                }
                else if (i == 1)
                {
                    uiCenterOnChileCustom.backStartBackObject = obj;
                }
                else if (i == (modelCount - 1))
                {
                    uiCenterOnChileCustom.breakEndObject = obj;
                }
                else if (i == (modelCount - 2))
                {
                    uiCenterOnChileCustom.backEndBackObject = obj;
                }

                obj.SetActive(true);
                var skill = skills[i];
                // The first callback argument matches a type that ActionSelectList handles: a
                // usable skill passes its MasterSkillModel, and an unusable one passes null, which
                // ActionSelectList ignores.
                if (skill != null)
                {
                    buttonAction.UpdateForSkill(battleUnit, skill);
                    buttonAction.SetPositionX(i, 0);

                    if (skill.IsEnableUsedSkill())
                    {
                        buttonAction.SetButtonCallBack(skill.masterSkill, skill, battleUnit);
                    }
                    else
                    {
                        buttonAction.SetButtonCallBack(null, null, battleUnit);
                    }
                }
                else
                {
                    buttonAction.UpdateForSkill(battleUnit);
                    buttonAction.SetPositionX(i, 0);
                    buttonAction.SetButtonCallBack(1, 1, battleUnit);
                }
            }
            else
            {
                // Hidden pooled buttons have their callbacks cleared so stale entries cannot fire.
                obj.SetActive(false);
                buttonAction.SetButtonCallBack(null, null, battleUnit);
            }
        }
        // Scrolls back to the start after every rebuild.
        SelectScroll.GetComponent<UIScrollView>().ResetPosition();
        SelectScroll.GetComponent<UIScrollView>().SetDragAmount(0.01f, 0, false);
    }

    /// <summary>
    /// Same pooling and end-marker logic as the skill list, filled from GetBattleItems. Each item
    /// is passed as both callback arguments, and the unit may be null.
    /// </summary>
    protected void UpdateListForItem(GameBattleUnit selUnit)
    {
        var items = BaseGameBattle.GetBattleItems();

        int objectCount = listObjects.Count;
        int modelCount = items.Count;
        max_page = modelCount - 3;

        GameObject allObj = CustomGameObject.FindChild(SelectScroll, "Objects");
        UICenterOnChildCustom uiCenterOnChileCustom = allObj.GetComponent<UICenterOnChildCustom>();
        for (int i = 0; i < (modelCount >= objectCount ? modelCount : objectCount); i++)
        {
            GameObject obj = null;
            if (objectCount > i)
            {
                obj = listObjects[i];
            }
            else
            {
                obj = BattleSkillSelectAction.Create(allObj);
                obj.name = "Button" + i.ToString();
                listObjects.Add(obj);
            }

            BattleSkillSelectAction buttonAction = obj.GetComponent<BattleSkillSelectAction>();
            if (buttonAction != null)
            {
                var pos = CustomGameObject.FindChild(SelectScroll, "StartPos");
                var posWidth = -(buttonAction.width / 2 + 25);
                CustomGameObject.SetPositionX(pos, posWidth);
            }

            if (modelCount > i)
            {
                if (i == 0)
                {
                    uiCenterOnChileCustom.breakStartObject = obj;
                }
                else if (i == 1)
                {
                    uiCenterOnChileCustom.backStartBackObject = obj;
                }
                else if (i == (modelCount - 1))
                {
                    uiCenterOnChileCustom.breakEndObject = obj;
                }
                else if (i == (modelCount - 2))
                {
                    uiCenterOnChileCustom.backEndBackObject = obj;
                }

                obj.SetActive(true);
                var item = items[i];
                buttonAction.UpdateForItem(item);
                buttonAction.SetPositionX(i, 0);
                buttonAction.SetButtonCallBack(item, item, selUnit);
            }
            else
            {
                obj.SetActive(false);
                buttonAction.SetButtonCallBack(null, null, selUnit);
            }
        }
        SelectScroll.GetComponent<UIScrollView>().ResetPosition();
        SelectScroll.GetComponent<UIScrollView>().SetDragAmount(0.01f, 0, false);
    }

    /// <summary>
    /// Ignored while the non-attack effect wait is on. An int parameter does nothing, and a
    /// GameSkillModel opens its detail confirmation.
    /// </summary>
    public void ActionSelectLongList(object param)
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            return;
        }
        if (param != null)
        {
            if (param.GetType() == typeof(int))
            {
            }
            else if (param.GetType() == typeof(GameSkillModel))
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().SkillDetailConfirm(param as GameSkillModel));
            }
        }
    }
    #endregion

    #region Action
    //リスト選択ボタン選択
    public void ActionSelectList(object param)
    {
        // Routes to the overload using the unit currently given by selectPlayer.
        ActionSelectList(param, selectUnit);
    }

    /// <summary>
    /// Returns true only when a recognised parameter type set up a command. It returns false early
    /// when BattleAction.Instance is in auto mode, when the unit is dead, or when skills are
    /// disabled. In the disabled case the unit is also recorded as finished and its skills are
    /// refreshed.
    /// </summary>
    public virtual bool ActionSelectList(object param, GameBattleUnit battleUnit)
    {
        bool result = false;

        if (BattleAction.Instance.AutoMode)
        {
            return result;
        }

        if (battleUnit != null && battleUnit.isDead)
        {
            return result;
        }

        if (GameBattle.IsDisableSkillAction(battleUnit))
        {
            BaseGameBattle.AddBattleActionEndUnit(battleUnit);
            if (battleUnit != null && battleUnit.reference != null)
            {
                battleUnit.reference.UpdateSkills();
            }
            return result;
        }

        if (param != null)
        {
            if (param.GetType() == typeof(int))
            {
                // Plain attack, always aimed with target type 1, so the chosen enemy is used
                // directly.
                selectButton = 1;
                selectCommanId = -1;
                UpdateTargetWindowForEffect(true, 1, battleUnit);
                result = true;
            }
            else if (param.GetType() == typeof(MasterSkillModel))
            {
                selectButton = 2;
                var model = param as MasterSkillModel;
                selectCommanId = model.id;
                // isAlive is the inverse of isRevive, so revive skills list dead allies for
                // targeting.
                UpdateTargetWindowForEffect(!model.isRevive, model.battleEffect.target, battleUnit, model);
                result = true;
            }
            else
            if (param.GetType() == typeof(UserItemModel))
            {
                selectButton = 3;
                var model = param as UserItemModel;
                selectCommanId = model.id;
                var masterItem = model.masterItem;
                UpdateTargetWindowForEffect(!(masterItem.isRevive), masterItem.battleEffect.target, battleUnit);
                result = true;
            }
            else if (param.GetType() == typeof(GameItemModel))
            {
                if (TargetPanel.activeSelf)
                {//ターゲット選択中はアイテム画面進まない
                    return result;
                }

                selectButton = 3;
                var model = param as GameItemModel;
                // The saved user item id is resolved back to an item by GetBattleItem in
                // ActionTargetButton.
                selectCommanId = model.GetSaveUserItemId();
                var masterItem = model.masterItem;
                UpdateTargetWindowForEffect(!(masterItem.isRevive), masterItem.battleEffect.target, battleUnit);
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// The parameter must be a boxed int; it becomes the global tactics value and the sprite is
    /// refreshed.
    /// </summary>
    public void ActionSelectTactics(object param)
    {
        GameValue.battleTactics = (int)param;

        UpdateCommandTactics();
    }

    /// <summary>
    /// The parameter is a step, and the result wraps. With maxPage 3, stepping +1 from page 3 gives
    /// 1, and stepping -1 from page 1 gives 3. The locals shadow the fields of the same name.
    /// </summary>
    protected void Paging(object param)
    {
        int page = (int)param;
        int nowPage = this.nowPage;
        if ((nowPage + page) < 1)
        {
            this.nowPage = maxPage;
        }
        else if ((nowPage + page) > maxPage)
        {
            this.nowPage = 1;
        }
        else
        {
            this.nowPage = nowPage + page;
        }
        callbackPage();
    }

    /// <summary>
    /// Chooses by target code. Code 1 commits against selectTargetEnemy at once, and a missing
    /// enemy yields target id -1. Code 2 opens the window on dead or alive allies. Codes 3, 4, 6, 7
    /// and 8 commit with no target, and 5 targets the acting unit itself; each of these closes the
    /// window.
    /// </summary>
    protected virtual void UpdateTargetWindowForEffect(bool isAlive, int target, GameBattleUnit myPlayer, MasterSkillModel masterSkill = null)
    {
        List<GameBattleUnit> units = null;
        if (target == 1)
        {
            var unit = BaseGameBattle.GetUnitByEnemies().Find(x => { return x.partyMember == selectTargetEnemy; });
            ActionTargetNonNull(unit, myPlayer);
            return;
        }
        else
        if (target == 2)
        {
            if (!isAlive)
            {
                units = BaseGameBattle.GetUnitByDeadPlayers();
            }
            else
            {
                units = BaseGameBattle.GetUnitByAlivePlayers();
            }
        }
        else if (target == 3 || target == 4)
        {
            ActionTarget(myPlayer);
            CloseTargetWindow();
            return;
        }
        else if (target == 5)
        {
            ActionTarget(myPlayer, myPlayer);
            CloseTargetWindow();
            return;
        }
        else if (target == 6)
        {
            ActionTarget(myPlayer);
            CloseTargetWindow();
            return;
        }
        else if (target == 7)
        {
            ActionTarget(myPlayer);
            CloseTargetWindow();
            return;
        }
        else if (target == 8)
        {
            ActionTarget(myPlayer);
            CloseTargetWindow();
            return;
        }

        // Any other code reaches this point with no list and gets the same ally list as code 2.
        if (units == null)
        {
            if (!isAlive)
            {
                units = BaseGameBattle.GetUnitByDeadPlayers();
            }
            else
            {
                units = BaseGameBattle.GetUnitByAlivePlayers();
            }
        }

        UpdateTargetWindow(units);
    }

    protected void UpdateTargetWindow()
    {
        var units = BaseGameBattle.GetUnitByAliveEnemies();
        UpdateTargetWindow(units);
    }

    /// <summary>
    /// Shows at most five slots named "1" to "5" and creates missing ones at x = -(220 - i*110), so
    /// i=0 is at -220, i=2 at 0 and i=4 at 220. Slots beyond the unit count are hidden, and units
    /// past five are not shown.
    /// </summary>
    protected void UpdateTargetWindow(List<GameBattleUnit> units)
    {
        TargetPanel.SetActive(true);
        GameObject subTargetObj = CustomGameObject.FindChild(TargetMainPanel, "Window");
        GameView.UpdateButtonAction(CustomGameObject.FindChild(subTargetObj, "Close"), () =>
        {
            CloseTargetWindow();
        });

        for (int i = 0; i < 5; i++)
        {
            GameObject obj = CustomGameObject.FindChild(subTargetObj, (i + 1).ToString());
            if (units.Count > i)
            {
                if (obj == null)
                {
                    obj = BattleUnitDollAction.Create(subTargetObj, units[i], -(220 - i * 110), -43);
                    obj.name = (i + 1).ToString();
                }
                else
                {
                    obj.SetActive(true);
                    obj.GetComponent<BattleUnitDollAction>().Load(units[i]);
                }
                // Each doll's button sends its unit to ActionTargetButton.
                GameView.UpdateButtonAction(obj.
                    GetComponent<BattleUnitDollAction>().buttonObject, ActionTargetButton, units[i]);
            }
            else if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Also clears the selected look on every skill button in the scroll.
    /// </summary>
    protected void CloseTargetWindow()
    {
        TargetPanel.SetActive(false);
        var list = SelectScroll.GetComponentsInChildren<BattleSkillSelectAction>();
        foreach (var item in list)
        {
            item.SetActiveSelect(false);
        }
    }

    //ターゲット名前ボタン選択
    public virtual void ActionTargetButton(object param)
    {
        // Items bypass SetCommand and PlayBattle: the item found by selectCommanId is used on the
        // tapped unit right away, then the command UI is rebuilt.
        if (selectButton == 3)
        {
            if (param == null)
            {
                return;
            }

            var targetUnit = param as GameBattleUnit;
            var userItemId = selectCommanId;
            var userItem = BaseGameBattle.GetBattleItem(userItemId);

            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ExecuteUseItem(targetUnit.id, userItem));

            BattleAction.Instance.UpdateCommandByUnit();
            return;
        }

        //演出中はキュー
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            if (!BattleAction.Instance.isBattlePhase)
            {
                ActionTarget(param, selectUnit);
            }
        }
        else
        {
            ActionTarget(param, selectUnit);
        }
    }

    //ターゲット名前ボタンから選択
    public virtual void ActionTarget(object param, GameBattleUnit myPlayer)
    {
        if (param == null)
        {
            return;
        }
        // A null or non-unit target gives target id -1.
        GameBattleUnit target = param as GameBattleUnit;
        GameBattleUnit battlePlayerUnit = myPlayer;
        // Command type is 1 when no id is pending, otherwise selectButton. A skill with id 25
        // gives SetCommand(2, targetId, 25), and an attack gives SetCommand(1, targetId, -1).
        // myPlayer must not be null.
        battlePlayerUnit.SetCommand(selectCommanId <= 0 ? 1 : selectButton, target != null ? target.id : -1, selectCommanId);
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            if (!BattleAction.Instance.isBattlePhase)
            {
                PlayBattle(battlePlayerUnit);
            }
        }
        else
        {
            PlayBattle(battlePlayerUnit);
        }
    }

    //ターゲット名前ボタンから選択
    public virtual void ActionTargetNonNull(object param, GameBattleUnit myPlayer)
    {
        GameBattleUnit target = param as GameBattleUnit;
        GameBattleUnit battlePlayerUnit = myPlayer;
        battlePlayerUnit.SetCommand(selectCommanId <= 0 ? 1 : selectButton, target != null ? target.id : -1, selectCommanId);
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            if (!BattleAction.Instance.isBattlePhase)
            {
                PlayBattle(battlePlayerUnit);
            }
        }
        else
        {
            PlayBattle(battlePlayerUnit);
        }
    }

    //ターゲット名前ボタンから選択
    protected virtual void ActionTarget(GameBattleUnit myPlayer)
    {
        GameBattleUnit battlePlayerUnit = myPlayer;
        battlePlayerUnit.SetCommand(selectButton, -1, selectCommanId);
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            if (!BattleAction.Instance.isBattlePhase)
            {
                PlayBattle(battlePlayerUnit);
            }
        }
        else
        {
            PlayBattle(battlePlayerUnit);
        }
    }

    public virtual void ActionTargetForEnemy(GameBattleUnit targetUnit)
    {
        // 6 is the value NextOneTurnPlayer treats as past the last player.
        if (selectPlayer == 6)
        {
            return;
        }

        if (!selectMode)
        {
            return;
        }

        // Tapping the selected enemy again clears it. With selectTarget 2, tapping 2 gives -1 and
        // tapping 3 gives 3.
        if (targetUnit.partyMember != selectTarget)
        {
            selectTarget = targetUnit.partyMember;
        }
        else
        {
            selectTarget = -1;
        }
    }
    #endregion

    #region UpdateUI

    /// <summary>
    /// Normal battles show the drop counts; gold is the sum of the money entries, so 100 and 50
    /// show "150".
    /// </summary>
    public void UpdateGetUI()
    {
        if (BaseGameBattle.isNormalBattle)
        {
            DetailPanelAction.Gets.SetActive(true);
            DetailPanelAction.GetsItemValue.text = GameBattleDrops.nowDropItems.Count.ToString();
            DetailPanelAction.GetsUnitValue.text = GameBattleDrops.nowDropUnits.Count.ToString();

            int gold = 0;
            foreach (var mony in GameBattleDrops.nowDropMoneys)
            {
                gold += mony;
            }
            DetailPanelAction.GetsGoldValue.text = gold.ToString();
        }
        else
        {
            //チャレンジはスコア表示なのでゲットは非表示
            DetailPanelAction.Gets.SetActive(false);
        }
    }

    /// <summary>
    /// Adds the increments to the numbers already shown. Labels are parsed in the order item, unit,
    /// gold, so a parse failure stops the rest and is only logged.
    /// </summary>
    public void UpdateGetInsUI(int unitCount, int itemCount, int goldCount)
    {
        try
        {
            DetailPanelAction.GetsItemValue.text = (itemCount + int.Parse(DetailPanelAction.GetsItemValue.text)).ToString();
            DetailPanelAction.GetsUnitValue.text = (unitCount + int.Parse(DetailPanelAction.GetsUnitValue.text)).ToString();
            DetailPanelAction.GetsGoldValue.text = (goldCount + int.Parse(DetailPanelAction.GetsGoldValue.text)).ToString();
        }
        catch
        {
            Debug.Log("Break!");
        }
    }

    /// <summary>
    /// The value label is cleared first. Co-op leaves InfoPhaseLabel alone so the participant count
    /// from SyncUpdateUi stays visible.
    /// </summary>
    public virtual void UpdateTurnUI()
    {
        DetailPanelAction.InfoPhaseValueLabel.text = string.Empty;
        if (BaseGameBattle.isNormalBattle || BaseGameBattle.isChallengeBattle)
        {
            DetailPanelAction.InfoPhaseLabel.text = CustomString.ToBold("フェーズ");
            DetailPanelAction.InfoPhaseValueLabel.text = BaseGameBattle.displayPhase;
        }
        else
        {
            if (BaseGameBattle.isCoopBattle)
            {
                //協力バトルはフェーズ非表示対策
            }
            else if (BaseGameBattle.isRankBattle)
            {
                DetailPanelAction.InfoPhaseLabel.text = CustomString.ToBold("ターン");
                DetailPanelAction.InfoPhaseValueLabel.text = BaseGameBattle.displayTurn;
            }
            else
            {
                DetailPanelAction.InfoPhaseLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Virtual hook with no behavior in this class.
    /// </summary>
    public virtual void UpdateScore()
    {

    }


    public void UpdateAndActionScore(int score, int addScore, string headText = "")
    {
    }

    /// <summary>
    /// Yields one frame and ends.
    /// </summary>
    protected virtual IEnumerator ActionScore(int score, int addScore, string headText = "")
    {
        yield return null;
    }

    /// <summary>
    /// Opens command selection for selectPlayer. It shows the command window and hides the text and
    /// target panel, rebinds buttons, applies tutorial colours, fills the list with selectUnit's
    /// skills, and calls CommonByAuto when the debug auto-speed option is on and auto is off.
    /// </summary>
    public virtual void UpdateCommandByUnit()
    {
        selectMode = true;
        Text.SetActive(false);
        Command.SetActive(true);
        CommandWindow.SetActive(true);
        CommandAuto.SetActive(true);
        TargetPanel.SetActive(false);
        CommandAutoAction.ItemLabel.text = "アイテム";


        UpdateTurnUI();

        UpdateAutoButton();

        // Highlights the unit action for selectPlayer (member 1 maps to array index 0).
        for (int i = 0; i < _battleUnitActions.Length; i++)
        {
            var unitAction = _battleUnitActions[i];
            unitAction.UpdateCurrent(selectPlayer == i + 1);
        }


        // Bindings are reassigned on every call.
        GameView.UpdateButtonAction(CommandAutoAction.AutoButton1, CommonByAuto);
        GameView.UpdateButtonAction(CommandAutoAction.AutoButton2, CommandByTactics);
        GameView.UpdateButtonAction(CommandAutoAction.ItemButton, CommandByItem);
        // Only outside the tutorial is the menu button bound; in the tutorial it is just greyed.
        if (UserModel.myUser.isTutorial)
        {
            GameView.UpdateAllColor(CommandAutoAction.AutoButton1, Color.gray);
            GameView.UpdateAllColor(CommandAutoAction.AutoButton2, Color.gray);
            GameView.UpdateAllColor(DetailPanelAction.Menu, Color.gray);
            GameView.UpdateAllColor(CommandAutoAction.ItemButton, Color.gray);
        }
        else
        {
            GameView.UpdateButtonAction(DetailPanelAction.Menu, ActionMenu);
            GameView.UpdateAllColor(CommandAutoAction.AutoButton1, Color.white);
            GameView.UpdateAllColor(CommandAutoAction.AutoButton2, Color.white);
            GameView.UpdateAllColor(DetailPanelAction.Menu, Color.white);
            GameView.UpdateAllColor(CommandAutoAction.ItemButton, Color.white);
        }

        // Co-op rebinds the help and log-toggle buttons and refreshes the help colour.
        if (BaseGameBattle.isCoopBattle)
        {
            GameView.UpdateButtonAction(CommandAutoAction.HelpButton, CommandByHelpButton);
            GameView.UpdateButtonAction(CommandAutoAction.CoopButton2, () =>
            {
                LogPanel.SetActive(!LogPanel.activeSelf);
            });

            UpdateHelpButton();
        }

        UpdateCommandTactics();

        CommandBySkill();

        if (UserModel.myUser.isDebugOptionAutoSpeed && !AutoMode)
        {
            CommonByAuto();
        }
    }

    /// <summary>
    /// Entry count from the previous UpdateLog, used to find how many entries are new; -1 before
    /// the first call after Init.
    /// </summary>
    protected int coopLogMax = -1;

    /// <summary>
    /// Builds the display list from the latest server actions, then animates only the entries added
    /// since the last call.
    /// </summary>
    protected void UpdateLog()
    {
        var originList = coopUserRoomActionList;
        List<CoopUserRoomActionModel> list = new List<CoopUserRoomActionModel>();
        {
            var date = string.Empty;
            var memberId = 0;
            foreach (var coopUserRoomAction in originList)
            {
                //дублей
                if (date != coopUserRoomAction.create || memberId != coopUserRoomAction.userId)
                {
                    date = coopUserRoomAction.create;
                    memberId = coopUserRoomAction.userId;

                    // value1 is copied into damage, and the name comes from the matching user info
                    // when one exists.
                    var damage = coopUserRoomAction.value1;
                    coopUserRoomAction.damage = damage;

                    var info = coopUserInfoList.Find(x => x.userId == coopUserRoomAction.userId);
                    if (info != null)
                    {
                        coopUserRoomAction.userName = info.userName;
                    }

                    if (coopUserRoomAction.actionType != (int)CoopUserRoomActionModel.ActionType.UNSYNC)
                    {
                        list.Add(coopUserRoomAction);
                    }
                }
            }
        }

        // Sorts newest first by the Unix time of create; equal times compare as -1 and are not
        // treated as a tie.
        list.Sort((x, y) => { return XDate.GetUnixTime(x.create) >= XDate.GetUnixTime(y.create) ? -1 : 1; });

        var logObj = CustomGameObject.FindChild(gameObject, "BottomAnchor/LogPanel/Message/Panel");

        // The message panel's children are cleared on every sync.
        CustomGameObject.AllClearChild(logObj);
        var maxCount = list.Count;
        var startCount = 0;
        // With coopLogMax 4 and 7 entries, startCount is 3, so the first three entries (the
        // newest, after sorting) float over the enemy panel. A shrinking list gives a negative
        // start and nothing animates.
        if (coopLogMax >= 0)
        {
            startCount = maxCount - coopLogMax;
        }
        for (var i = 0; i < maxCount; i++)
        {
            var isNew = false;
            if (startCount > 0)
            {
                isNew = true;
                startCount--;
            }
            if (isNew)
            {
                CoopLogMoveAction.Create(BattleAction.Instance.EnemyPanel, list[i]);
            }
        }
        coopLogMax = list.Count;
    }


    /// <summary>
    /// The sprite name comes from the current global tactics value.
    /// </summary>
    public virtual void UpdateCommandTactics()
    {
        GameView.UpdateAllSprite(CommandAutoAction.AutoButton2, GameWord.GetBattleTacticsSpriteName(GameValue.battleTactics));
    }

    /// <summary>
    /// 操作ボタン押下
    /// </summary>
    public void CommandByHelpButton()
    {
        LogPanel.SetActive(false);
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().SendHelp());
    }

    /// <summary>
    /// 通常攻撃
    /// </summary>
    public void CommandByAttack()
    {
        if (GameBattle.IsDisableSkillAction(selectUnit))
        {
            return;
        }
        ActionSelectList(1);
    }


    //スキル
    public virtual void CommandBySkill()
    {
        selectButton = 2;
        page = 0;
        nowPage = 1;
        maxPage = 1;
        UpdateListForAttackAndSkill(selectUnit);
    }

    /// <summary>
    /// コマンドウィンドウが表示中か
    /// </summary>
    public bool IsItemSelecting
    {
        get
        {
            return CommandWindow.activeSelf;
        }
    }

    public bool IsTargetSelecting
    {
        get
        {
            return TargetPanel.activeSelf;
        }
    }

    //アイテム
    public virtual void CommandByItem()
    {
        if (UserModel.myUser.isTutorial)
        {
            return;
        }
        if (GameBattle.IsDisableSkillAction(selectUnit))
        {
            return;
        }
        if (AutoMode)
        {
            return;
        }
        if (IsTargetSelecting)
        {
            return;
        }

        CommandWindow.SetActive(!CommandWindow.activeSelf);
        CommandWindowNew.SetActive(!CommandWindowNew.activeSelf);

        CommandAutoAction.ItemLabel.text = CommandWindowNew.activeSelf == false ? "スキル" : "アイテム";
        selectButton = 3;
        page = 0;
        nowPage = 1;

        maxPage = UserItemModel.FindAll(x => BaseGameBattle.GetUseItemCount(x.id) > 0 && x.masterItem.isBattle).Count;
        UpdateListForItem(selectUnit);
    }

    /// <summary>
    /// バトル防御
    /// </summary>
    public virtual void CommandByGuard()
    {
        if (BaseGameBattle.isTutorial)
        {
            return;
        }
        if (GameBattle.IsDisableSkillAction(selectUnit))
        {
            return;
        }

        GameBattleUnit battlePlayerUnit = selectUnit;
        selectButton = 4;
        selectCommanId = -1;
        battlePlayerUnit.SetCommand(selectButton, -1, selectCommanId);
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            if (!BattleAction.Instance.isBattlePhase)
            {
                PlayBattle(battlePlayerUnit);
            }
        }
        else
        {
            PlayBattle(battlePlayerUnit);
        }
    }

    /// <summary>
    /// Charge is code 10 with no target. It goes to PlayBattle without the disabled-skill and
    /// effect-wait checks used by guard.
    /// </summary>
    public virtual void CommandByCharge()
    {
        if (BaseGameBattle.isTutorial)
        {
            return;
        }

        GameBattleUnit battlePlayerUnit = selectUnit;
        selectButton = 10;
        selectCommanId = -1;
        battlePlayerUnit.SetCommand(selectButton, -1, selectCommanId);
        PlayBattle(battlePlayerUnit);
    }

    /// <summary>
    /// バトル作戦
    /// </summary>
    public virtual void CommandByTactics()
    {
        if (BaseGameBattle.isTutorial)
        {
            return;
        }
        if (BaseGameBattle.isRankBattle)
        {
            return;
        }
        int next = GameValue.battleTacticsNext;
        ActionSelectTactics(next);
    }
    /// <summary>
    /// オート機能
    /// </summary>
    public virtual void CommonByAuto()
    {
        if (BaseGameBattle.isTutorial)
        {
            return;
        }
        if (IsItemSelecting)
        {
            return;
        }
        if (BaseGameBattle.isRankBattle)
        {
            return;
        }

        if (autoMode)
        {
            CommandByAutoOff();
            UpdateAutoButtonCancel();
        }
        else if (selectMode)
        {
            CommandByAutoOn();
            UpdateAutoButton();
        }
    }

    /// <summary>
    /// The AI fills in selectUnit's command. Then either the per-party selection loop continues or
    /// the battle phase starts for that unit. selectUnit must exist.
    /// </summary>
    public void CommandByAutoOn()
    {
        autoMode = true;

        selectMode = false;

        selectUnit.ExecuteAI();

        if (GameBattle.IsCommandSelectTypeAll)
        {
            CommandSelectStart();
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattlePhase(selectUnit));
        }
    }

    /// <summary>
    /// Clears both flags, so neither the auto path nor manual selection is active until something
    /// reopens selection.
    /// </summary>
    public void CommandByAutoOff()
    {
        autoMode = false;

        selectMode = false;
    }


    /// <summary>
    /// Rank battles hide both buttons. Otherwise the sprite shows the action a tap will take: the
    /// off sprite while auto is on.
    /// </summary>
    public virtual void UpdateAutoButton()
    {
        if (BaseGameBattle.isRankBattle)
        {
            CommandAutoAction.AutoButton1.SetActive(false);
            CommandAutoAction.AutoButton2.SetActive(false);
        }
        else
        {
            GameView.UpdateAllSprite(CommandAutoAction.AutoButton1, autoMode ? "battle_auto_off_btn" : "battle_auto_on_btn");
            GameView.UpdateAllColor(CommandAutoAction.AutoButton1, Color.white);
        }
    }

    /// <summary>
    /// Shows the on sprite greyed after auto is cancelled.
    /// </summary>
    public void UpdateAutoButtonCancel()
    {
        GameView.UpdateAllSprite(CommandAutoAction.AutoButton1, "battle_auto_on_btn");
        GameView.UpdateAllColor(CommandAutoAction.AutoButton1, Color.gray);
    }

    /// <summary>
    /// Removes the current-unit highlight from every unit action.
    /// </summary>
    public void UpdateAllCurrent()
    {
        for (int i = 0; i < _battleUnitActions.Length; i++)
        {
            var unitAction = _battleUnitActions[i];
            unitAction.UpdateCurrent(false);
        }
    }

    /// <summary>
    /// Grey while coopHelpMode is negative, white otherwise.
    /// </summary>
    public void UpdateHelpButton()
    {
        GameView.UpdateAllColor(CommandAutoAction.HelpButton, UserModel.myUser.coopHelpMode < 0 ? Color.gray : Color.white);
    }

    /// <summary>
    /// The footer text is shown unless the effect wait is on. The command window and target panel
    /// are hidden, drops refreshed, footer text cleared and highlights removed.
    /// </summary>
    public virtual void UpdatePhaseStart()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            //何も表示しない
        }
        else
        {
            Text.SetActive(true);
        }

        Command.SetActive(true);
        CommandWindow.SetActive(false);
        TargetPanel.SetActive(false);
        CommandAuto.SetActive(true);

        UpdateGetUI();

        UpdateFootText(string.Empty, true);

        UpdateAllCurrent();
    }

    /// <summary>
    /// During the effect wait, the command window stays open and selection reopens straight away
    /// for the first player in the decision list.
    /// </summary>
    public virtual void UpdateCommandByBattle()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            CommandWindow.SetActive(true);
        }
        else
        {
            Text.SetActive(true);
            CommandWindow.SetActive(false);
        }
        Command.SetActive(true);
        CommandAuto.SetActive(true);
        TargetPanel.SetActive(false);


        UpdateTurnUI();
        // Selection state is reset before the optional reopen; UpdateCommandByUnit then sets
        // selectMode back to true.
        selectButton = -1;
        selectMode = false;



        UpdateAllCurrent();

        UpdateFootText(string.Empty, true);

        //スキル演出中止 ターゲット表示
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            // The following lines assume the list holds at least one player unit, since
            // partyMember is read without a null check.
            var units = BaseGameBattle.GetExecuteDecisionList(5, false);

            GameBattleUnit unit = null;
            foreach (var decisionUnit in units)
            {
                if (decisionUnit.isPlayer)
                {
                    unit = decisionUnit;
                    break;
                }
            }
            selectPlayer = unit.partyMember;

            UpdateCommandByUnit();
        }
    }

    /// <summary>
    /// Like UpdatePhaseStart, but the auto and item bar is hidden as well.
    /// </summary>
    public virtual void UpdateQuestEnd()
    {
        if (!SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            Text.SetActive(true);
        }
        Command.SetActive(true);
        CommandWindow.SetActive(false);
        CommandAuto.SetActive(false);
        TargetPanel.SetActive(false);

        UpdateGetUI();

        UpdateFootText(string.Empty, true);

        UpdateAllCurrent();
    }

    /// <summary>
    /// Scrolling text list behind the footer messages.
    /// </summary>
    [SerializeField] UITextList _windowCenterText;

    /// <summary>
    /// Ignored entirely during the effect wait, including clears. Null or empty text clears the
    /// list; other text is appended and the view scrolls to the bottom.
    /// </summary>
    public virtual void UpdateFootText(string text, bool isClean = false)
    {
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
        {
            return;
        }

        UITextList scroll = _windowCenterText;
        if (text.IsNullOrEmpty())
        {
            scroll.Clear();
            return;
        }
        scroll.Add(text);
        scroll.scrollValue = 1f;
    }
    #endregion

    #region Command
    /// <summary>
    /// With 0 here, the next NextOneTurnPlayer starts at member 1.
    /// </summary>
    public void ResetSelect()
    {
        selectPlayer = 0;
    }

    /// <summary>
    /// Select-all mode walks party slots in order; otherwise the battle supplies the next unit to
    /// act.
    /// </summary>
    public virtual void CommandSelectStart()
    {
        if (GameBattle.IsCommandSelectTypeAll)
        {
            NextOneTurnPlayer();
        }
        else
        {
            NextPlayer();
        }
    }
    /// <summary>
    /// Moves to the next slot and resets the new unit's command outside co-op. Empty or non-acting
    /// slots recurse onward, and reaching 6 starts the battle phase for everyone. Starting from 0
    /// with slot 2 empty, the calls visit 1, then 2 and 3, ending at 6 after slot 5. Auto mode runs
    /// the AI and moves to CommandPhase.
    /// </summary>
    protected void NextOneTurnPlayer()
    {
        selectPlayer++;

        GameBattleUnit battlePlayerUnit = selectUnit;

        if (battlePlayerUnit != null)
        {
            if (!BaseGameBattle.isCoopBattle)
            {
                battlePlayerUnit.ResetCommand();
            }
        }

        if (selectPlayer <= 0)
        {
            NextOneTurnPlayer();
        }
        else if (selectPlayer == 6)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattlePhase(null));
        }
        else
        {
            if (battlePlayerUnit == null)
            {
                NextOneTurnPlayer();
            }
            else
            {
                if (!battlePlayerUnit.isAction)
                {
                    NextOneTurnPlayer();
                }
                else if (BattleAction.Instance.AutoMode)
                {
                    if (battlePlayerUnit != null)
                    {
                        battlePlayerUnit.ExecuteAI();
                    }
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().CommandPhase());
                }
                else
                {
                    //次のユニットを設定して表示
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().PlayerCommandPhase());
                }
            }
        }
    }

    /// <summary>
    /// Never goes below member 1. It steps back over empty or non-acting slots, resetting each
    /// visited unit's command, and reopens selection at the first acting one.
    /// </summary>
    protected void PrevPlayer()
    {
        if (selectPlayer == 1)
        {
            return;
        }
        selectPlayer--;

        GameBattleUnit battlePlayerUnit = selectUnit;

        if (battlePlayerUnit != null)
        {
            battlePlayerUnit.ResetCommand();
        }

        if (selectPlayer == 0)
        {
        }
        else
        {
            if (battlePlayerUnit == null)
            {
                PrevPlayer();
            }
            else
            {
                if (!battlePlayerUnit.isAction)
                {
                    PrevPlayer();
                }
                else
                {
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().PlayerCommandPhase());
                }
            }
        }
    }

    /// <summary>
    /// Retries recursively until ExecuteDecisionUnit returns a unit. Enemies and auto-mode players
    /// get an AI command and fight at once. Players unable to act fight with a reset command.
    /// Otherwise selection opens for that member.
    /// </summary>
    protected virtual void NextPlayer()
    {
        GameBattleUnit battlePlayerUnit = BaseGameBattle.ExecuteDecisionUnit();
        if (battlePlayerUnit == null)
        {
            NextPlayer();
            return;
        }

        //プレイヤー行動前のエフェクト判定
        ChceckEffectToNextPlayer(battlePlayerUnit);

        EnemyTargetSelectAuto();

        // Restarts the result-check coroutine each time a unit is chosen, so only one check is
        // pending.
        StartCoroutineResultCheck();

        if (battlePlayerUnit.isEnemy || BattleAction.Instance.AutoMode)
        {
            battlePlayerUnit.ResetCommand();

            battlePlayerUnit.ExecuteAI();
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattlePhase(battlePlayerUnit));
        }
        else
        {
            if (!battlePlayerUnit.isAction)
            {
                battlePlayerUnit.ResetCommand();
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattlePhase(battlePlayerUnit));
            }
            else
            {
                selectPlayer = battlePlayerUnit.partyMember;
                battlePlayerUnit.ResetCommand();

                //次のユニットを設定して表示
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().PlayerCommandPhase());
            }
        }
    }

    protected void ChceckEffectToNextPlayer(GameBattleUnit unit)
    {
    }


    //死んでいたらターゲットがいるところまで下げる
    public void EnemyTargetSelectAuto()
    {
        if (selectTargetEnemy > 0)
        {
            var unit = BaseGameBattle.GetUnitByEnemies().Find(x => { return x.partyMember == selectTargetEnemy; });
            if (unit != null && unit.isDead)
            {
                //生きてる最初の敵を格納
                for (int i = 0; i < BaseGameBattle.GetUnitByEnemies().Count; i++)
                {
                    if (!BaseGameBattle.GetUnitByEnemies()[i].isDead)
                    {
                        selectTargetEnemy = BaseGameBattle.GetUnitByEnemies()[i].partyMember;
                        break;
                    }
                }
            }
        }
    }

    //スキル使用後にバトルマネージャーにスキル所持者登録 バトルパフェーズ連動
    protected virtual void PlayBattle()
    {
        // Uses the unit for the current selectPlayer.
        PlayBattle(selectUnit);
    }

    /// <summary>
    /// In select-all mode the unit is recorded as finished, its skills refreshed and selection
    /// advanced. Otherwise the battle phase runs for this unit right away.
    /// </summary>
    protected virtual void PlayBattle(GameBattleUnit battleUnit)
    {
        //全ての選択後に実行
        if (GameBattle.IsCommandSelectTypeAll)
        {
            BaseGameBattle.AddBattleActionEndUnit(battleUnit);
            if (battleUnit != null && battleUnit.reference != null)
            {
                battleUnit.reference.UpdateSkills();
            }
            CommandSelectStart();
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattlePhase(battleUnit));
        }
    }
    #endregion

    /// <summary>
    /// True only when DropPanel exists and still has child objects.
    /// </summary>
    public bool IsDropItemRemains()
    {
        GameObject drop = DropPanel;
        return
            !(drop == null) &&
            CustomGameObject.GetChildCount(drop) != 0;
    }

    public GameObject CommandWindowStop
    {
        get
        {
            if (_commandWindowStop == null)
            {
                _commandWindowStop = CustomGameObject.FindChild(Command, "WindowStop");
            }
            return _commandWindowStop;
        }
    }

    public GameObject PhasePanel
    {
        get
        {
            if (_phasePanel == null)
            {
                _phasePanel = CustomGameObject.FindChild(gameObject, "PhasePanel");
            }
            return _phasePanel;
        }
    }

    public GameObject MessagePanel
    {
        get
        {
            if (_messagePanel == null)
            {
                _messagePanel = CustomGameObject.FindChild(gameObject, "MessagePanel");
            }
            return _messagePanel;
        }
    }

    public void SetItemButtonActive(bool active)
    {
        CommandAutoAction.ItemButton.SetActive(active);
    }

    #region title

    /// <summary>
    /// Handle to the running ResultCheck, kept so a new check can replace it.
    /// </summary>
    private Coroutine resultCheck;

    /// <summary>
    /// Stops any previous check first so two never run at once.
    /// </summary>
    public void StartCoroutineResultCheck()
    {
        StopCoroutineResultCheck();
        resultCheck = StartCoroutine(ResultCheck());
    }

    /// <summary>
    /// Clearing the handle also makes a later stop harmless.
    /// </summary>
    public void StopCoroutineResultCheck()
    {
        if (resultCheck != null)
        {
            StopCoroutine(resultCheck);
        }
        resultCheck = null;
    }

    /// <summary>
    /// After BattleEndCorutine finishes, fewer finished units than living units starts the end-wait
    /// phase; 3 finished of 5 alive triggers it. That phase runs on GameCore, so stopping this
    /// coroutine does not stop it.
    /// </summary>
    IEnumerator ResultCheck()
    {
        yield return GameCore.instance.LoadC<BattleController>().BattleEndCorutine();

        int compCount = BaseGameBattle.ActionEndCount;
        int unitCount = BaseGameBattle.GetUnitByAlive().Count;

        if (compCount < unitCount)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleEndWaitPhase(null, true));
        }


        Debug.Log("リザルトチェック終了");
    }

    #endregion
}
