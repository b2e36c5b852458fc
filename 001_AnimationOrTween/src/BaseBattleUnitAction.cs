/*
 * Drives the on-screen figure of one battle unit, player or enemy, on top of CommonAction: its
 * sprite, shadow, HP and MP bars and labels, status-effect icons, target marker, death fade and
 * drops. SettingUnit binds a GameBattleUnit and seeds both the shown and the target HP/MP. Callers
 * then change only the targets (setHp, setMp), and Update eases the shown values toward them each
 * frame and redraws the bars. Update also pages status icons in groups of up to three on two
 * timers, and toggles the enemy target marker from BattleAction's selection. UpdateDeadUnit starts
 * coroutines that wait while the Unit object has child effect objects before fading, hiding or
 * graying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseBattleUnitAction : CommonAction
{
    [SerializeField]
    protected UISprite attributeSprite;

    protected GameBattleUnit unit;

    /// <summary>
    /// showHp/showMp are the values currently drawn; setHp/setMp are the targets. Update moves each
    /// shown value toward its target and redraws.
    /// </summary>
    [SerializeField]
    protected int showHp;
    [SerializeField]
    protected int showMp;

    [SerializeField]
    protected int setHp;
    [SerializeField]
    protected int setMp;
    /// <summary>
    /// SmoothDamp velocity for the HP display, carried between frames by ref.
    /// </summary>
    private float yVelocity;

    /// <summary>
    /// When this timer's Update() returns true, Update shows the next icon group. The 0.1 timer
    /// below polls for a change in the effect count and restarts this one.
    /// </summary>
    private GameTimer effectStatusTimer = new GameTimer(true, 1.5f);
    private GameTimer changeEffectStatusTimer = new GameTimer(true, 0.1f);
    /// <summary>
    /// effectIndex is where the next icon group starts in GetEffectsShow(). effectIndexMax is the
    /// GetEffects() count at the last refresh, which CheckChangeEffectStatus compares against.
    /// </summary>
    protected int effectIndex;
    protected int effectIndexMax;

    /// <summary>
    /// Set through SetDeadForAttacker; it receives the SP heal when this enemy dies and the SP drop
    /// roll succeeds.
    /// </summary>
    private BattleUnitAction _deadForAttacker;

    /// <summary>
    /// Set when CheckDeadUnitEnemy starts and cleared by DeadEndTween when the fade finishes, so a
    /// second death call while fading returns at once.
    /// </summary>
    public bool IsEnemyDeadAction;

    [SerializeField]
    private UISlider _hpBar;
    [SerializeField]
    protected UILabel hpLabel;
    [SerializeField]
    private UISlider _mpBar;
    [SerializeField]
    protected UILabel mpLabel;

    /// <summary>
    /// Backing store for the lazily loaded job property.
    /// </summary>
    private MasterJobModel _job;

    protected string UnitName = "Unit";
    [SerializeField]
    protected GameObject _unitObj;
    [SerializeField]
    private UISprite _unitSprite;
    [SerializeField]
    private UIButton _unitButton;
    [SerializeField]
    private GameObject _unitEffect;
    [SerializeField]
    private UISprite _unitEffectSprite;
    [SerializeField]
    private GameObject _shadow;
    [SerializeField]
    private UISprite _shadowSprite;
    [SerializeField]
    private GameObject _target;

    /// <summary>
    /// Holders for one, two and three icons; the UpdateEffectStatus1/2/3 methods keep exactly one
    /// of them active.
    /// </summary>
    [SerializeField]
    private BattleUnitEffectStatus _EffectStatus1;
    [SerializeField]
    private BattleUnitEffectStatus _EffectStatus2;
    [SerializeField]
    private BattleUnitEffectStatus _EffectStatus3;

    public override void Update()
    {
        if (unit == null)
            return;
        
        // Before BattleAction's first command phase, the MP target is forced to 0 and the shown
        // value to 1, so the MP block below runs every frame. With timeScale 1 the step takes 1
        // down to -2, which clamps to 0, and MP is drawn as 0.
        if (BattleAction.Instance != null && !BattleAction.Instance.isStartOnceCommandPhase)
        {
            this.setMp = 0;
            this.showMp = 1;
        }

        if (showHp != setHp)
        {
            // SmoothDamp uses smoothTime 0.2 and no speed cap. The step is unscaledDeltaTime *
            // 1.5, so the easing ignores Time.timeScale and runs half again as fast. CeilToInt
            // rounds the result up.
            int temp = Mathf.CeilToInt(Mathf.SmoothDamp((float)showHp, (float)setHp, ref yVelocity, 0.2f, float.PositiveInfinity, Time.unscaledDeltaTime * 1.5f));
            // Ceil rounding on the way down can leave the value hovering just above the target, so
            // within 10 it snaps. For example, 105 shown against a 100 target jumps straight to
            // 100.
            if (Mathf.Abs(showHp - setHp) <= 10)
            {
                temp = setHp;
            }

            // Falling: clamp any overshoot below the target, and never draw below 0.
            if (showHp > setHp)
            {
                showHp = temp;
                if (showHp < setHp)
                {
                    showHp = setHp;
                }

                if (showHp < 0)
                {
                    showHp = 0;
                }

                // Enemies get only the slider; players also get the colored label.
                if (unit.isEnemy)
                {
                    UpdateHpForEnemy(showHp, unit.hp);
                }
                else
                {
                    UpdateHpForPlayer(showHp, unit.hp);
                }
            }
            else if (showHp < setHp)
            {
                showHp = temp;
                if (showHp > setHp)
                {
                    showHp = setHp;
                }

                // Rising: the display is also capped at the unit's max HP.
                if (showHp > unit.hp)
                {
                    showHp = unit.hp;
                }

                if (unit.isEnemy)
                {
                    UpdateHpForEnemy(showHp, unit.hp);
                }
                else
                {
                    UpdateHpForPlayer(showHp, unit.hp);
                }
            }
        }

        if (showMp != setMp)
        {
            // MP moves linearly by 3 per frame scaled by timeScale and truncated. At timeScale 0.5
            // the step is (int)1.5 = 1; at 0 the step is 0 and the MP display stops moving.
            int temp = (int)(3 * Time.timeScale);

            if (showMp > setMp)
            {
                showMp -= temp;
                if (showMp < setMp)
                {
                    showMp = setMp;
                }

                if (showMp < 0)
                {
                    showMp = 0;
                }

                // Enemies have no MP display, so only the clamped value is kept.
                if (unit.isEnemy)
                {
                }
                else
                {
                    UpdateMpForPlayer(showMp, unit.mp);
                }
            }
            else if (showMp < setMp)
            {
                showMp += temp;
                if (showMp > setMp)
                {
                    showMp = setMp;
                }

                // Display capped at the unit's max MP.
                if (showMp > unit.mp)
                {
                    showMp = unit.mp;
                }

                if (unit.isEnemy)
                {
                }
                else
                {
                    UpdateMpForPlayer(showMp, unit.mp);
                }
            }
        }

        // If the effect count changed, the icons refresh at once. The 1.5 timer then restarts so
        // the new first group gets a full interval.
        if (changeEffectStatusTimer.Update() && CheckChangeEffectStatus())
        {
            UpdateEffectStatus();
            effectStatusTimer.ResetTime();
        }
        // Otherwise the next icon group is shown on each tick of this timer.
        if (effectStatusTimer.Update())
        {
            UpdateEffectStatus();
        }

        // The marker follows BattleAction.selectTargetEnemy, matched by partyMember. Dead enemies
        // are skipped here because UpdateDeadUnit already hides their marker.
        if (unit.isEnemy && BattleAction.Instance != null)
        {
            if (!unit.isDead)
            {
                if (!Target.activeSelf && BattleAction.Instance.selectTargetEnemy == unit.partyMember)
                {
                    Target.SetActive(true);
                }
                else if(Target.activeSelf && BattleAction.Instance.selectTargetEnemy != unit.partyMember)
                {
                    Target.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The caller guarantees that index+2 is inside the list. In each effect dictionary, key 1
    /// holds the id matched against master entries flagged isIcon. The three entries fill slots 0
    /// to 2 of the three-icon holder.
    /// </summary>
    private void UpdateEffectStatus3(List<Dictionary<int, int>> list, int index)
    {
        _EffectStatus1.gameObject.SetActive(false);
        _EffectStatus2.gameObject.SetActive(false);
        _EffectStatus3.gameObject.SetActive(true);

        var effect1 = list[index];
        var effect2 = list[index + 1];
        var effect3 = list[index + 2];

        var effectData1 = MasterEffectStatusModel.Find((MasterEffectStatusModel x) => { return x.id == effect1[1] && x.isIcon; });
        var effectData2 = MasterEffectStatusModel.Find((MasterEffectStatusModel x) => { return x.id == effect2[1] && x.isIcon; });
        var effectData3 = MasterEffectStatusModel.Find((MasterEffectStatusModel x) => { return x.id == effect3[1] && x.isIcon; });

        if (_EffectStatus3 != null)
        {
            _EffectStatus3.InitPosition(unit, UnitSprite);
            _EffectStatus3.SetIcon(effectData1, 0, effect1);
            _EffectStatus3.SetIcon(effectData2, 1, effect2);
            _EffectStatus3.SetIcon(effectData3, 2, effect3);
        }
    }
    /// <summary>
    /// Same as UpdateEffectStatus3, but uses the two-icon holder and entries index and index+1.
    /// </summary>
    private void UpdateEffectStatus2(List<Dictionary<int, int>> list, int index)
    {
        _EffectStatus1.gameObject.SetActive(false);
        _EffectStatus2.gameObject.SetActive(true);
        _EffectStatus3.gameObject.SetActive(false);

        var effect1 = list[index];
        var effect2 = list[index + 1];

        var effectData1 = MasterEffectStatusModel.Find((MasterEffectStatusModel x) => { return x.id == effect1[1] && x.isIcon; });
        var effectData2 = MasterEffectStatusModel.Find((MasterEffectStatusModel x) => { return x.id == effect2[1] && x.isIcon; });

        if (_EffectStatus2 != null)
        {
            _EffectStatus2.InitPosition(unit, UnitSprite);
            _EffectStatus2.SetIcon(effectData1, 0, effect1);
            _EffectStatus2.SetIcon(effectData2, 1, effect2);
        }
    }
    /// <summary>
    /// Single-icon case, used when only the entry at index remains in the current pass.
    /// </summary>
    private void UpdateEffectStatus1(List<Dictionary<int, int>> list, int index)
    {
        _EffectStatus1.gameObject.SetActive(true);
        _EffectStatus2.gameObject.SetActive(false);
        _EffectStatus3.gameObject.SetActive(false);

        var effect1 = list[index];

        var effectData1 = MasterEffectStatusModel.Find((MasterEffectStatusModel x) => { return x.id == effect1[1] && x.isIcon; });

        if (_EffectStatus1 != null)
        {
            _EffectStatus1.InitPosition(unit, UnitSprite);
            _EffectStatus1.SetIcon(effectData1, 0, effect1);
        }
    }

    /// <summary>
    /// Compares GetEffects() rather than the shown list, so any change in the unit's effects
    /// counts, even one that isn't displayed.
    /// </summary>
    private bool CheckChangeEffectStatus()
    {
        if (effectIndexMax != unit.GetEffects().Count)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Pages through the shown effects three at a time. With 5 effects: index 0 shows 0 to 2 and
    /// the next start is 3; then 3 and 4 are shown and the next start is 5; 5 is out of range, so
    /// paging wraps to 0.
    /// </summary>
    private void UpdateEffectStatus()
    {
        // 살아있고 && 0 이상
        var Effects = unit.GetEffectsShow();

        // With no list or a dead unit, every icon holder is hidden.
        if (Effects == null || unit.isDead)
        {
            SetActiveEffectAll(false);
            return;
        }

        // This check must run before effectIndexMax is updated. After a change, paging restarts
        // from the first group.
        if(CheckChangeEffectStatus())
        {
            effectIndex = 0;
        }
        effectIndexMax = unit.GetEffects().Count;

        int count = Effects.Count;
        if (count > 0)
        {
            int i = effectIndex;
            // Wrap when the list shrank or a pass finished.
            if (count <= i)
            {
                i = 0;
            }

            int cnt = 0;
            if (i + 2 < count)
            {
                cnt = 2;
            }
            else if (i + 1 < count)
            {
                cnt = 1;
            }

            if (cnt == 0) UpdateEffectStatus1(Effects, i);
            else if (cnt == 1) UpdateEffectStatus2(Effects, i);
            else if (cnt == 2) UpdateEffectStatus3(Effects, i);

            i += cnt;
            i += 1;
            effectIndex = i;
        }
        else
        {
            SetActiveEffectAll(false);
            return;
        }

        
    }

    // ユーザーユニット情報 初期化
    public void SettingForUserUnit(UserUnitModel userUnit)
    {
        // A null user unit hides this object. The sprite is named "full_" plus the image id in the
        // user's full atlas; it is made pixel-perfect, then scaled by playerUnitScale and floored
        // (a width of 200 at scale 0.8 becomes 160).
        if (userUnit == null)
        {
            gameObject.SetActive(false);
            return;
        }

        UserUnitModel userUnitData = userUnit;
        UnitName = "Unit";

        UnitSprite.atlas = userUnitData.uiAtlasFull;
        UnitSprite.spriteName = "full_" + userUnitData.imageId.ToString();
        UnitButton.normalSprite = "full_" + userUnitData.imageId.ToString();

        UnitSprite.MakePixelPerfect();
        UnitSprite.width = Mathf.FloorToInt(UnitSprite.width * GameValue.playerUnitScale);
        UnitSprite.height = Mathf.FloorToInt(UnitSprite.height * GameValue.playerUnitScale);
        
    }

    // ユーザーユニット情報 初期化 Home画面
    public virtual void SettingHomeForUserUnit(UserUnitModel userUnit)
    {
        if (userUnit == null)
        {
            gameObject.SetActive(false);
            return;
        }

        UserUnitModel userUnitData = userUnit;
        UnitName = "Unit";

        UnitSprite.atlas = userUnitData.uiAtlasFull;
        UnitSprite.spriteName = "full_" + userUnitData.imageId.ToString();
        UnitButton.normalSprite = "full_" + userUnitData.imageId.ToString();

        UnitSprite.MakePixelPerfect();
        // The home-screen variant scales by enemyUnitScale instead and sizes the shadow from the
        // unit's base job.
        UnitSprite.width = Mathf.FloorToInt(UnitSprite.width * GameValue.enemyUnitScale);
        UnitSprite.height = Mathf.FloorToInt(UnitSprite.height * GameValue.enemyUnitScale);

        UpdateShadow(userUnitData.baseMasterJob);
    }

    /// <summary>
    /// The unit is stored even when null, which makes Update return early. The BattleUnitAction on
    /// this object is registered as unit.reference, which SetPositionEnemy and SetDropSpHeal read.
    /// Seeding shown and target values with the same numbers means the first frame draws nothing
    /// animated.
    /// </summary>
    public void SettingUnit(GameBattleUnit unit)
    {
        this.unit = unit;

        if (unit == null)
            return;

        if (unit.unitType == (int)GameDefine.CharaType.MERCENARY)
        {
            UnitName = "Unit";
        }
        else
        {
            UnitName = "Unit";
        }

        unit.reference = gameObject.GetComponent<BattleUnitAction>();

        this.showHp = unit.nowHp;
        this.showMp = unit.nowMp;
        this.setHp = unit.nowHp;
        this.setMp = unit.nowMp;
    }

    // noraml boss
    public void UpdateNormalEnemy()
    {
        // UpdateUnit must run first: UpdateHpBar sizes the bar from UnitSprite.width, and
        // UpdateShadow falls back to that width when there is no job.
        UpdateUnit();

        UpdateHpBar();
        
        UpdateShadow(job);


        UpdateHpForEnemy(showHp, unit.hp);
        attributeSprite.spriteName = unit.ElementSpriteName();

        // A dead enemy is deactivated by DeadEndProcess once its effect children are gone.
        if (unit.isDead)
        {
            UpdateDeadEnd();
        }

        // Clicking the unit calls ActionEnemy, which passes this unit to BattleAction as the
        // target.
        GameView.UpdateButtonAction(Unit, ActionEnemy);
    }


    public void ActionEnemy()
    {
        BattleAction.Instance.ActionTargetForEnemy(this.unit);
    }

    /// <summary>
    /// The label color is white at 30% HP or more, yellow above 0, and red otherwise, using NGUI
    /// [RRGGBB] tags closed by [-]. For example, 29/100 is yellow. With maxHp 0, a float 0/0 gives
    /// NaN, which fails both tests and shows red.
    /// </summary>
    public virtual void UpdateHpForPlayer(int nowHp, int maxHp)
    {
        float per = (float)nowHp / (float)maxHp;
        string color = string.Empty;

        if (per >= 0.3f)
            color = "[FFFFFF]";
        else if (per > 0f)
            color = "[FFFF00]";
        else
            color = "[FF0000]";

        hpLabel.text = color + string.Format("{0} / {1}[-]", nowHp, maxHp);

        GameView.UpdateSlider(hpBar, nowHp, maxHp);
    }
    public virtual void UpdateHpForEnemy(int nowHp, int maxHp)
    {
        GameView.UpdateSlider(hpBar, nowHp, maxHp);
    }


    /// <summary>
    /// Plain "now / max" text with no color tag, plus the slider.
    /// </summary>
    public virtual void UpdateMpForPlayer(int nowMp, int maxMp)
    {
        mpLabel.text = string.Format("{0} / {1}", nowMp, maxMp);

        GameView.UpdateSlider(MpBar, nowMp, maxMp);
    }

    /// <summary>
    /// Does nothing here; it is a virtual hook for subclasses.
    /// </summary>
    public virtual void UpdateStForPlayer(string detail)
    {
    }
    

    /// <summary>
    /// A null unit hides this object; otherwise it is shown and laid out.
    /// </summary>
    public virtual void UpdateNormalUnit()
    {
        GameObject obj = gameObject;

        if (unit == null)
        {
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);

        int playerCount = BaseGameBattle.GetUnitByPlayersAndHelper().Count;
        int posX = 0;

        // Members are 125 apart, and the row shifts right by 62.5 for each player fewer than five,
        // then truncates to int. With three players, members 1, 2 and 3 land at -125, 0 and 125.
        posX = unit.partyMember * 125 - 375;
        posX += (int)((5-playerCount)*62.5f);

        CustomGameObject.SetPositionX(obj, posX);
        UnitSprite.atlas = unit.uiAtlasFull;
        UnitSprite.spriteName = "full_" + unit.unitImageId.ToString();
        UnitSprite.MakePixelPerfect();
        UnitSprite.width = Mathf.FloorToInt(UnitSprite.width * GameValue.playerUnitScale);
        UnitSprite.height = Mathf.FloorToInt(UnitSprite.height * GameValue.playerUnitScale);

        // Per-unit master offsets and scale are applied to the battle unit's own object. The
        // offset is added to its current local position, so each call adds it again.
        if (isPlayer())
        {
            float diffX = unit.masterUnit.unitDifferencePosX;
            float diffY = unit.masterUnit.unitDifferencePosY;
            float diffScale = unit.masterUnit.unitDifferenceScale;

            Vector3 pos = CustomGameObject.LocalPosition(unit.gameObject);
            pos.x += diffX;
            pos.y += diffY;
            
            CustomGameObject.SetScale(unit.gameObject, diffScale);
            CustomGameObject.SetPosition(unit.gameObject, ref pos);
        }
        
        // Only the targets and the bars are set here; showHp/showMp keep their old values, so
        // Update still animates from them.
        this.setHp = unit.nowHp;
        UpdateHpForPlayer(unit.nowHp, unit.hp);
        this.setMp = unit.nowMp;
        UpdateMpForPlayer(unit.nowMp, unit.mp);
        attributeSprite.spriteName = unit.ElementSpriteName();

        UpdateDeadUnit(unit.isDead);
    }
    /// <summary>
    /// Unity can't start a coroutine on an inactive GameObject, hence the early return.
    /// </summary>
    public virtual void UpdateCurrent(bool active)
    {
        if (!gameObject.activeSelf)
            return;

        StartCoroutine(UpdateCurrentLate(active));
    }
    /// <summary>
    /// Enables the Unit's TweenColor as a highlight. After a frame, when the highlight is turned
    /// off, a living unit's sprite is set back to white.
    /// </summary>
    protected virtual IEnumerator UpdateCurrentLate(bool active)
    {
        Unit.GetComponent<TweenColor>().enabled = active;
        yield return null;
        if (!active)
        {
            if (unit.isAlive)
            {
                UnitSprite.color = Color.white;
            }
        }
    }

    /// <summary>
    /// A 0.1 s scale tween that starts from the current scale, so there is no jump, with no delay.
    /// </summary>
    public void UpdateTweenScale(float scale)
    {
        var scaleData = new Vector3(scale, scale, scale);
        TweenScale ts = TweenScale.Begin(Unit, 0.1f, scaleData);
        ts.from = Unit.transform.localScale;
        ts.delay = 0;
    }

    /// <summary>
    /// true hides the sprite with alpha 0; false restores it.
    /// </summary>
    public void UpdateDamageBlink(bool value)
    {        
        UnitSprite.alpha = value ? 0 : 1;
    }

    public void UpdatePosX(float position)
    {
        CustomGameObject.SetPositionX(Unit, position);
    }
    public void UpdateScale(float scale)
    {
        CustomGameObject.SetScale(Unit, scale);
    }

    public void UpdateColor(Color color)
    {
        UnitSprite.color = color;
    }

    /// <summary>
    /// Waits for unit.IsHpDeadAction(), then for the Unit's effect children to go away, then 0.2 s.
    /// It then tints the unit red, fades the shadow and the unit, and hides the HP bar and
    /// attribute icon.
    /// </summary>
    private IEnumerator CheckDeadUnitEnemy()
    {
        if (IsEnemyDeadAction)
        {
            yield break;
        }

        IsEnemyDeadAction = true;
        while(!unit.IsHpDeadAction())
        {
            yield return null;
        }

        while(IsUnitEffectPlaying())
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        // When no enemy is alive, the CommandWindowStop object is shown.
        if(unit.isEnemy && CustomList.IsEmpty(BaseGameBattle.GetUnitByAliveEnemies()))
        {
            BattleAction.Instance.CommandWindowStop.SetActive(true);
        }

        UISprite sprite = Unit.GetComponent<UISprite>();

        if(sprite != null && sprite.color != Color.red)
        {
            GameView.UpdateColor(Unit, Color.red);
        }

        Shadow.GetComponent<TweenAlpha>().PlayForward();
        // DeadEndTween runs when the fade finishes and clears IsEnemyDeadAction.
        Unit.GetComponent<TweenAlpha>().AddOnFinished(DeadEndTween);
        Unit.GetComponent<TweenAlpha>().PlayForward();

        var hpBarObj = hpBar.gameObject;
        hpBarObj.SetActive(false);
        var attrObj = attributeSprite.gameObject;
        attrObj.SetActive(false);
    }
    /// <summary>
    /// A dead player waits for effect children to clear, then turns gray; a living one turns white
    /// at once.
    /// </summary>
    private IEnumerator CheckDeadUnitPlayer(bool isDead)
    {
        if (isDead)
        {
            while (IsUnitEffectPlaying())
            {
                yield return null;
            }
        }

        GameView.UpdateColor(Unit, isDead ? Color.gray : Color.white);
    }
    
    private void DeadEndTween()
    { IsEnemyDeadAction = false; }

    public void SetDeadForAttacker(BattleUnitAction act)
    {
        this._deadForAttacker = act;
    }

    /// <summary>
    /// Enemy coroutines run on GameCore.instance rather than on this object. Coroutines stop when
    /// their owner's GameObject is deactivated, and DeadEndProcess deactivates this one.
    /// </summary>
    public virtual void UpdateDeadUnit(bool isDead)
    {
        if (unit.isEnemy)
        {
            if (isDead)
            {
                if(UnitEffect != null)
                {
                    UnitEffect.SetActive(false);
                }
                Target.SetActive(false);
                UIButton btn = UnitButton;
                if(btn != null)
                {
                    btn.enabled = false;
                }

                GameCore.instance.StartCoroutine(CheckDeadUnitEnemy());

                // Each drop kind gets its own coroutine. Each coroutine is also told whether the
                // other two kinds drop, and each uses its named child under BattleAction.Gets with
                // UpdateGetUI as the callback.
                bool isDrop = unit.dropItem > 0;
                bool isDropUnit = unit.dropUnit > 0;
                bool isDropGold = unit.dropGold > 0;

                // An SP drop needs GameManager's isEnemyDeadHealSp flag and then a passing
                // IsDropSp roll.
                bool isDropSpHeal = SingletonMonoBehaviour<GameManager>.Instance.isEnemyDeadHealSp;
                isDropSpHeal = isDropSpHeal ? this.IsDropSp() : isDropSpHeal;

                if (isDrop)
                {
                    GameCore.instance.StartCoroutine(
                        BattleDropAction.DropForItem(
                            gameObject
                            , isDropUnit
                            , isDropGold
                            , CustomGameObject.FindChild(BattleAction.Instance.Gets, "Item")
                            , BattleAction.Instance.UpdateGetUI));
                }
                if (isDropUnit)
                {
                    GameCore.instance.StartCoroutine(
                        BattleDropAction.DropForUnit(
                            gameObject
                            , isDrop
                            , isDropGold
                            , CustomGameObject.FindChild(BattleAction.Instance.Gets, "Unit")
                            , BattleAction.Instance.UpdateGetUI));
                }
                if (isDropGold)
                {
                    GameCore.instance.StartCoroutine(
                        BattleDropAction.DropForGold(
                            gameObject
                            , isDrop
                            , isDropUnit
                            , CustomGameObject.FindChild(BattleAction.Instance.Gets, "Gold")
                            , BattleAction.Instance.UpdateGetUI));
                }
                // Skipped if no attacker was recorded; SetDropSpHeal runs on the attacker's
                // component.
                if (isDropSpHeal && this._deadForAttacker != null)
                {
                    GameCore.instance.StartCoroutine(
                        BattleDropAction.DropForSp(
                            gameObject
                            , this._deadForAttacker.gameObject
                            , _deadForAttacker.SetDropSpHeal));
                }
            }
            else
            {
                // Revived enemy: color, bar, attribute icon, effect and button are all restored.
                GameView.UpdateColor(Unit, Color.white);
                gameObject.SetActive(true);
                var hpBarObj = hpBar.gameObject;
                hpBarObj.SetActive(true);
                var attrObj = attributeSprite.gameObject;
                attrObj.SetActive(true);

                if (UnitEffect != null)
                {
                    UnitEffect.SetActive(true);
                }
                UIButton btn = UnitButton;
                if(btn != null)
                {
                    btn.enabled = true;
                }
            }
        }
        else
        {
            // Players run their coroutine on this object, which stays active.
            StartCoroutine(CheckDeadUnitPlayer(isDead));
        }
    }

    public void UpdateDeadEnd()
    {
        StartCoroutine(DeadEndProcess());
    }

    /// <summary>
    /// Polls once per frame and deactivates this object in the frame after the Unit has no children
    /// left.
    /// </summary>
    private IEnumerator DeadEndProcess()
    {
        bool end = false;
        while (!end)
        {
            if (!IsUnitEffectPlaying())
            {
                end = true;
            }

            yield return null;
        }

        gameObject.SetActive(false);
    }


    /// <summary>
    /// "Playing" means the Unit has at least one child object. A missing Unit counts as not
    /// playing.
    /// </summary>
    private bool IsUnitEffectPlaying()
    {
        if(Unit == null)
        {
            return false;
        }

        int child_cnt = CustomGameObject.GetChildCount(Unit);

        if(child_cnt >= 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets only targets, and Update animates toward them. Enemies have no MP display, so only
    /// their HP target moves.
    /// </summary>
    public virtual void UpdateRightNowUnit(int hp, int mp, float damageRate, bool isEnemy)
    {
        if (isEnemy)
        {
            this.setHp = hp;
        }
        else
        {
            this.setHp = hp;
            this.setMp = mp;
        }
    }

    public virtual void UpdateRightNowUnitMp(int mp, bool isEnemy)
    {
        if (isEnemy)
        {
            return;
        }
        else
        {
            this.setMp = mp;
        }
    }

    /// <summary>
    /// Moves setHp by hp. When a unit is set, setHp is kept between 0 and the unit's max HP.
    /// </summary>
    public virtual void AddSetHp(int hp)
    {
        // For example, setHp 30 with hp -50 gives -20, which is clamped to 0.
        this.setHp += hp;

        if (unit != null)
        {
            var maxHp = unit.hp;

            if (this.setHp < 0)
                this.setHp = 0;

            if (this.setHp > maxHp)
                this.setHp = maxHp;
        }
    }

    /// <summary>
    /// Sets only the target; Update does the stepping.
    /// </summary>
    public void UpdateAsyncMp(int startValue, int endValue)
    {
        setMp = endValue;
    }

    /// <summary>
    /// Counts up by one per frame from startValue to endValue inclusive, redrawing the label and
    /// bar; 10 to 13 takes four frames. If startValue exceeds endValue, nothing is drawn. The bar
    /// foreground is hidden at exactly 0.
    /// </summary>
    protected IEnumerator AsyncMp(int startValue, int endValue)
    {
        if (unit.isEnemy)
            yield break;

        int mp = startValue;

        while(mp <= endValue)
        {
            if (mp > endValue)
                mp = endValue;

            if(mpLabel != null)
            {
                mpLabel.text = string.Format("{0} / {1}", mp, unit.mp);
            }

            UISlider sli = MpBar;
            if (sli != null)
            {
                sli.value = (float)mp / unit.mp;
                sli.foregroundWidget.alpha = (sli.value != 0f) ? 1f : 0f;
            }
            yield return null;
            ++mp;
        }
    }


    public int GetUnitWidth()
    {
        return UnitSprite.width;
    }

    // 적 유닛 인원에 따른 정렬
    public void SetPositionEnemy()
    {
        // partyMember is used as a 1-based position here. In a normal battle, enemies sit side by
        // side and are centered as a row. The loop sums the widths of enemies 0 to me-1, which
        // include this one. With three enemies 100 wide, me=1 gives -150 + 100 - 50 = -100, me=2
        // gives 0, and me=3 gives 100. Every enemy's reference and sprite width must already be
        // set.
        int srcCount = 0;
        int dstCount = 0;
        int me = unit.partyMember;

        float diffY = SingletonMonoBehaviour<GameManager>.Instance.battleEnemyPosYDiff;
        

        var rtEnemies = BaseGameBattle.GetUnitByEnemies();

        // 노멀배틀
        if(BaseGameBattle.isNormalBattle)
        {
            // 1~N-1
            for (int i=0 ; i<me ; ++i)
            {
                GameBattleUnit gu = rtEnemies[i];
                srcCount += gu.reference.GetUnitWidth();
            }
            
            // All
            foreach (GameBattleUnit gu in rtEnemies)
            {
                dstCount += gu.reference.GetUnitWidth();
            }

            // 계산하여 pos 확정
            CustomGameObject.SetPositionX(gameObject, -(dstCount/2) + srcCount - unit.reference.GetUnitWidth() / 2);
        }
        // 보스
        else
        {
            // (Hide)1명
            if (rtEnemies.Count == 1)
            {
                CustomGameObject.SetPositionX(gameObject, 0);
            }
            // 2명
            if (rtEnemies.Count == 2)
            {
                if (me == 1)
                {
                    CustomGameObject.SetPositionX(gameObject, -80);
                }
                if (me == 2)
                {
                    CustomGameObject.SetPositionX(gameObject, 80);
                }

            }
            // 3명
            if (rtEnemies.Count == 3)
            {
                if (me == 1)
                {
                    CustomGameObject.SetPositionX(gameObject, -160);
                }
                if (me == 2)
                {
                    CustomGameObject.SetPositionX(gameObject, 0);
                }
                if (me == 3)
                {
                    CustomGameObject.SetPositionX(gameObject, 160);
                }
            }
            // 4명
            else if (rtEnemies.Count == 4)
            {
                if (me == 1)
                {
                    CustomGameObject.SetPositionX(gameObject, -240);
                }
                if (me == 2)
                {
                    CustomGameObject.SetPositionX(gameObject, -80);
                }
                if (me == 3)
                {
                    CustomGameObject.SetPositionX(gameObject, 80);
                }
                if (me == 4)
                {
                    CustomGameObject.SetPositionX(gameObject, 240);
                }
            }

        }

        // With three or more enemies, even members move up by battleEnemyPosYDiff and odd members
        // move down. The shift is relative to the current y, so each call moves them again.
        if (rtEnemies.Count >= 3)
        {
            if (me % 2 == 0)
            {
                CustomGameObject.SetPositionY(gameObject, CustomGameObject.LocalPosition(gameObject).y + diffY);
            }
            else
            {
                CustomGameObject.SetPositionY(gameObject, CustomGameObject.LocalPosition(gameObject).y - diffY);
            }
        }
    }


    /// <summary>
    /// Bosses use the fixed sprite names "boss_1" and "eff_1" from the unit's atlas. They are moved
    /// down by 120, and their TweenPosition endpoints shift by the same amount so the tween stays
    /// aligned; these edits add up on repeated calls.
    /// </summary>
    public void UpdateUnit()
    {
        UnitSprite.atlas = unit.uiAtlasFull;

        if (unit.isBoss)
        {
            UnitSprite.spriteName = "boss_1";
            UnitButton.normalSprite = "boss_1";

            UnitEffectSprite.atlas = unit.uiAtlasFull;
            UnitEffectSprite.spriteName = "eff_1";
            UnitEffect.GetComponent<UIButton>().normalSprite = "eff_1";

            float gadjiupDiff = -120.0f;

            // Position
            TweenPosition tp = Unit.GetComponent<TweenPosition>();
            if(tp != null)
            {
                tp.from.y += gadjiupDiff;
                tp.to.y += gadjiupDiff;
            }

            CustomGameObject.SetPositionY(Unit, gadjiupDiff);

            // For key names containing "boss_2_", the effect layer is shown and both layers get a
            // looping 3 fps sprite animation. The GetComponent checks make sure each animation is
            // added only once.
            if (unit.fullKeyName.IndexOf("boss_2_") >= 0)
            {
                UnitEffect.SetActive(true);
                CustomGameObject.SetPositionY(UnitEffect, gadjiupDiff);

                UISpriteAnimationCustom anim = null;

                if (Unit.GetComponent<UISpriteAnimationCustom>() == null)
                {
                    anim = Unit.AddComponent<UISpriteAnimationCustom>();
                    anim.namePrefix = "boss_";
                    anim.loop = true;
                    anim.snap = false;
                    anim.framesPerSecond = 3;
                    StartCoroutine(_AnimUnit(anim));
                }
                if (UnitEffect.GetComponent<UISpriteAnimationCustom>() == null)
                {
                    anim = UnitEffect.AddComponent<UISpriteAnimationCustom>();
                    anim.namePrefix = "eff_";
                    anim.loop = true;
                    anim.snap = false;
                    anim.framesPerSecond = 3;
                    StartCoroutine(_AnimUnit(anim));
                }
            }
            UnitEffectSprite.MakePixelPerfect();
            UnitEffectSprite.width = Mathf.FloorToInt(UnitEffectSprite.width * GameValue.bossUnitScale);
            UnitEffectSprite.height = Mathf.FloorToInt(UnitEffectSprite.height * GameValue.bossUnitScale);

            UnitSprite.MakePixelPerfect();
            UnitSprite.width = Mathf.FloorToInt(UnitSprite.width * GameValue.bossUnitScale);
            UnitSprite.height = Mathf.FloorToInt(UnitSprite.height * GameValue.bossUnitScale);
        }
        else
        {
            // Non-bosses hide the effect layer and use the "full_" sprite scaled by
            // enemyUnitScale.
            UnitEffect.SetActive(false);
            UnitSprite.spriteName = "full_" + unit.unitImageId.ToString();
            UnitButton.normalSprite = "full_" + unit.unitImageId.ToString();
            UnitSprite.MakePixelPerfect();
            UnitSprite.width = Mathf.FloorToInt(UnitSprite.width * GameValue.enemyUnitScale);
            UnitSprite.height = Mathf.FloorToInt(UnitSprite.height * GameValue.enemyUnitScale);
        }
    }
    /// <summary>
    /// Returns unless the animation reports playing; otherwise it waits one frame and calls Play.
    /// </summary>
    protected IEnumerator _AnimUnit(UISpriteAnimationCustom anim)
    {
        if (!anim.isPlaying)
        {
            yield break;
        }

        yield return null;
        anim.Play();
    }

    /// <summary>
    /// With no job, the shadow becomes 1.2x the unit's width. The integer multiply comes first, so
    /// 199 gives 1194/5 = 238. With a job, its image sets the size, position and visibility (alpha
    /// 0.6 or 0).
    /// </summary>
    public void UpdateShadow(MasterJobModel job)
    {
        if(Shadow == null)
            return;

        if (job == null)
        {
            ShadowSprite.width = UnitSprite.width * 6 / 5;
            return;
        }

        var jobImage = job.masterJobImage;
        ShadowSprite.width = jobImage.width;
        ShadowSprite.height = jobImage.height;
        Shadow.transform.localPosition = new Vector3(jobImage.x, jobImage.y);
        ShadowSprite.alpha = jobImage.show ? 0.6f : 0;
    }

    public void UpdateHpBar()
    {
        // damageRate is read as a percent, so 25 gives a bar value of 0.75. The foreground is
        // hidden only at exactly 0.
        hpBar.value = 1 - unit.damageRate / 100f;
        hpBar.foregroundWidget.alpha = (hpBar.value != 0f) ? 1f : 0f;

        int maxSize = SingletonMonoBehaviour<GameManager>.Instance.battleEnemyHpMaxSize;
        // The bar is 80% of the sprite width, capped at battleEnemyHpMaxSize. A 300-wide sprite
        // gives 240, capped to 200 if that is the max; the fill is 5 narrower than the back.
        int unitSize = UnitSprite.width * 8/10;
        if(maxSize < unitSize)
        {
            unitSize = maxSize;
        }
        CustomGameObject.FindChild(hpBar.gameObject, "Bar").GetComponent<UISprite>().width = unitSize - 5;
        CustomGameObject.FindChild(hpBar.gameObject, "Back").GetComponent<UISprite>().width = unitSize;

        GameObject attr = attributeSprite.gameObject;
        if (attr != null)
        {
            // The attribute icon sits at the bar's left edge.
            int halfSize = unitSize / 2;
            CustomGameObject.SetPositionX(attr, -((float)halfSize));
        }

        if(unit.isBoss)
        {
            CustomGameObject.SetPositionY(hpBar.gameObject, -60);
            CustomGameObject.SetPositionY(attributeSprite.gameObject, -60);
        }
    }
    /// <summary>
    /// Runs on the attacker as the DropForSp callback. It calls ExecuteDamageMp with -100, moves
    /// the MP target to the new nowMp for Update to animate, and refreshes the unit's skills.
    /// </summary>
    public void SetDropSpHeal()
    {
        if (unit == null) return;

        unit.ExecuteDamageMp(-100);
        setMp = unit.nowMp;
        unit.reference.UpdateSkills();
    }

    /// <summary>
    /// Never in rank or coop battles. Range(0, 100) on ints yields 0 to 99, and 0 to 50 passes, so
    /// the chance is 51 in 100.
    /// </summary>
    private bool IsDropSp()
    {
        if (BaseGameBattle.isRankBattle || BaseGameBattle.isCoopBattle)
        {
            return false;
        }
        
        int num = UnityEngine.Random.Range(0, 100);
        int txtCount = 50;

        if (num <= txtCount)
        {
            return true;
        }

        return false;
    }

    public bool isPlayer()
    {
        if (unit == null)
        {
            return false;
        }

        return unit.isPlayer;
    }

    public void Delete()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Shows or hides all three icon holders together.
    /// </summary>
    public void SetActiveEffectAll(bool active)
    {
        _EffectStatus1.gameObject.SetActive(active);
        _EffectStatus2.gameObject.SetActive(active);
        _EffectStatus3.gameObject.SetActive(active);
    }


    
    protected UISlider hpBar
    {
        get
        {
            return _hpBar;
        }
    }
    protected UISlider MpBar
    {
        get
        {
            return _mpBar;
        }
    }

    /// <summary>
    /// Looked up by unit.jobId on first use and cached. A null result is looked up again on the
    /// next access, and SettingUnit does not clear the cache.
    /// </summary>
    protected MasterJobModel job
    {
        get
        {
            if(_job == null)
            {
                _job = MasterJobModel.Find(x => x.id == unit.jobId);
            }
            return _job;
        }
    }

    /// <summary>
    /// Virtual, so subclasses can supply a different object. Tweens, colors, child-count checks and
    /// the death fade all act on this object.
    /// </summary>
    public virtual GameObject Unit
    {
        get
        {
            return _unitObj;
        }
    }

    public UISprite UnitSprite
    {
        get
        {
            return _unitSprite;
        }
    }
    public UIButton UnitButton
    {
        get
        {
            return _unitButton;
        }
    }

    protected GameObject UnitEffect
    {
        get
        {
            return _unitEffect;
        }
    }

    protected UISprite UnitEffectSprite
    {
        get
        {
            return _unitEffectSprite;
        }
    }

    protected GameObject Shadow
    {
        get
        {
            return _shadow;
        }
    }

    protected UISprite ShadowSprite
    {
        get
        {
            return _shadowSprite;
        }
    }

    protected GameObject Target
    {
        get
        {
            return _target;
        }
    }
}
