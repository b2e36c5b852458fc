/*
 * Builds and drives the battle screen panel and keeps the live one in the static Instance, which
 * other battle code such as the drop animations reaches. Create destroys any previous panel,
 * builds a new one, stops the SP effect, and resets the footer text, cut-in depth and event
 * process state. The phase methods switch the command, text, window and target objects on or off.
 * The unit methods match battle units to per-slot BattleUnitAction views by partyMember number.
 * Player and enemy target selection are toggles, so picking the same value twice clears it to -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleAction : BaseBattleAction
{
	protected BattleTrunUnitManager battleTurnUnitManager;

	public static BattleAction Instance;

	private GameObject _skillBalloonPos;

	private void Awake()
	{
		// Clears the mission-clear flag on GameManager as soon as this component wakes.
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	public static GameObject Create(GameObject parent, int depth)
	{
		// The previous Instance's panel is destroyed, so only one battle panel is on screen once the
		// new panel is built.
		if (Instance != null) UnityEngine.Object.DestroyImmediate(Instance.gameObject);
		GameObject gameObject = GameView.CreatePanel("Battle/Battle", parent, depth);
		Instance = gameObject.AddComponentSafe<BattleAction>();
		// The SpEff particle system is stopped here so it stays idle until PlaySpAllHealEffect
		// starts it.
		UnityEngine.ParticleSystem particleSystem = Instance.StatusPanel.FindComponent<UnityEngine.ParticleSystem>("SpEff");
		if (particleSystem != null)
		{
			particleSystem.Stop();
		}
		Instance.UpdateFootText(string.Empty, true);
		Instance.isStartOnceCommandPhase = false;
		// Resets the static cut-in depth offset to zero, so BattleCutin stacking starts over for
		// the new panel.
		BattleCutin.ClearBaseDepth();
		BattleEventProcess.ClearActiveEventProcess();
		return gameObject;
	}

	public void CommandAfterMpRecovery()
	{
		List<GameBattleUnit> unitByAlive = BaseGameBattle.GetUnitByAlive();
		// The count of living units is taken before the loop and passed to every view. Units whose
		// reference is null are skipped but still counted.
		int count = unitByAlive.Count;
		foreach (GameBattleUnit item in unitByAlive)
		{
			GameBattleUnit gbu = item;
			BattleUnitAction reference = gbu.reference;
			if (!(reference == null))
			{
				reference.CommandAfterMpRecovery(count);
				reference.UpdateRightNowUnit(gbu.nowHp, gbu.nowMp, 0f, gbu.isEnemy);
			}
		}
	}

	public void UpdateUnitAll()
	{
		// Refreshes party slots 1 to 5. List.Find returns null for a slot that no player or helper
		// occupies, and that null is passed on to SettingUnit.
		UpdateUnit(1);
		UpdateUnit(2);
		UpdateUnit(3);
		UpdateUnit(4);
		UpdateUnit(5);
	}

	public override void UpdateUnit(int member)
	{
		GameBattleUnit gameBattleUnit = BaseGameBattle.GetUnitByPlayersAndHelper().Find((GameBattleUnit x) => x.partyMember == member);
		BattleUnitAction battleUnitAction = GetBattleUnitAction(member);
		battleUnitAction.SettingUnit(gameBattleUnit);
		battleUnitAction.UpdateNormalUnit();
	}

	public override void UpdateUnitBattleStart(int member)
	{
		GameBattleUnit gameBattleUnit = BaseGameBattle.GetUnitByPlayersAndHelper().Find((GameBattleUnit x) => x.partyMember == member);
		BattleUnitAction battleUnitAction = GetBattleUnitAction(member);
		battleUnitAction.SettingUnit(gameBattleUnit);
		battleUnitAction.UpdateNormalUnit();
		// Unlike UpdateUnit, this also sets up the view's button actions, so it is the variant
		// used at battle start.
		battleUnitAction.InitButtonAction(battleUnitAction.gameObject);
	}

	/// <summary>
	/// Passing the current value deselects. With targetPlayer 3, SetSelectTargetPlayer(3) gives -1,
	/// and SetSelectTargetPlayer(2) gives 2.
	/// </summary>
	public void SetSelectTargetPlayer(int num)
	{
		if (targetPlayer == num)
		{
			targetPlayer = -1;
		}
		else
		{
			targetPlayer = num;
		}
	}

	public int GetSelectTargetPlayer()
	{
		return targetPlayer;
	}

	public void UpdateSelectTargetPlayer()
	{
		List<GameBattleUnit> unitByPlayersAndHelper = BaseGameBattle.GetUnitByPlayersAndHelper();
		foreach (GameBattleUnit item in unitByPlayersAndHelper)
		{
			if (item != null && item.reference != null)
			{
				item.reference.UpdatePlayerTarget();
			}
		}
	}

	public void PlaySpAllHealEffect()
	{
		UnityEngine.ParticleSystem particleSystem = StatusPanel.FindComponent<UnityEngine.ParticleSystem>("SpEff");
		if (particleSystem != null)
		{
			particleSystem.Play();
		}
	}

	public override void UpdateListForAttackAndSkill(GameBattleUnit selUnit)
	{
		CommandWindow.SetActive(false);
		CommandWindowNew.SetActive(true);
		foreach (BattleUnitAction battleUnitAction in _battleUnitActions)
		{
			battleUnitAction.UpdateSkills();
		}
	}

	public override void UpdatePhaseStart()
	{
		// Text is shown only when isNonAttacEffectkWait is false. Command, auto and the skill list
		// are refreshed either way.
		if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
		{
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
		Instance.UpdateListForAttackAndSkill(null);
	}

	public override void UpdateCommandByBattle()
	{
		// With the flag set, CommandWindowNew is shown and CommandWindow is left as it is.
		// Otherwise Text is shown and CommandWindow is hidden.
		if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
		{
			CommandWindowNew.SetActive(true);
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
		// Clears the pending button selection so the next command starts from nothing.
		selectButton = -1;
		selectMode = false;
		UpdateAllCurrent();
		UpdateFootText(string.Empty, true);
	}

	public override void UpdateQuestEnd()
	{
		if (!SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait)
		{
			Text.SetActive(true);
		}
		Command.SetActive(true);
		CommandWindow.SetActive(false);
		TargetPanel.SetActive(false);
		UpdateGetUI();
		UpdateFootText(string.Empty, true);
		UpdateAllCurrent();
	}

	/// <summary>
	/// Target code 1 acts on the enemy whose partyMember equals selectTargetEnemy. Code 2 with a
	/// skill uses selectTargetPlayer, or else picks a target itself. Codes 3 to 8 act at once. Code
	/// 2 without a skill, and any other code, opens the target window.
	/// </summary>
	protected override void UpdateTargetWindowForEffect(bool isAlive, int target, GameBattleUnit myPlayer, MasterSkillModel masterSkill = null)
	{
		List<GameBattleUnit> list = null;
		if (target == 1)
		{
			GameBattleUnit t = BaseGameBattle.GetUnitByEnemies().Find((GameBattleUnit x) => x.partyMember == selectTargetEnemy);
			ActionTargetNonNull(t, myPlayer);
			return;
		}
		else if (target == 2)
		{
			if (masterSkill == null)
			{
				list = ((!isAlive) ? BaseGameBattle.GetUnitByDeadPlayers() : BaseGameBattle.GetUnitByAlivePlayers());
			}
			else
			{
				if (selectTargetPlayer != null)
				{
					ActionTarget(selectTargetPlayer, myPlayer);
				}
				else
				{
					list = ((!isAlive) ? BaseGameBattle.GetUnitByDeadPlayers() : BaseGameBattle.GetUnitByAlivePlayers());
					GameBattleUnit t2 = null;
					if (masterSkill != null && masterSkill.isHeal)
					{
						// Sorts by current HP, lowest first, then takes the first unit that has
						// lost HP. Example: A has 50/50 and B has 80/100, so the order is A, B; A
						// has lost 0 and B has lost 20, so B is chosen. If no unit has lost HP,
						// the caster targets itself.
						list.Sort((GameBattleUnit x, GameBattleUnit y) => x.nowHp - y.nowHp);
						t2 = list.Find((GameBattleUnit x) => x.hp - x.nowHp > 0);
					}
					if (t2 != null)
					{
						ActionTarget(t2, myPlayer);
					}
					else
					{
						ActionTarget(myPlayer, myPlayer);
					}
				}
				CloseTargetWindow();
				return;
			}
		}
		// Codes 3, 4, 6, 7 and 8 call the one-argument ActionTarget. Code 5 passes myPlayer as
		// both target and actor.
		if (target == 3 || target == 4)
		{
			ActionTarget(myPlayer);
			CloseTargetWindow();
			return;
		}
		if (target == 5)
		{
			ActionTarget(myPlayer, myPlayer);
			CloseTargetWindow();
			return;
		}
		if (target == 6)
		{
			ActionTarget(myPlayer);
			CloseTargetWindow();
			return;
		}
		if (target == 7)
		{
			ActionTarget(myPlayer);
			CloseTargetWindow();
			return;
		}
		if (target == 8)
		{
			ActionTarget(myPlayer);
			CloseTargetWindow();
			return;
		}
		// Reached only for code 2 without a skill, or for codes not handled above.
		if (list == null)
		{
			list = ((!isAlive) ? BaseGameBattle.GetUnitByDeadPlayers() : BaseGameBattle.GetUnitByAlivePlayers());
		}
		UpdateTargetWindow(list);
	}

	public override void ActionTargetForEnemy(GameBattleUnit targetUnit)
	{
		// While selectPlayer is 6, enemy clicks leave the selection unchanged. Otherwise clicking
		// the selected enemy again clears it to -1.
		if (selectPlayer != 6)
		{
			if (targetUnit.partyMember != selectTarget)
			{
				selectTarget = targetUnit.partyMember;
			}
			else
			{
				selectTarget = -1;
			}
		}
	}

	/// <summary>
	/// Returns true when no enemy view is still playing its death action. It stops at the first one
	/// that is.
	/// </summary>
	public bool IsEnemysDeadActionEnd()
	{
		bool result = true;
		foreach (GameBattleUnit item in BaseGameBattle.GetUnitByEnemies())
		{
			BattleUnitAction reference = item.reference;
			if (reference != null && reference.IsEnemyDeadAction)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	public GameObject GetSkillBalloonPos
	{
		get
		{
			// The lookup is cached after its first success. If FindChild returns null, the search
			// repeats on the next call.
			if (_skillBalloonPos == null)
			{
				_skillBalloonPos = DetailPanel.FindChild("SkillBalloonPos");
			}
			return _skillBalloonPos;
		}
	}
}
