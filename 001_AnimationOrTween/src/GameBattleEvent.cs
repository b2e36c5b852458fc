/*
 * Records one step of a battle's on-screen playback. Each record is tagged with an actionId and
 * fills only the fields that step needs. Most static EventXxx factories build a fresh record, and
 * the matching AddXxx wrapper appends it to the shared BaseGameBattle.battleEvents list through
 * AddAction, so the order of Add calls is the order of playback. Instance methods fall into two
 * groups: play methods push the stored values to the unit view (bua), sound, text or effect
 * objects, and ActionForXxx methods expand one high-level event into a list of simpler records.
 * Several fields change meaning with the event kind, notably index, text, time, position and
 * isBlink.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>戦闘中の処理単位</summary>
public class GameBattleEvent
{
    /// <summary>
    /// Acting unit. Read by PlayEffect, cutin and balloon playback, the death credit in
    /// ActionForDead, and the SP-drop and recoil or drain logic.
    /// </summary>
    public GameBattleUnit attacker;
    /// <summary>
    /// Unit the event applies to. When it is set, UpdateRightNowUnit and UpdateRightNowUnitMp read
    /// its live values instead of the snapshot fields.
    /// </summary>
    public GameBattleUnit target;

    /// <summary>
    /// Master effect definition used by status-apply playback (actionId 13) and by
    /// ActionForExcuteEffect.
    /// </summary>
    private MasterEffectStatusModel effectStatus = null;
    /// <summary>
    /// Effect entry to remove, as returned by GameBattleUnit.GetEffect. ActionForExcuteEffect reads
    /// key 1 as a MasterEffectStatusModel id and compares the sign of key 4 with the incoming
    /// effect value.
    /// </summary>
    private Dictionary<int, int> dicEffects = null;

    /// <summary>
    /// Holds footer text, status popup text, the cutin or balloon name, the damage-line prefix, or
    /// the score head text, depending on the event kind.
    /// </summary>
    private string text = string.Empty;
    /// <summary>
    /// Seconds for wait events, which WaitSecond turns into WaitForSeconds. It is also the shake
    /// duration for the full-screen shake and the lead-in wait inside ActionForDamage.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// Amount shown and applied by PlayDamageEffect. For effect-execution events it is the
    /// triggering hit's damage, which the recoil and drain branches scale.
    /// </summary>
    private int damage = 0;
    /// <summary>
    /// HP and MP snapshots taken when EventUpdateRightNowUnit or EventUpdateRightNowUnitMp builds
    /// the event. They are used only when target is null.
    /// </summary>
    private int hp = 0;
    private int mp = 0;

    /// <summary>
    /// Multi-purpose id: SE id, animation id, status extend value, or party member index, depending
    /// on which factory filled it.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Element passed to the damage popup. The factories default it to 1.
    /// </summary>
    private int element = 0;
    /// <summary>
    /// MP animation range for UpdateAsyncMp. endValue also carries the score total for score
    /// events.
    /// </summary>
    private int startValue = 0;
    private int endValue = 0;
    private int value = 0;

    /// <summary>
    /// Snapshot of the unit's damageRate for view refreshes. For effect execution it is the
    /// hit-rate multiplier instead.
    /// </summary>
    private float damageRate = 0;
    /// <summary>
    /// Horizontal offset for unit shake steps, or the shake amount for the full-screen shake.
    /// </summary>
    private float position = 0;

    private bool isEnemy = false;
    /// <summary>
    /// For removal events this flags a death-driven removal. For dead-state updates it is the dead
    /// state. In ActionForDamage it decides whether a death follow-up is queued.
    /// </summary>
    private bool isDead = false;
    /// <summary>
    /// Damage blink on or off, or the balloon's used-skill flag.
    /// </summary>
    private bool isBlink = false;
    private bool isCritical = false;
    private bool isWeak = false;
    private bool isGuard = false;
    private bool isHeal = false;
    /// <summary>
    /// When true, PlayDamageEffect shows the popup but leaves HP unchanged. ActionForHealMp relies
    /// on this.
    /// </summary>
    private bool isCharge = false;

    /// <summary>
    /// View of the unit, taken from unit.reference. Most play methods call it without a null check,
    /// so they need an event built by a factory that sets it.
    /// </summary>
    private BattleUnitAction bua = null;
    /// <summary>
    /// Units passed to the effect animation. EventPlayEffect replaces this default empty list with
    /// the caller's list reference rather than a copy.
    /// </summary>
    private List<GameBattleUnit> targets = new List<GameBattleUnit>();

    /// <summary>
    /// Set by ActionForDamage once the event has been expanded.
    /// </summary>
    public bool isUsed = false;
    /// <summary>
    /// Stays -1 until a factory assigns the event kind.
    /// </summary>
    public int actionId = -1;
    public int count = -1;// 表示カウント用.
    /// <summary>
    /// Scale passed to UpdateScale (attack events) or UpdateTweenScale (action events).
    /// </summary>
    private float scale = 1.0f;

    /// <summary>
    /// Tint for cutin and balloon events.
    /// </summary>
    private Color color = Color.white;

    /// <summary>
    /// Fields keep their defaults; the static factories fill in what each kind needs.
    /// </summary>
    public GameBattleEvent() { }

    /// <summary>
    /// Creates a new WaitForSeconds from time on every call so a playback coroutine can yield it.
    /// Under Unity it therefore follows scaled time.
    /// </summary>
    public WaitForSeconds WaitSecond() { return new WaitForSeconds(time); }
    /// <summary>
    /// Does nothing when no BattleAction instance exists, so text events can be played with no
    /// battle UI loaded.
    /// </summary>
    public void DisplayText()
    {
        if (BattleAction.Instance != null) { BattleAction.Instance.UpdateFootText(text); }
    }

    /// <summary>
    /// index holds the SE id here, as set by EventPlaySE.
    /// </summary>
    public void PlaySE() { GameCore.instance.PlaySE(index); }

    /// <summary>
    /// The next five methods forward the stored value to the view unchanged. Blink state, shake
    /// offset, attack scale, tween scale and the MP range each come from the matching factory.
    /// </summary>
    public void UpdateUnitDamageBlink() { bua.UpdateDamageBlink(isBlink); }
    public void UpdateUnitDamageShake() { bua.UpdatePosX(position); }
    public void UpdateUnitAttack() { bua.UpdateScale(scale); }
    public void UpdateUnitAction() { bua.UpdateTweenScale(scale); }
    public void UpdateAsyncMp(){ bua.UpdateAsyncMp(startValue,endValue); }

    /// <summary>
    /// Spawns the effect animation chosen by index and hands it the targets, the attacker and the
    /// process by ref. Execute runs as a coroutine on GameCore.instance, so it keeps running after
    /// this returns; the caller gets the action to track it.
    /// </summary>
    public EffectAction PlayEffect(ref BattleEventProcess process)
    {
        EffectAction action = EffectAction.Create(index).GetComponent<EffectAction>();
        action.AddUnits(targets);
        action.AddAttacker(attacker);
        action.AddEventProcess(ref process);
        GameCore.instance.StartCoroutine(action.Execute());
        return action;
    }
    /// <summary>
    /// Shows the damage popup with its flags and element, then adjusts view HP unless isCharge is
    /// set. Example: damage 30 gives AddSetHp(-30), with isHeal true it gives +30, and with
    /// isCharge true HP is left alone.
    /// </summary>
    public void PlayDamageEffect()
    {
        DamageAction action = DamageAction.Create(bua.Unit);
        action.Setting(damage, isCritical, isWeak, isGuard, isHeal, isCharge, bua.isPlayer());
        action.SettingElement(element);
        action.Play();
        if (!isCharge) bua.AddSetHp(isHeal ? damage : -damage);

    }
    /// <summary>
    /// Pops the status text at the unit; the side is taken from the view.
    /// </summary>
    public void PlayStEffect() { StEffectAction.Create(bua.Unit, text, bua.isPlayer()); }

    /// <summary>
    /// index carries the extend value here; the cover branch stores the attacker's id in it.
    /// </summary>
    public void PlayUnitStEffect()
    {
        GameBattleEffect.PlayUnitStEffect(target, effectStatus, index);
    }

    /// <summary>
    /// ActionForDead passes a null entry with isDead true. The effect branches pass the specific
    /// entry with isDead false.
    /// </summary>
    public void RemoveUnitStEffect()
    {
        GameBattleEffect.RemoveUnitStEffect(target, dicEffects, isDead);
    }

    /// <summary>Y座標を上へ変更</summary>
    public void PlayPositionUp(float duration)
    {
        if (bua == null) return;
        GameObject obj = bua.Unit;
        if (obj == null) { return; }
        Vector3 pos = CustomGameObject.LocalPosition(obj);
        pos.y += 30.0f;
        TweenPosition comp = TweenPosition.Begin(obj, duration, pos);
        comp.ignoreTimeScale = false;
    }

    /// <summary>Y座標を下へ変更</summary>
    public void PlayPositionDown(float duration)
    {
        if (bua == null) return;
        GameObject obj = bua.Unit;
        if (obj == null) { return; }
        Vector3 pos = CustomGameObject.LocalPosition(obj);
        pos.y -= 30.0f;
        TweenPosition comp = TweenPosition.Begin(obj, duration, pos);
        comp.ignoreTimeScale = false;

    }

    /// <summary>全体のシェイクする</summary>
    public ShakePositionOnce PlayAllShakeEffect()
    {
        BattleAction obj = BattleAction.Instance;
        if (obj == null) { return null; }
        ShakePositionOnce shake = obj.gameObject.AddComponent<ShakePositionOnce>();
        shake.ShakeAmount = position;
        shake.PlayShake(time);
        return shake;
    }

    /// <summary>カットイン演出</summary>
    public BattleCutin PlayCutinEffect()
    {
        BattleCutin cutin = BattleCutin.Create(BattleAction.Instance.TopObject, attacker, text, color, index);
        return cutin;
    }

    /// <summary>吹き出し演出</summary>
    public BattleSkillBalloon PlaySkillBalloon()
    {
        GameObject parent = BattleAction.Instance.GetSkillBalloonPos;
        BattleSkillBalloon ball = BattleSkillBalloon.CreateCenter(parent, text, isBlink, attacker);
        return ball;
    }

    /// <summary>
    /// Factory-built refresh events leave target null, so they show the values captured when queued
    /// rather than at playback. Example: an event queued at HP 50 still shows 50 even if HP drops
    /// to 20 before it plays.
    /// </summary>
    public void UpdateRightNowUnit()
    {
        if (target == null)
        {
            bua.UpdateRightNowUnit(hp, mp, damageRate, isEnemy);
        }
        else
        {
            bua.UpdateRightNowUnit(target.nowHp, target.nowMp, target.damageRate, target.isEnemy);
        }

    }

    /// <summary>
    /// Same snapshot-versus-live choice as UpdateRightNowUnit, but for MP only.
    /// </summary>
    public void UpdateRightNowUnitMp()
    {
        if (target == null)
        {
            bua.UpdateRightNowUnitMp(mp, isEnemy);
        }
        else
        {
            bua.UpdateRightNowUnitMp(target.nowMp, target.isEnemy);
        }


    }

    public void UpdateRightNowUnitDead()
    {
        bua.UpdateDeadUnit(isDead);
    }

    public void UpdateScore()
    {
    }

    /// <summary>戦闘アクション</summary>
    public List<GameBattleEvent> ActionForDamage()
    {
        isUsed = true;

        //　戦闘リストを作成　最終的には戦闘リストを渡す
        List<GameBattleEvent> actions = new List<GameBattleEvent>();
        // Zero or negative damage counts as no hit.
        bool isHit = damage > 0;

        // The event's own time is the lead-in pause before anything shows.
        actions.Add(EventWait(time));

        if (!isHit)
        {
            actions.Add(EventDisplayText(target.displayName + "はダメージを受けなかった"));
            actions.Add(EventWaitText());
            actions.Add(EventPlayDamageEffect(target, damage, isCritical, isWeak, isGuard, false, false, element));
            return actions;
        }

        // A fixed SE id plays on every hit.
        actions.Add(EventPlaySE(70));
        actions.Add(EventPlayDamageEffect(target, damage, isCritical, isWeak, isGuard, false, false, element));

        if (isHit)
        {
            // The text field works as a prefix before the number. Example: prefix "反動で" and damage
            // 12 give "…は反動で12ポイントのダメージを受けた！".
            actions.Add(EventDisplayText(target.displayName + "は" + text + damage + "ポイントのダメージを受けた！"));

            if (attacker != null && target != null)
            {
                // ダメージドロップ
                foreach (GameBattleUnit unit in attacker.spDropUnit)
                {
                    if (unit == target)
                    {
                        //　味方エネミーチェック
                        List<GameBattleUnit> players = null;
                        if (attacker.isPlayer) players = BaseGameBattle.GetUnitByAlivePlayers();
                        else players = BaseGameBattle.GetUnitByAliveEnemies();

                        GameBattleUnit random = CustomList.GetRandom(players);

                        GameCore.instance.StartCoroutine(BattleDropAction.DropForSp(target.reference.gameObject, random.reference.gameObject, random.reference.SetDropSpHeal));
                    }
                }

                // Removal happens after the loop because changing a List during foreach throws.
                // List.Remove takes out only the first matching entry.
                attacker.spDropUnit.Remove(target);
            }
        }
        // index is the animId given to EventActionForDamage. The shake runs when no animation
        // record exists, or when the record's mode is 2.
        MasterAnimationModel masterAnimMode = MasterAnimationModel.Find(x => x.id == index);
        if (masterAnimMode == null || (masterAnimMode != null && masterAnimMode.mode == 2 && isHit))
        {
            // Seven offsets, 8, -8, 7, -7, 4, -4 then 0, each followed by a 0.05 s wait, give a
            // damped wobble lasting about 0.35 s. The last step returns the unit to rest.
            actions.Add(EventUpdateUnitDamageShake(target, 8));
            actions.Add(EventWaitShake());

            actions.Add(EventUpdateUnitDamageShake(target, -8));
            actions.Add(EventWaitShake());

            actions.Add(EventUpdateUnitDamageShake(target, 7));
            actions.Add(EventWaitShake());

            actions.Add(EventUpdateUnitDamageShake(target, -7));
            actions.Add(EventWaitShake());

            actions.Add(EventUpdateUnitDamageShake(target, 4));
            actions.Add(EventWaitShake());

            actions.Add(EventUpdateUnitDamageShake(target, -4));
            actions.Add(EventWaitShake());

            actions.Add(EventUpdateUnitDamageShake(target, 0));
            actions.Add(EventWaitShake());

        }

        if (isDead)
        {
            // The death step is skipped when BaseGameBattle.isDebugEffect is set.
            if (isHit && !BaseGameBattle.isDebugEffect)
            {
                actions.Add(EventWaitText());
                actions.Add(EventActionForDead(target, attacker));
            }
        }
        return actions;
    }

    /// <summary>死亡アクション 死亡ならここに来る前にターゲットから除外してるよ！</summary>
    public List<GameBattleEvent> ActionForDead()
    {
        if (target.isDead)
        {
            List<GameBattleEvent> actions = new List<GameBattleEvent>();
            actions.Add(EventUpdateRightNowUnitDead(target));
            actions.Add(EventDisplayText(target.displayName + "は倒れた"));
            actions.Add(EventWaitText());

            if (target.isEnemy)
            {
                if (attacker != null && attacker.isPlayer)
                    target.reference.SetDeadForAttacker(attacker.reference);
                // Only enemies get a death turn stamped from BaseGameBattle.turn.
                target.deadTurn = BaseGameBattle.turn;
            }

            if (target.CheckEffect(3, GameValue.effectAutoRevive))
            {
                actions.Add(EventDisplayText(target.displayName + "は自動蘇生した。"));
                actions.Add(EventWaitText());
                // Revive HP is the floor of hp times the effect percentage. Example: hp 200 with a
                // value of 25 revives at 50.
                target.ExecuteRevive(Mathf.FloorToInt(target.hp * (target.GetEffectValue(3, GameValue.effectAutoRevive) / 100.0f)));
                actions.Add(EventActionForRevive(target));
            }

            // Status removal is queued after the revive steps, so a revived unit still loses its
            // effects.
            actions.Add(EventRemovePlayUnitStEffect(target, null, true));

            return actions;
        }
        return null;
    }

    public List<GameBattleEvent> ActionForHeal()
    {
        //　戦闘リストを作成　最終的には戦闘リストを渡す
        List<GameBattleEvent> actions = new List<GameBattleEvent>();
        // isHeal true makes PlayDamageEffect add the amount to view HP instead of subtracting it.
        actions.Add(EventPlayDamageEffect(target, damage, false, false, false, true));
        actions.Add(EventDisplayText(target.displayName + "はＨＰが" + damage + "ポイント回復した！"));
        actions.Add(EventWaitText());

        return actions;
    }

    /// <summary>回復アクション</summary>
    public List<GameBattleEvent> ActionForHealMp()
    {
        //　戦闘リストを作成　最終的には戦闘リストを渡す
        List<GameBattleEvent> actions = new List<GameBattleEvent>();
        // The MP refresh is queued first. The popup uses isCharge so the shown number leaves HP
        // untouched.
        actions.Add(EventUpdateRightNowUnitMp(target));
        actions.Add(EventPlayDamageEffect(target, damage, false, false, false, false, true));
        actions.Add(EventDisplayText(target.displayName + "はSPが回復した！"));

        actions.Add(EventWaitText());

        return actions;
    }


    /// <summary>蘇生アクション</summary>
    public List<GameBattleEvent> ActionForRevive()
    {
        List<GameBattleEvent> actions = new List<GameBattleEvent>();
        actions.Add(EventDisplayText(target.displayName + "は蘇生した！"));
        actions.Add(EventWaitText());

        // Snapshots are taken now; callers run ExecuteRevive first, so the refresh shows revived
        // values.
        actions.Add(EventUpdateRightNowUnit(target));
        actions.Add(EventUpdateRightNowUnitDead(target));
        return actions;
    }

    /// <summary>上下で必要な分だけ処理するもの</summary>
    public List<GameBattleEvent> ActionForExcuteEffect()
    {
        List<GameBattleEvent> actions = new List<GameBattleEvent>();

        // These locals copy the fields; the attacker local shadows the field with the same value.
        GameBattleUnit attacker = this.attacker;
        MasterEffectStatusModel masterEffectStatus = this.effectStatus;
        float hitRate = this.damageRate;

        int effect = masterEffectStatus.effect;
        int type = masterEffectStatus.type;
        int value = masterEffectStatus.value;              //効果値
        // Chance is the master hit times the multiplier, rounded up. Example: hit 80 with
        // multiplier 0.5 gives 40.
        int rate = Mathf.CeilToInt(masterEffectStatus.hit * hitRate);   //効果発動確率

        Dictionary<int, int> status = target.GetEffect(type, effect);               // 効果


        int defence = target.GetPassiveValue(effect);
        // Passive defence removes its percentage of the chance, rounded down. Example: 40 with
        // defence 25 gives floor(40 × 75 / 100) = 30, and defence 100 gives 0.
        rate = Mathf.FloorToInt(rate * (100 - defence) / 100.0f);

        // Unit-status types return early through SetShowEffect, before any hit roll.
        if (GameBattleEffect.IsUnitStatusType(type))
        {
            target.SetShowEffect(actions);
            return actions;
        }

        bool isHit = GameBattleCal.RandHit(rate);

        if (!isHit)
        {
            actions.Add(EventDisplayText("しかし効果はなかった"));
            actions.Add(EventWaitText());
            return actions;
        }


        if (type == 1) ///　状態異常
        {
            if (target.isDead) { return null; }

            // When a matching effect exists, the sign of status[4] is compared with value. An
            // opposite sign cancels the existing effect. The same sign with a value at least as
            // strong, or an unknown current id, replaces it. Anything else has no effect.
            // Examples: status[4] -2 with value 3 cancels; 2 with 3 replaces; 3 with 2 has no
            // effect.
            if (target.CheckEffect(type, effect))
            {
                MasterEffectStatusModel nowMasterEffectStatus = MasterEffectStatusModel.Find(x => x.id == status[1]);

                if (nowMasterEffectStatus != null && status[4] < 0 && value > 0)
                {
                    actions.Add(EventRemovePlayUnitStEffect(target, status));
                    actions.Add(EventDisplayText(target.displayName + "の" + nowMasterEffectStatus.displayName + "を打ち消した"));
                    actions.Add(EventWaitText());
                }
                else if (nowMasterEffectStatus != null && status[4] > 0 && value < 0)
                {
                    actions.Add(EventRemovePlayUnitStEffect(target, status));
                    actions.Add(EventDisplayText(target.displayName + "の" + nowMasterEffectStatus.displayName + "を打ち消した"));
                    actions.Add(EventWaitText());
                    BaseGameBattle.RemovePlayUnitStEffect(target, status, false);
                }
                else if (status[4] > 0 && value >= status[4])
                {
                    Debug.Log("d");
                    actions.Add(EventRemovePlayUnitStEffect(target, status));
                    actions.Add(EventPlayUnitStEffect(target, masterEffectStatus));
                    actions.Add(EventPlayStEffect(target, masterEffectStatus.displayName));
                    actions.Add(EventDisplayText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった"));
                    actions.Add(EventWaitText());
                }
                else if (status[4] < 0 && value <= status[4])
                {
                    Debug.Log("b");
                    actions.Add(EventRemovePlayUnitStEffect(target, status));
                    actions.Add(EventPlayUnitStEffect(target, masterEffectStatus));
                    actions.Add(EventPlayStEffect(target, masterEffectStatus.displayName));
                    actions.Add(EventDisplayText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった"));

                    actions.Add(EventWaitText());
                }
                else if (nowMasterEffectStatus == null)
                {
                    actions.Add(EventRemovePlayUnitStEffect(target, status));
                    actions.Add(EventPlayUnitStEffect(target, masterEffectStatus));
                    actions.Add(EventPlayStEffect(target, masterEffectStatus.displayName));
                    actions.Add(EventDisplayText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった"));
                    actions.Add(EventWaitText());
                }
                else
                {
                    actions.Add(EventDisplayText("しかし効果はなかった"));
                    actions.Add(EventWaitText());
                }
            }
            else
            {
                actions.Add(EventPlayUnitStEffect(target, masterEffectStatus));
                actions.Add(EventPlayStEffect(target, masterEffectStatus.displayName));
                actions.Add(EventDisplayText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった"));
                actions.Add(EventWaitText());
            }
        }
        else if (type == 2) ///　即死
        {
            if (target.isDead) { return null; }

            // Damage equals the target's hp. It is written to the field, applied now, and queued
            // as a plain element-1 hit, with isDead read after the HP change.
            damage = target.hp;
            target.ExecuteDamageHp(damage);

            actions.Add(EventActionForDamage(target, attacker, damage, string.Empty, false, false, false, 1, 0, 0f, target.isDead));
        }
        else if (type == 3)///　強化
        {
            if (target.isDead) { return null; }

            // Types 3 and 4 refuse to stack: an existing effect of the same kind just gets an
            // "already affected" message.
            if (target.CheckEffect(type, effect))
            {
                actions.Add(EventDisplayText(target.displayName + "は既に" + masterEffectStatus.displayName + "にかかっている"));
                actions.Add(EventWaitText());
            }
            else
            {
                actions.Add(EventPlayUnitStEffect(target, masterEffectStatus));
                actions.Add(EventPlayStEffect(target, masterEffectStatus.displayName));
                actions.Add(EventDisplayText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった"));
                actions.Add(EventWaitText());
            }
        }
        else if (type == 4)///　弱化
        {
            if (target.isDead) { return null; }

            if (target.CheckEffect(type, effect))
            {
                actions.Add(EventDisplayText(target.displayName + "は既に" + masterEffectStatus.displayName + "にかかっている"));
                actions.Add(EventWaitText());
            }
            else
            {
                actions.Add(EventPlayUnitStEffect(target, masterEffectStatus));
                actions.Add(EventPlayStEffect(target, masterEffectStatus.displayName));
                actions.Add(EventDisplayText(target.displayName + "は" + masterEffectStatus.displayName + "状態になった"));
                actions.Add(EventWaitText());
            }
        }
        else if (type == 5)///　解除
        {
            if (target.isDead) { return null; }

            // The type-1 entry is checked before the type-3 entry, and at most one is removed.
            if (target.CheckEffect(1, effect))
            {
                Dictionary<int, int> s1 = target.GetEffect(1, effect);
                actions.Add(EventRemovePlayUnitStEffect(target, s1));
                actions.Add(EventDisplayText(target.displayName + "の" + masterEffectStatus.displayName + "を解除した"));
                actions.Add(EventWaitText());
            }
            else if (target.CheckEffect(3, effect))
            {
                Dictionary<int, int> s1 = target.GetEffect(3, effect);
                actions.Add(EventRemovePlayUnitStEffect(target, s1));
                actions.Add(EventDisplayText(target.displayName + "の" + masterEffectStatus.displayName + "を解除した"));
                actions.Add(EventWaitText());
            }
        }
        else if (type == 6) ///　蘇生系
        {
            if (target.isAlive)
            {
            }
            else
            {
                // Revive HP is floor(value / 100 × hp). Example: value 50 with hp 120 gives 60.
                target.ExecuteRevive(Mathf.FloorToInt((value / 100.0f) * target.hp));
                actions.Add(EventActionForRevive(target));
            }
        }
        else if (type == 7) ///　使用者ダメージ系
        {
            if (attacker.isDead) { return null; }

            // Recoil is a percentage of the triggering hit's damage, rounded down. Example: 45
            // damage at value 20 gives 9. The attacker is both source and target of the queued
            // damage event.
            int recoilDamage = Mathf.FloorToInt(damage * (masterEffectStatus.value / 100.0f));
            attacker.ExecuteDamageHp(recoilDamage);

            actions.Add(EventActionForDamage(attacker, attacker, recoilDamage, "反動で", false, false, false, 1, 0, 0f, attacker.isDead));
        }
        else if (type == 8) ///　庇う
        {
            // The attacker's id is passed as the extend value, which PlayUnitStEffect forwards.
            actions.Add(EventPlayUnitStEffect(target, masterEffectStatus, attacker.id));
            actions.Add(EventDisplayText(attacker.displayName + "は" + target.displayName + "をかばう態勢に入った！"));
            actions.Add(EventWaitText());
        }
        else if (type == 9) ///　死亡
        {
            if (target.isDead) { return null; }

            // HP drops by hp and a death event follows directly, with no damage popup.
            target.ExecuteDamageHp(target.hp);
            actions.Add(EventActionForDead(target, attacker));
        }
        else if (type == 10) ///　吸収
        {
            if (attacker.isDead) { return null; }

            // Drain heals by passing a negative amount to ExecuteDamageHp. Example: 60 damage at
            // value 25 heals 15.
            int recoveryHp = Mathf.FloorToInt(damage * (masterEffectStatus.value / 100.0f));
            attacker.ExecuteDamageHp(-1 * recoveryHp);

            actions.Add(EventActionForHeal(attacker, recoveryHp));
        }
        else if (type == 11) ///　追加ダメージ
        {
            if (target.isDead) { return null; }

            int type2 = 0;
            int value2 = masterEffectStatus.value;
            int element2 = 0;
            // Each effect constant maps to a damage kind (1 or 2) and an element from 1 to 6. An
            // unmatched constant leaves element2 at 0, and the branch returns null.
            if (effect == GameValue.effectAddAttackType1E1)
            {
                type2 = 1;
                element2 = 1;
            }
            else if (effect == GameValue.effectAddAttackType1E2)
            {
                type2 = 1;
                element2 = 2;
            }
            else if (effect == GameValue.effectAddAttackType1E3)
            {
                type2 = 1;
                element2 = 3;
            }
            else if (effect == GameValue.effectAddAttackType1E4)
            {
                type2 = 1;
                element2 = 4;
            }
            else if (effect == GameValue.effectAddAttackType1E5)
            {
                type2 = 1;
                element2 = 5;
            }
            else if (effect == GameValue.effectAddAttackType1E6)
            {
                type2 = 1;
                element2 = 6;
            }
            else if (effect == GameValue.effectAddAttackType2E1)
            {
                type2 = 2;
                element2 = 1;
            }
            else if (effect == GameValue.effectAddAttackType2E2)
            {
                type2 = 2;
                element2 = 2;
            }
            else if (effect == GameValue.effectAddAttackType2E3)
            {
                type2 = 2;
                element2 = 3;
            }
            else if (effect == GameValue.effectAddAttackType2E4)
            {
                type2 = 2;
                element2 = 4;
            }
            else if (effect == GameValue.effectAddAttackType2E5)
            {
                type2 = 2;
                element2 = 5;
            }
            else if (effect == GameValue.effectAddAttackType2E6)
            {
                type2 = 2;
                element2 = 6;
            }

            if (element2 == 0)
            {
                return null;
            }

            // The master value is the power for GameBattleCal.Damage. DamageLate then adjusts the
            // result for the element, and it is applied before queuing.
            damage = GameBattleCal.Damage(attacker, target, value2, null, false, type2);
            damage = GameBattleCal.DamageLate(attacker, target, damage, element2);
            target.ExecuteDamageHp(damage);

            actions.Add(EventActionForDamage(target, attacker, damage, "追加ダメージ", false, false, false, element2, 0, 0f, target.isDead));
        }
        else if (type == 12) ///　遅延ダメージ
        {
        }
        else if (type == 13) ///　割合
        {
            Debug.Log("割合");
            if (target.isDead) { return null; }

            if (effect == GameValue.effectRateDamage)
            {
                // target.nowHp * value / 100 is integer division, so it truncates before
                // FloorToInt. Example: nowHp 500 at value 10 gives 50.
                damage = Mathf.FloorToInt(target.nowHp * value / 100);

                // Capped at value times RATE_DAMAGE_COEFFICIENT, then raised to at least 1.
                // Example: with a coefficient of 3, the 50 above becomes 30.
                if (damage > value * MasterDefineModel.GetValueToInt("RATE_DAMAGE_COEFFICIENT"))
                {
                    damage = value * MasterDefineModel.GetValueToInt("RATE_DAMAGE_COEFFICIENT");
                }
                damage = damage >= 1 ? damage : 1;
            }

            target.ExecuteDamageHp(damage);
            actions.Add(EventActionForDamage(target, attacker, damage, "割合ダメージ", false, false, false, 1, 0, 0f, target.isDead));
        }
        return actions;
    }

    /// <summary>
    /// Text events use actionId 0 and carry only the text.
    /// </summary>
    public static GameBattleEvent EventDisplayText(string text)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 0;
        battleEvent.text = text;
        return battleEvent;
    }
    /// <summary>
    /// Each AddXxx wrapper builds its event and appends it to the shared queue in call order.
    /// </summary>
    public static void AddDisplayText(string text)
    {
        AddAction(EventDisplayText(text));
    }

    public static GameBattleEvent EventDisplayText(List<string> texts)
    {
        return null;
    }
    public static void AddDisplayText(List<string> texts)
    {
        AddAction(EventDisplayText(texts));
    }

    /// <summary>
    /// All wait kinds share actionId 2 and differ only in time. Text waits 0.5 s, blink and attack
    /// 0.1 s, shake 0.05 s.
    /// </summary>
    public static GameBattleEvent EventWait(float time)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 2;
        battleEvent.time = time;
        return battleEvent;
    }
    public static void AddWait(float time)
    {
        AddAction(EventWait(time));
    }
    public static GameBattleEvent EventWaitText()
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 2;
        battleEvent.time = 0.5f;
        return battleEvent;
    }
    public static void AddWaitText()
    {
        AddAction(EventWaitText());
    }
    public static GameBattleEvent EventWaitBlink()
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 2;
        battleEvent.time = 0.1f;
        return battleEvent;
    }
    public static void AddWaitBlink()
    {
        AddAction(EventWaitBlink());
    }
    public static GameBattleEvent EventWaitShake()
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 2;
        battleEvent.time = 0.05f;
        return battleEvent;
    }
    public static void AddWaitShake()
    {
        AddAction(EventWaitShake());
    }
    public static GameBattleEvent EventWaitAttack()
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 2;
        battleEvent.time = 0.1f;
        return battleEvent;
    }
    public static void AddWaitAttack()
    {
        AddAction(EventWaitAttack());
    }

    /// <summary>
    /// actionId 1 with no time: the pause ends on input rather than a timer.
    /// </summary>
    public static GameBattleEvent EventWaitForClick()
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId =1;
        return battleEvent;
    }
    public static void AddWaitForClick()
    {
        AddAction(EventWaitForClick());
    }

    /// <summary>
    /// targets is stored by reference, so later changes to the caller's list show up in this event.
    /// </summary>
    public static GameBattleEvent EventPlayEffect(GameBattleUnit attacker, int animationId, List<GameBattleUnit> targets)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 3;
        battleEvent.index = animationId;
        battleEvent.targets = targets;
        battleEvent.attacker = attacker;
        return battleEvent;
    }
    public static void AddPlayEffect(GameBattleUnit attacker, int animationId, List<GameBattleUnit> targets)
    {
        AddAction(EventPlayEffect(attacker, animationId, targets));
    }
    public static GameBattleEvent EventPlaySE(int se)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 5;
        battleEvent.index = se;
        return battleEvent;
    }
    public static void AddPlaySE(int se)
    {
        AddAction(EventPlaySE(se));
    }
    /// <summary>
    /// Captures HP, MP, side and damageRate now without setting target, so playback shows these
    /// values.
    /// </summary>
    public static GameBattleEvent EventUpdateRightNowUnit(GameBattleUnit unit)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 4;
        battleEvent.hp = unit.nowHp;
        battleEvent.mp = unit.nowMp;
        battleEvent.isEnemy = unit.isEnemy;
        battleEvent.damageRate = unit.damageRate;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateRightNowUnit(GameBattleUnit unit)
    {
        AddAction(EventUpdateRightNowUnit(unit));
    }
    
    /// <summary>
    /// Captures the same fields as EventUpdateRightNowUnit under actionId 32; only MP is shown at
    /// playback.
    /// </summary>
    public static GameBattleEvent EventUpdateRightNowUnitMp(GameBattleUnit unit)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 32;
        battleEvent.hp = unit.nowHp;
        battleEvent.mp = unit.nowMp;
        battleEvent.isEnemy = unit.isEnemy;
        battleEvent.damageRate = unit.damageRate;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateRightNowUnitMp(GameBattleUnit unit)
    {
        AddAction(EventUpdateRightNowUnitMp(unit));
    }
    /// <summary>
    /// The dead flag is read at creation, so a later revive does not change what this step shows.
    /// </summary>
    public static GameBattleEvent EventUpdateRightNowUnitDead(GameBattleUnit unit)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 6;
        battleEvent.isDead = unit.isDead;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateRightNowUnitDead(GameBattleUnit unit)
    {
        AddAction(EventUpdateRightNowUnitDead(unit));
    }

    /// <summary>
    /// The start and end MP values are stored for an animated MP change.
    /// </summary>
    public static GameBattleEvent EventUpdateAsyncMp(GameBattleUnit unit, int startValue, int endValue)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 16;
        battleEvent.startValue = startValue;
        battleEvent.endValue = endValue;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateAsyncMp(GameBattleUnit unit,int startValue,int endValue)
    {
        AddAction(EventUpdateAsyncMp(unit,startValue,endValue));
    }

    public static GameBattleEvent EventUpdateUnitDamageBlink(GameBattleUnit unit, bool isBlink)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 7;
        battleEvent.isBlink = isBlink;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateUnitDamageBlink(GameBattleUnit unit, bool isBlink)
    {
        AddAction(EventUpdateUnitDamageBlink(unit, isBlink));
    }

    /// <summary>
    /// Action events (9) use UpdateTweenScale, while attack events (10) use UpdateScale.
    /// </summary>
    public static GameBattleEvent EventUpdateUnitAction(GameBattleUnit unit, float scale)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 9;
        battleEvent.scale = scale;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateUnitAction(GameBattleUnit unit, float scale)
    {
        AddAction(EventUpdateUnitAction(unit, scale));
    }
    public static GameBattleEvent EventUpdateUnitAttack(GameBattleUnit unit, float scale)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 10;
        battleEvent.scale = scale;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateUnitAttack(GameBattleUnit unit, float scale)
    {
        AddAction(EventUpdateUnitAttack(unit, scale));
    }
    /// <summary>
    /// Offset for one shake step; ActionForDamage chains several of these, ending at 0.
    /// </summary>
    public static GameBattleEvent EventUpdateUnitDamageShake(GameBattleUnit unit, float position)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 8;
        battleEvent.position = position;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddUpdateUnitDamageShake(GameBattleUnit unit, float position)
    {
        AddAction(EventUpdateUnitDamageShake(unit, position));
    }
    /// <summary>
    /// Defaults are element 1 and isCharge false, so a plain call changes view HP by the amount.
    /// </summary>
    public static GameBattleEvent EventPlayDamageEffect(GameBattleUnit unit, int damage, bool isCritical, bool isWeak, bool isGuard, bool isHeal,bool isCharge = false,int element = 1)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 11;
        battleEvent.damage = damage;
        battleEvent.bua = unit.reference;
        battleEvent.isCritical = isCritical;
        battleEvent.isWeak = isWeak;
        battleEvent.isGuard = isGuard;
        battleEvent.isHeal = isHeal;
        battleEvent.isCharge = isCharge;
        battleEvent.element = element;
        return battleEvent;
    }
    public static void AddPlayDamageEffect(GameBattleUnit unit, int damage, bool isCritical, bool isWeak, bool isGuard, bool isHeal, bool isCharge = false,int element = 1)
    {
        AddAction(EventPlayDamageEffect(unit, damage, isCritical, isWeak, isGuard, isHeal, isCharge,element));
    }
    public static GameBattleEvent EventPlayStEffect(GameBattleUnit unit, string text)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 14;
        battleEvent.text = text;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddPlayStEffect(GameBattleUnit unit, string text)
    {
        AddAction(EventPlayStEffect(unit, text));
    }
    /// <summary>
    /// extend lands in index; the cover branch passes the attacker's id here.
    /// </summary>
    public static GameBattleEvent EventPlayUnitStEffect(GameBattleUnit unit, MasterEffectStatusModel effectStatus, int extend = 0)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 13;
        battleEvent.target = unit;
        battleEvent.index = extend;
        battleEvent.effectStatus = effectStatus;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddPlayUnitStEffect(GameBattleUnit unit, MasterEffectStatusModel effectStatus, int extend = 0)
    {
        AddAction(EventPlayUnitStEffect(unit, effectStatus, extend));
    }

    /// <summary>
    /// A null effects entry with isDead true is what ActionForDead queues after a death.
    /// </summary>
    public static GameBattleEvent EventRemovePlayUnitStEffect(GameBattleUnit unit, Dictionary<int, int> effects, bool isDead = false)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 12;
        battleEvent.target = unit;
        battleEvent.dicEffects = effects;
        battleEvent.isDead = isDead;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }

    public static void RemovePlayUnitStEffect(GameBattleUnit unit, Dictionary<int, int> effects, bool isDead = false)
    {
        AddAction(EventRemovePlayUnitStEffect(unit, effects, isDead));
    }
    /// <summary>
    /// afterScore goes into endValue, addScore into value and headText into text.
    /// </summary>
    public static GameBattleEvent EventUpdateScore(int afterScore, int addScore,string headText = "")
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 17;
        battleEvent.endValue = afterScore;
        battleEvent.value = addScore;
        battleEvent.text = headText;
        return battleEvent;
    }
    public static void AddUpdateScore(int afterScore,int addScore, string headText = "")
    {
        AddAction(EventUpdateScore(afterScore, addScore, headText));
    }
    /// <summary>
    /// Only player units get a position tween. Null or non-player units return null, and
    /// AddPlayPositionUp then appends nothing.
    /// </summary>
    public static GameBattleEvent EventPlayPositionUp(GameBattleUnit unit)
    {
        if(unit == null || !unit.isPlayer)
        {
            return null;
        }

        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 18;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddPlayPositionUp(GameBattleUnit unit)
    {
        var obj = EventPlayPositionUp(unit);
        if(obj != null)
        {
            AddAction(obj);
        }
    }
    public static GameBattleEvent EventPlayPositionDown(GameBattleUnit unit)
    {
        if (unit == null || !unit.isPlayer)
        {
            return null;
        }

        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 19;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddPlayPositionDown(GameBattleUnit unit)
    {
        var obj = EventPlayPositionDown(unit);
        if (obj != null)
        {
            AddAction(obj);
        }
    }
    /// <summary>
    /// amount is stored in position, which PlayAllShakeEffect uses as the shake amount.
    /// </summary>
    public static GameBattleEvent EventPlayAllShakeEffect(float time, float amount)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 20;
        battleEvent.time = time;
        battleEvent.position = amount;
        return battleEvent;
    }
    public static void AddPlayAllShakeEffect(float time, float amount)
    {
        AddAction(EventPlayAllShakeEffect(time, amount));
    }

    /// <summary>
    /// Name and color come from the skill's master data, and the party member slot goes into index
    /// for the cutin.
    /// </summary>
    public static GameBattleEvent EventPlayCutinEffect(GameBattleUnit unit,GameSkillModel skill)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 21;
        battleEvent.bua = unit.reference;
        battleEvent.attacker = unit;
        battleEvent.text = skill.masterSkill.name;
        battleEvent.color = skill.masterSkill.SkillCutinEffectColor;
        battleEvent.index = unit.partyMember;
        return battleEvent;
    }
    public static void AddPlayCutinEffect(GameBattleUnit unit, GameSkillModel skill)
    {
        var obj = EventPlayCutinEffect(unit,skill);
        if (obj != null)
        {
            AddAction(obj);
        }
    }

    public static GameBattleEvent EventPlaySkillBalloon(GameBattleUnit unit,string name, Color col, bool isUsedSkill = true)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 22;
        battleEvent.bua = unit.reference;
        battleEvent.attacker = unit;
        battleEvent.text = name;
        battleEvent.color = col;
        battleEvent.isBlink = isUsedSkill;
        return battleEvent;
    }
    /// <summary>
    /// This overload unpacks the skill's name and cutin color into the string overload.
    /// </summary>
    public static GameBattleEvent EventPlaySkillBalloon(GameBattleUnit unit, GameSkillModel skill, bool isUsedSkill = true)
    {
        return EventPlaySkillBalloon(unit,skill.masterSkill.name, skill.masterSkill.SkillCutinEffectColor, isUsedSkill);
    }
    public static void AddPlaySkillBalloon(GameBattleUnit unit, string name, Color col, bool isUsedSkill = true)
    {
        // The string overload appends only while isSp0BalloonShow is on.
        if (!GameManager.Instance.isSp0BalloonShow) return;

        var obj = EventPlaySkillBalloon(unit,name, col,isUsedSkill);
        if (obj != null)
        {
            AddAction(obj);
        }
    }
    public static void AddPlaySkillBalloon(GameBattleUnit unit, GameSkillModel skill, bool isUsedSkill = true)
    {
        // The skill overload skips only when the flag is off and the skill costs nothing. Example:
        // with the flag off, a consume of 5 still shows and a consume of 0 does not.
        if (!GameManager.Instance.isSp0BalloonShow && skill.consume <= 0) return;

        var obj = EventPlaySkillBalloon(unit,skill, isUsedSkill);
        if (obj != null)
        {
            AddAction(obj);
        }

    }

    public static GameBattleEvent EventPlayUnitActionEnd(GameBattleUnit unit)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 23;
        battleEvent.attacker = unit;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }
    public static void AddPlayUnitActionEnd(GameBattleUnit unit)
    {
        AddAction(EventPlayUnitActionEnd(unit));
    }

    public static GameBattleEvent EventTurnEnd()
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 24;
        return battleEvent;
    }
    public static void AddTurnEnd()
    {
        AddAction(EventTurnEnd());
    }

    /// <summary>
    /// Heal events set only target and amount; ActionForHeal builds the view steps from
    /// target.reference.
    /// </summary>
    public static GameBattleEvent EventActionForHeal(GameBattleUnit targetUnit, int damage)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId =26;
        battleEvent.target = targetUnit;
        battleEvent.damage = damage;
        return battleEvent;
    }
    public static void AddActionForHeal(GameBattleUnit targetUnit, int damage)
    {
        AddAction(EventActionForHeal(targetUnit, damage));
    }

    public static GameBattleEvent EventActionForHealMp(GameBattleUnit targetUnit, int damage)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 27;
        battleEvent.target = targetUnit;
        battleEvent.damage = damage;
        return battleEvent;
    }
    public static void AddActionForHealMp(GameBattleUnit targetUnit, int damage)
    {
        AddAction(EventActionForHealMp(targetUnit, damage));
    }

    /// <summary>
    /// isDefence is stored as isGuard and animId as index, which ActionForDamage uses to find the
    /// animation record. time is the lead-in wait. Callers pass isDead after applying HP, so it
    /// reflects the unit's state after the hit.
    /// </summary>
    public static GameBattleEvent EventActionForDamage(GameBattleUnit targetUnit, GameBattleUnit attacker, int damage, string addDetail = "",bool isCritical = false,bool isWeak = false,bool isDefence = false,int element = 1,int animId = 0 ,float time = 0f, bool isDead = false,int count = 0 )
    {


        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 25;
        battleEvent.attacker = attacker;
        battleEvent.target = targetUnit;
        battleEvent.damage = damage;
        battleEvent.text = addDetail;
        battleEvent.isCritical = isCritical;
        battleEvent.isWeak = isWeak;
        battleEvent.isGuard = isDefence;
        battleEvent.element = element;
        battleEvent.index = animId;
        battleEvent.time = time;
        battleEvent.isDead = isDead;
        battleEvent.count = count;

        return battleEvent;
    }
    public static void AddActionForDamage(GameBattleUnit targetUnit, GameBattleUnit attacker, int damage, string addDetail = "", bool isCritical = false, bool isWeak = false, bool isDefence = false, int element = 1, int animId = 0, float time = 0f, bool isDead = false ,int count = 0)
    {
        AddAction(EventActionForDamage(targetUnit, attacker, damage, addDetail, isCritical, isWeak, isDefence, element, animId, time, isDead,count));
    }

    public static GameBattleEvent EventActionForRevive(GameBattleUnit targetUnit)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 28;
        battleEvent.target = targetUnit;
        return battleEvent;
    }
    public static void AddActionForRevive(GameBattleUnit targetUnit)
    {
        AddAction(EventActionForRevive(targetUnit));
    }

    /// <summary>
    /// attacker may be null, in which case ActionForDead credits no killer.
    /// </summary>
    public static GameBattleEvent EventActionForDead(GameBattleUnit targetUnit, GameBattleUnit attacker = null)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 29;
        battleEvent.target = targetUnit;
        battleEvent.attacker = attacker;
        battleEvent.bua = targetUnit.reference;
        return battleEvent;
    }
    public static void AddActionForDead(GameBattleUnit targetUnit, GameBattleUnit attacker = null)
    {
        AddAction(EventActionForDead(targetUnit, attacker));
    }

    /// <summary>
    /// hitRate is stored in damageRate. damage is the triggering hit, which the recoil, drain and
    /// rate branches read.
    /// </summary>
    public static GameBattleEvent EventActionForExcuteEffect(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1)
    {
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 30;
        battleEvent.attacker = use;
        battleEvent.target = target;
        battleEvent.effectStatus = masterEffectStatus;
        battleEvent.damage = damage;
        battleEvent.damageRate = hitRate;
        return battleEvent;
    }
    public static void AddActionForExcuteEffect(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1)
    {
        AddAction(EventActionForExcuteEffect(use, target, masterEffectStatus, damage, hitRate));
    }

    /// <summary>
    /// Returns null for a null unit.
    /// </summary>
    public static GameBattleEvent EventEnd(GameBattleUnit unit)
    {
        if(unit == null)
        {
            return null;
        }
        GameBattleEvent battleEvent = new GameBattleEvent();
        battleEvent.actionId = 31;
        battleEvent.target = unit;
        battleEvent.bua = unit.reference;
        return battleEvent;
    }

    /// <summary>
    /// Appends to the static BaseGameBattle.battleEvents list, which every caller in the battle
    /// shares.
    /// </summary>
    static void AddAction(GameBattleEvent battleEvent)
    {
        BaseGameBattle.battleEvents.Add(battleEvent);
    }
    /// <summary>
    /// Same as AddAction but appends to the separate BaseGameBattle.battleEvents2 list.
    /// </summary>
    static void AddAction2(GameBattleEvent battleEvent)
    {
        BaseGameBattle.battleEvents2.Add(battleEvent);
    }
}
