/*
 * Shows one battle unit's gauge panel: the HP label and bar, the MP (Sp) gauge flashes and the
 * max-gauge frame, the player target marker and the party skill sprite. Create and Generate build
 * the panel from the "Battle/Enemy" prefab, bind the unit and lay it out as a normal enemy. After
 * that, Update compares the inherited showMp with the last value seen each frame and plays effects
 * when MP crosses gauge steps. Target selection goes through the shared BattleAction.Instance, so
 * taps and highlight refreshes on every unit read the same selected party member.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
						
/// <summary>
/// 戦闘するユニットの表示.
/// </summary>
public class BattleUnitAction : BaseBattleUnitAction
{
    /// <summary>
    /// 前回のMP値.
    /// </summary>
	protected int prevNowMp = 0;

	// 演出スプライト
	[SerializeField]
	private UnitPartySkill _unitPartySkill = null;


    /////////////////////////////

	public static GameObject Create(GameObject parent, GameBattleUnit unit)
    {
		GameObject battlePanel = GameView.CreateParts("Battle/Enemy", parent);

		// AddComponentSafe is applied to the freshly created panel, and SettingUnit must run
		// before UpdateNormalEnemy because the layout reads the bound unit.
		BattleUnitAction battleGauge = CustomGameObject.AddComponentSafe<BattleUnitAction>(battlePanel);
		battleGauge.SettingUnit(unit);
		battleGauge.UpdateNormalEnemy();

		return battlePanel;
    }

    /// <summary>
    /// Builds the panel exactly as Create does, with the same prefab and call order.
    /// </summary>
    public static GameObject Generate(GameObject parent, GameBattleUnit unit)
    {
		GameObject battlePanel = GameView.CreateParts("Battle/Enemy", parent);

		BattleUnitAction battleGauge = CustomGameObject.AddComponentSafe<BattleUnitAction>(battlePanel);
		battleGauge.SettingUnit(unit);
		battleGauge.UpdateNormalEnemy();

		return battlePanel;
	}

    /// <summary>
    /// Looked up by name on every access; the effect methods return early when this "Mp" child is
    /// absent.
    /// </summary>
    public GameObject spObject { get { return CustomGameObject.FindChild(gameObject, "Mp"); } }

    // 単体ユニットのアクションターン終了後のMP回復演出
	public virtual void CommandAfterMpRecovery(int max = 1)
	{
		// The per-turn recovery amount comes from the unit, and the max argument does not affect
		// it.
		int recoveryValue = unit.MpRecoveryTurnNum();
        unit.ExecuteDamageMp(-recoveryValue);     	// マイナスは回復を意味する。
	}

    /// <summary>
    /// 敵のHPゲージの色を指定する.
    /// </summary>
    /// <param name="rate"></param>
    /// <returns></returns>
    private Color HpGageBarColor(float rate)
    {
        // Thresholds are inclusive from the low side: rate 0.3 or below is red, above 0.3 up to
        // 0.6 is yellow, and above 0.6 is green.
        Color ret = Color.green;
        if (rate <= 0.3f) {
            ret = Color.red;
        }
        else if (rate <= 0.6f) {
            ret = Color.yellow;
        }
        return ret;
    }

    /// <summary>
    /// バトルゲージのHPを更新する（プレイヤー用).
    /// </summary>
    /// <param name="nowHp"></param>
    /// <param name="maxHp"></param>
    public override void UpdateHpForPlayer(int nowHp, int maxHp) {
        float rate = (float)nowHp / (float)maxHp;
        string colorCode = string.Empty;

        // For example, 25/100 gives 0.25, which is yellow; exactly 0 HP is red, and 30% or more is
        // white.
        if (rate >= 0.3f) {
            colorCode = "[FFFFFF]";
        } else if (rate > 0f) {
            colorCode = "[FFFF00]";
        } else {
            colorCode = "[FF0000]";
        }

        // NGUI colour tag: the code opens the colour and "[-]" closes it, so only the number is
        // tinted.
        hpLabel.text = colorCode + string.Format("{0}[-]", nowHp);
        GameView.UpdateSlider(hpBar, nowHp, maxHp);
    }

    /// <summary>
    /// バトルゲージのHPを更新する(敵用).
    /// </summary>
    /// <param name="nowHp"></param>
    /// <param name="maxHp"></param>
    public override void UpdateHpForEnemy(int nowHp, int maxHp)
    {
		GameView.UpdateSlider(hpBar, nowHp, maxHp);
    }

    public override void Update()
    {
        base.Update();

        if (unit == null) return;

        ////// MP更新 //////

		// 増減分だけ画面へ反映させる
        if (prevNowMp != showMp) {
            int num = isMpGageAccumelated(prevNowMp, showMp, unit.mp);
            if (num != -1) {
                PlayEffectSpGage(num);
            }

            prevNowMp = showMp;
        }

        // MPがMAXの時はキラキラ枠、それ以外はフラッシュ演出
        if (isMpMax(showMp, unit.mp)) {
        	PlayEffectSpMaxGage();
        } else {
        	PlayEffectSpMaxGage(true);
		}
    }

    // ゲージ加算の値の段階
    // return : 段階数
    public int isMpGageAccumelated(int prevMp, int nowMp, int maxMp) {
        // Returns -1 here only when the maximum is not positive and MP did not rise.
        if (maxMp <= 0 && prevMp >= nowMp) return -1;

        // Integer step size: with maxMp 100 the steps are at 20, 40, 60, 80 and 100. A rise from
        // 35 to 65 fails at 100 and 80 and returns 3 at 60, giving the highest step crossed. A
        // decrease never crosses a step upward, so it returns -1.
        var gageValue = maxMp / 5;
        for (var value = 5; value >= 1; value--) {
            if (prevMp < gageValue * value && nowMp >= gageValue * value) return value;
        }
        return -1;
    }

    // MPゲージ量が最大値か。
    public bool isMpMax(int nowMp, int maxMp) {
        return maxMp <= nowMp;
    }

    // MPゲージ更新演出。
    public void PlayEffectSpGage(int num) {
        var go = spObject;
        if (go == null) return;

        go = CustomGameObject.FindChild(go, "SpFlash");
        if (go == null) return;

        // Flash children "EffFlash01" to "EffFlash05" are expected, with the first num of them on
        // and the rest off. For example, num 3 lights 01 to 03.
        for (var index = 1; index <= 5; index++) {
            var eff = CustomGameObject.FindChild(go, "EffFlash0" + index);
            if (index <= num) {
                eff.SetActive(true);
            }
            else {
                eff.SetActive(false);
            }
        }

        var ps = go.GetComponent<ParticleSystem>();
        if (ps != null) {
            // Play(true) also starts particle systems on the child flashes just enabled.
            ps.Play(true);
        }
    }


    // MPゲージMAX時演出
    public void PlayEffectSpMaxGage(bool isStop = false) {
        var go = spObject;
        if (go == null) return;

        go = CustomGameObject.FindChild(go, "Gage/BarMax");
        if (go == null) return;

        if (isStop) {
            go.SetActive(false);
        } else {
            go.SetActive(true);
        }
    }

    public void InitButtonAction(GameObject obj)
    {
        GameView.UpdateButtonAction(obj, ButtonActionPlayer, 1);
    }

    public void ButtonActionPlayer()
    {
        if (unit != null) {
            BattleAction.Instance.SetSelectTargetPlayer(unit.partyMember);
            BattleAction.Instance.UpdateSelectTargetPlayer();
        }
    }

    public void UpdatePlayerTarget()
    {
		if (!isPlayer()) return;

        var playerTarget = BattleAction.Instance.GetSelectTargetPlayer();

        // -1 means no player is selected, so the marker is hidden.
        if (playerTarget == -1) {
            Target.SetActive(false);
        } else {
            if (unit.partyMember == playerTarget) {
                Target.SetActive(true);
            } else {
                Target.SetActive(false);
            }
        }
    }

    public void UpdateSkills()
    {
        if (_unitPartySkill != null) {
            _unitPartySkill.UpdateSkill(unit);
        }
    }


    public bool IsEndSpriteActive { get { return _unitPartySkill != null && _unitPartySkill.isActiveAndEnabled; } }

    /// <summary>
    /// (オーバーライド)BaseBattleUnitActionのオーバーライド.
    /// </summary>
    public override void UpdateNormalUnit()
    {
        base.UpdateNormalUnit();
        if(_unitPartySkill  != null) {
            // Keeps the skill sprite horizontally aligned with this unit after the base layout
            // moves it.
            _unitPartySkill.gameObject.SetPositionX(gameObject.LocalPosition().x);
        }
    }

    protected override IEnumerator UpdateCurrentLate(bool active)
    {
        // Restores the untinted sprite colour when the unit stops being current, unless it is
        // dead.
        if (!active && unit.isAlive) {
            UnitSprite.color = Color.white;
        }
        yield return null;
    }

    /// <summary>
    /// 死亡ユニットの切り替わりを知り、演出非表示を行う。
    /// </summary>
    /// <param name="isDead"></param>
    public override void UpdateDeadUnit(bool isDead)
    {
        base.UpdateDeadUnit(isDead);
        
        // Only player units refresh their skill display when their dead state changes.
        if (unit.isPlayer) {
            UpdateSkills();
        }
    }

    #region BattlePhaseProcess

	private BattleEventProcess _battlePhaseProcess;

	public void SetBattlePhaseProcess(BattleEventProcess process)
	{
		_battlePhaseProcess = process;
	}

	private bool IsBattlePhaseProcessEnd()
	{
		// Counts as ended when no process has been set.
		return _battlePhaseProcess == null || _battlePhaseProcess.IsEnd;
	}

	#endregion
}
