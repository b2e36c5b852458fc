/*
 * Resolves the queued commands of one battle unit into state changes and display events. isPlay is
 * the shared gate: the unit must exist and be able to act, and the battle must be neither won nor
 * lost. SetGuardToBattleUnit and SetChargeToBattleUnit scan the same command list and write the
 * unit's guard and charge flags. ExecuteCommandAction walks each command dictionary, builds a
 * GameCommandModel from its type, skill id and item id, and branches by type. Attacks, skills and
 * items then fall through to a loop over targets and hits that changes HP and MP on the units and
 * adds display, score and status-effect events.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトルのコマンド処理
/// </summary>
public class BattleCommandProcess
{
	/// <summary>
	/// バトルユニット
	/// </summary>
	protected GameBattleUnit battleUnit = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="unit">対象・ユニット</param>
	public BattleCommandProcess(GameBattleUnit unit)
	{
		// パラメーターを設定
		battleUnit = unit;
	}

	/// <summary>
	/// 実行可能か取得
	/// </summary>
	/// <returns><c>true</c> 可能．<c>false</c> 不可.</returns>
	public bool isPlay()
	{
		// 対象が無い場合
		if(battleUnit == null)
		{
			// 不可
			return false;
		}

		// 結果を保存
		bool isResult = true;

		// 行動不可な場合
		if(false == battleUnit.isAction)
		{
			// 不可
			isResult = false;
		}

		// 勝利条件を満たしている場合
		if(BaseGameBattle.CheckPlayerWin() == true)
		{
			// 不可
			isResult = false;
		}

		// 敗北条件を満たしている場合
		if(BaseGameBattle.CheckPlayerLose() == true)
		{
			// 不可
			isResult = false;
		}

		// 結果を返す
		return isResult;
	}

	/// <summary>
	/// コマンドが守るかどうか
	/// </summary>
	/// <returns><c>true</c>守る, <c>false</c> 攻撃.</returns>
	public bool SetGuardToBattleUnit()
	{
		// 守る場合はtrue、それ以外はfalseとする
		bool isResult = false;

		// 実行可能か取得
		bool isPlayResult = isPlay();

		// ユニットに設定されているコマンドリスト
		foreach(Dictionary<int, int> work in battleUnit.commands)
		{
			// コマンド・アクション種類
			int action_type = work[GameDefine.ACTION_TYPE];

			// 防御
			if(action_type == GameValue.BATTLE_COMMAND_GUARD)
			{
				// 実行可能な場合
				if(isPlayResult == true)
				{
					// Any guard entry anywhere in the list is enough. The flag is written even
					// when false, so a unit that cannot act or has no guard command has isGuard
					// cleared rather than left over from an earlier call.
					isResult = true;
				}
			}
		}
		// 守る処理にする
		battleUnit.isGuard = isResult;
		// 結果を返す
		return isResult;
	}

	/// <summary>
	/// コマンドが溜めるかどうか
	/// </summary>
	/// <returns><c>true</c>溜める, <c>false</c> 攻撃・スキル・魔法.</returns>
	public bool SetChargeToBattleUnit()
	{
		// 溜める場合trueとし、攻撃やスキルの場合はfalseとする
		bool isResult = false;

		// 実行可能か取得
		bool isPlayResult = isPlay();
		
		// ユニットに設定されているコマンドリスト
		foreach(Dictionary<int, int> work in battleUnit.commands)
		{
			// コマンド・アクション種類
			int action_type = work[GameDefine.ACTION_TYPE];
			
			// 溜める場合
			if(action_type == GameValue.BATTLE_COMMAND_CHARGE)
			{
				// 実行可能な場合
				if(isPlayResult == true)
				{
					// Mirrors the guard scan: any charge entry gives true only while isPlay holds,
					// and isCharge is overwritten with false otherwise.
					isResult = true;
				}
			}
		}
		// 溜める処理にする
		battleUnit.isCharge = isResult;
		// 結果を返す
		return isResult;
	}

	/// <summary>
	/// コマンドを実行し、実行結果を登録
	/// </summary>
	public void ExecuteCommandAction()
	{
		// 実行可能かチェック
		if(isPlay() == false)
		{
			// Returning here also skips both AddUpdateUnitAction calls, so a unit that cannot act
			// adds no action events at all.
			return;
		}

		// ユニットの行動
		GameBattleEvent.AddUpdateUnitAction(battleUnit, 1.2f);

		// ユニットに設定されているコマンドリスト
		foreach(Dictionary<int, int> work in battleUnit.commands)
		{
			// 勝利条件を満たしたときは処理を終わる
			if(BaseGameBattle.CheckPlayerWin() == true)
			{
				// Checked before each command rather than once, so a multi-command unit stops as
				// soon as an earlier command decides the battle. The closing AddUpdateUnitAction
				// after the loop still runs.
				break;
			}

			// 敗北条件を満たしたときは処理を終わる
			if(BaseGameBattle.CheckPlayerLose() == true)
			{
				// Same early stop when an earlier command has left the player side in the losing
				// state.
				break;
			}

			// コマンド・アクション種類
			int action_type = work[GameDefine.ACTION_TYPE];

			// スキルや魔法のマスタID
			int action_id = work[GameDefine.ACTION_ID];

			// アイテムID
			int action_item_id = work[GameDefine.ITEM_ID];

			// ゲームコマンドモデル
			GameCommandModel game_command = new GameCommandModel(battleUnit, action_type, action_id, action_item_id);

			// 攻撃対象
			List<GameBattleUnit> targets = game_command.DrawTargets(battleUnit);

			/*
			 *	攻撃
			 */
			if(action_type == GameValue.BATTLE_COMMAND_ATTACK)
			{
				// メッセージ表示
				BaseGameBattle.AddUpdateTextNonWait(battleUnit.displayName + "の攻撃！");

				// バトル対象の演出
				GameBattleEvent.AddPlaySkillBalloon(battleUnit, "攻撃", Color.white, true);
			}

			/*
			 *	スキル・魔法
			 */
			else if(action_type == GameValue.BATTLE_COMMAND_SKILL)
			{
				// 失敗フラグ
				bool isFailure = false;

				// 継承不可スキル
				bool isNotInherit = game_command.masterSkill.isNotInherit;

				// 継承不可スキルでない場合
				if(isNotInherit == false)
				{
					// スキル封印状態の場合
					if(battleUnit.CheckEffect(GameDefine.EFFECT_TYPE_STATUS, GameValue.effectNotSkill) == true ||
					   battleUnit.CheckEffect(GameDefine.EFFECT_TYPE_STATUS, GameValue.effectNotMagic) == true)
					{
						// メッセージ表示
						BaseGameBattle.AddUpdateText(battleUnit.displayName + "はスキルを封じられている！");

						// 失敗
						isFailure = true;
					}
				}

				// 対象がいない場合
				if(isFailure == false && targets.Count <= 0)
				{
					// メッセージ表示
					if (game_command.isRevive == true)
					{
						// The explanatory text is only shown for revive skills; any other skill
						// with an empty target list fails with just the failure balloon below.
						BaseGameBattle.AddUpdateText(battleUnit.displayName + "は" + game_command.masterSkill.name + "を唱えようとしたが\n" + "パーティ全員生きているため唱えるのを止めた。");
					}
					// 失敗
					isFailure = true;
				}

				// スキル演出をしない
				if(isFailure == true)
				{
					// バトル対象の演出
					GameBattleEvent.AddPlaySkillBalloon(battleUnit, game_command.gameSkill, !isFailure);

					// Failure shows the balloon with its success flag false and moves to the next
					// command, so a sealed or targetless skill consumes no MP and resolves no
					// hits.
					continue;
				}
				// カットインをする場合
				if(IsPlayCutinEffect(game_command.gameSkill.masterSkill, battleUnit.isEnemy) == true)
				{
					// カットイン演出
					GameBattleEvent.AddPlayCutinEffect(battleUnit, game_command.gameSkill);
				}
				else
				{
					// バトル対象の演出
					GameBattleEvent.AddPlaySkillBalloon(battleUnit, game_command.gameSkill, true);
				}
				// メッセージ表示
				BaseGameBattle.AddUpdateTextNonWait(battleUnit.displayName + "は" + game_command.masterEffect.GetDisplayDetail(game_command.masterSkill.name));

				// スキル・魔法を使って、MPを消費
				battleUnit.ExecuteConsumeMp(game_command.gameSkill.consume);
			}

			/*
			 *	道具
			 */
			else if(action_type == GameValue.BATTLE_COMMAND_ITEM)
			{
				// アイテム封印状態の場合
				if(battleUnit.CheckEffect(GameDefine.EFFECT_TYPE_STATUS, GameValue.effectNotItem) == true)
				{
					// メッセージ表示
					BaseGameBattle.AddUpdateText(battleUnit.displayName + "は道具を封じられている！");

					// A sealed item is skipped before its id is added to useItemList, so it is not
					// recorded as used.
					continue;
				}

				// メッセージ表示
				BaseGameBattle.AddUpdateText(battleUnit.displayName + "は" + game_command.masterEffect.GetDisplayDetail(game_command.masterItem.name));

				// アイテムを使用
				BaseGameBattle.useItemList.Add(action_item_id);
			}

			/*
			 *	防御
			 */
			else if(action_type == GameValue.BATTLE_COMMAND_GUARD)
			{
				// メッセージ表示
				BaseGameBattle.AddUpdateText(battleUnit.displayName + "は守りを固めている");
				
				// Guard only adds its message here; the defensive state itself comes from the
				// isGuard flag set by SetGuardToBattleUnit.
				continue;
			}

			/*
			 *	集中
			 */
			else if(action_type == GameValue.BATTLE_COMMAND_CHARGE)
			{
				// メッセージ表示
				BaseGameBattle.AddUpdateText(battleUnit.displayName + "は集中している");

				// SPチャージ
				int charge_sp = MasterDefineModel.GetChargeSp();

				// SPをプラス・パラメーターはマイナスで指定すると加算される。バトルのエフェクトを呼び出したくなかったので、ExcuteDamageHpには渡さず簡易処理にしておいた。
				battleUnit.ExecuteDamageMp(-1 * charge_sp);

				// バトル演出を呼び出す
				BaseGameBattle.ActionForHealMp(battleUnit, charge_sp);

				// メッセージ表示
				BaseGameBattle.AddUpdateText("無防備状態になった！");

				// Charge adds SP by passing a negated value to ExecuteDamageMp, so a charge value
				// of 30 becomes ExecuteDamageMp(-30). It then skips the target loop, so the
				// charging unit hits nothing.
				continue;
			}

			// 攻撃対象のユニットの変化
			GameBattleEvent.AddUpdateRightNowUnit(battleUnit);

			// クリティカルを出したかどうか
			bool isCriticaled = false;

			// エフェクト対象
			bool isAddedEffect = false;

			// 攻撃対象を消失
			battleUnit.spDropUnit.Clear();

			// 攻撃対象者繰り返し
			foreach(GameBattleUnit work_target in targets)
			{
				// 対象ユニット（かばわれた場合は入れ替わる）
				GameBattleUnit work_unit = work_target;

				// スキルは複数回攻撃するタイプある
				for (int i = 0; i < game_command.attackCount; i++)
				{
					/*
					 * ユニットがかばわれる状態のとき
					 */
					if (work_unit.CheckEffect(GameDefine.EFFECT_TYPE_STATUS, GameValue.effectProtect) == true &&
						game_command.masterEffect != null && 
						game_command.effectTarget == GameDefine.EFFECT_TARGET_ENEMY &&
						(game_command.effectType == GameDefine.EFFECT_TYPE_DAMAGE ||
							game_command.effectType == GameDefine.EFFECT_TYPE_DRAIN ||
							game_command.effectType == GameDefine.EFFECT_TYPE_DAMAGE_HP_MP ||
							game_command.effectType == GameDefine.EFFECT_TYPE_REAL_DAMAGE) ||
						(game_command.masterEffect == null && game_command.masterSkill == null && game_command.masterItem == null)
						)
					{
						// かばう設定
						Dictionary<int, int> protectEffect = work_unit.GetEffect(8, GameValue.effectProtect);
						// Because && binds tighter than ||, the test above passes in two cases.
						// One is an enemy-targeting damage, drain, HP/MP damage or real-damage
						// effect on a protected unit. The other is any command with no effect,
						// skill or item master, whatever the protect status, which is why the
						// looked-up effect is checked for null here. work_unit is declared outside
						// the hit loop, so once redirected, all remaining hits on this target go
						// to the protector, and the protect effect is removed after the first
						// redirect.
						if (protectEffect != null)
						{
							// 設定済み
							int extend_id = protectEffect[GameDefine.EXTEND_ID];

							// かばう対象
							GameBattleUnit protect_unit = null;

							// 味方陣営の場合
							if(work_unit.isPlayer == true)
							{
								// プレイヤーとヘルパー
								protect_unit = BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == extend_id);
							}
							// 敵陣営の場合
							else
							{
								// 敵
								protect_unit = BaseGameBattle.GetUnitByEnemies().Find(x => x.partyMember == extend_id);
							}
							// かばう対象が既にいない場合
							if(protect_unit == null || protect_unit.isDead == true)
							{
								// エフェクトを消去
								BaseGameBattle.RemovePlayUnitStEffect(work_unit, protectEffect, false);
							}
							else
							{
								// かばう対象が、睡眠中か行動不能の場合は、処理しない
								if(protect_unit.isSleep == true || protect_unit.isAction == false)
								{
								}
								// かばうのでターゲットを変更
								else
								{
									// メッセージ表示
									BaseGameBattle.AddUpdateTextNonWait(protect_unit.displayName + "は" + work_unit.displayName + "をかばった！");

									// エフェクトを消去
									BaseGameBattle.RemovePlayUnitStEffect(work_unit, protectEffect, false);

									// かばう対象に変更
									work_unit = protect_unit;
								}
							}
						}
					}

					// 命中計算（チュートリアルでは必ず命中）
					bool isHit = true;

					// チュートリアルでなければ
					if(BaseGameBattle.isTutorial == false)
					{
						// 計算する
						isHit = game_command.DrawHit(battleUnit, work_unit);
					}

					// クリティカル計算（チュートリアルでは出さない）
					bool isCritical = BaseGameBattle.isTutorial == false ? game_command.DrawCritical(battleUnit, work_unit) : false;

					// ダメージ
					int damage = 0;

					// アニメーションID
					int animation_id = game_command.masterEffect != null ? game_command.masterEffect.animationId : battleUnit.attackAnimationId;

					// クリティカル
					if(isCritical == true && isCriticaled == false)
					{
						// メッセージ表示
						BaseGameBattle.AddUpdateTextNonWait("[FFFF00]必殺の一撃！[-]");

						// 「クリティカル」SEを鳴らす
						GameBattleEvent.AddPlaySE(74);

						// だめ押しで独自にウェイトを入れる。
						GameBattleEvent.AddWait(0.35f);

						// isCriticaled lives outside the target and hit loops, so the critical
						// message, sound and extra wait are added at most once per command even
						// when several hits are critical. Each hit still passes its own isCritical
						// to the damage calculation.
						isCriticaled = true;
					}

					// まだエフェクトを追加していない場合のみ
					if(isAddedEffect == false)
					{
						// The animation is added once per command, with the whole original target
						// list, before the first hit's damage, not once per target or per hit.
						GameBattleEvent.AddPlayEffect(battleUnit, animation_id, targets);

						// Set right after adding, so later targets and hits of this command reuse
						// the one animation.
						isAddedEffect = true;
					}

					// ダメージ
					if(game_command.effectType >= GameDefine.EFFECT_TYPE_DAMAGE && game_command.effectType <= 5)
					{
						// HPパラメーター
						if(isHit == true && game_command.value1 > 0)
						{
							// 対象がもともと死んでいた場合は攻撃をやめる
							if(work_unit.isDead == true)
							{
								// 次の攻撃処理に移る
								continue;
							}

							// ダメージ量
							damage = GameBattleCal.Damage(battleUnit, work_unit, game_command.value1, game_command.masterEffect, isCritical);

							// ダメージ後に影響する計算
							damage = GameBattleCal.DamageLate(battleUnit, work_unit, damage, game_command);

							// 協力バトルの場合はダメージ倍率を掛ける
							if(BaseGameBattle.isCoopBattle == true)
							{
								// The cast truncates toward zero, so damage 105 with a multiplier
								// of 1.5 becomes 157.
								damage = (int)(damage * BattleAction.Instance.damageMagValue);
							}
							// チュートリアルの場合
							if(BaseGameBattle.isTutorial == true)
							{
								// 攻撃・スキルのチュートリアルの場合
								if(UserModel.myUser.tutorialPoint == GameValue.TUTORIAL_ATTACK || UserModel.myUser.tutorialPoint == GameValue.TUTORIAL_SKILL)
								{
									// Only raised when the computed damage would leave the
									// target's HP above it, in the attack and skill tutorials.
									if(work_unit.hp > damage)
									{
										// This reduces to the target's HP plus a random bonus. For
										// HP 100 and damage 30 it gives 30 + 70 + r = 100 + r. The
										// int overload of Random.Range excludes its upper bound,
										// so r is 1 to 19 and damage is 101 to 119.
										damage = damage + (work_unit.hp - damage) + Random.Range(1, 20);
									}
								}
							}
							// 属性補正率を確認
							int rate_element = GameBattleCal.GetElementRate(game_command.element, work_unit);

							// HP
							work_unit.ExecuteDamageHp(damage);

							// バトル演出を呼び出す
							BaseGameBattle.ActionForDamage(work_unit, battleUnit, damage, string.Empty, isCritical, rate_element == GameDefine.EFFECT_RATE_HIGH, rate_element == GameDefine.EFFECT_RATE_LOW, game_command.element, animation_id, 0, work_unit.isDead, i);

							// ダメージ時にsp回復する場合
							if(SingletonMonoBehaviour<GameManager>.Instance.isDamageHealSp == true && damage > 0)
							{
								// ダメージをHPで割り、MPを掛け、0.5掛けし、マイナス設定
								float damage_sp = ((float)damage / (float)work_unit.hp * (float)work_unit.mp) * 0.5f;

								// ダメージを与える
								work_unit.ExecuteDamageMp((int)(-damage_sp));
							}

							// 全体攻撃かどうか
							bool isTargetAll = false;

							// スキルマスター存在
							if(game_command.masterEffect != null)
							{
								// 全体攻撃
								isTargetAll = game_command.masterEffect.IsTargetAll();
							}

							// SPストック
							if(GameBattle.IsDropSp(battleUnit.isPlayer, i + 1, isTargetAll) == true)
							{
								// The hit number is passed 1-based as i + 1. spDropUnit was
								// cleared before the target loop, so it only holds targets of the
								// current command.
								battleUnit.spDropUnit.Add(work_unit);
							}

							// 敵へのダメージの場合はスコアを加算
							if(work_unit.isEnemy == true)
							{
								// 通常ダメージから算出
								int damageScore = (int)(damage * GameChallenge.normalDamageBonus);
								// Only damage to enemy units scores. The increment is the damage
								// times normalDamageBonus truncated to int, and both the running
								// total and the increment go to the score event.
								BaseGameBattle.score += damageScore;
								GameBattleEvent.AddUpdateScore(BaseGameBattle.score, damageScore, "ダメージスコア");

								// 弱点の場合
								if(rate_element == GameDefine.EFFECT_RATE_HIGH)
								{
									// A weak-element hit scores again on top of the normal damage
									// score, so it adds damage times each bonus in two separate
									// score events.
									damageScore = (int)(damage * GameChallenge.weakDamageBonus);
									BaseGameBattle.score += damageScore;
									GameBattleEvent.AddUpdateScore(BaseGameBattle.score, damageScore, "弱点ボーナス");
								}

								// 最大ダメージを記録
								if (BaseGameBattle.maxDamage < damage)
								{
									// maxDamage on BaseGameBattle keeps the largest single-hit HP
									// damage dealt to an enemy, measured after the coop and
									// tutorial adjustments.
									BaseGameBattle.maxDamage = damage;
								}
							}
						}
						// 0で効かない場合
						else if(game_command.value1 > 0)
						{
							// Reached when the hit misses with a positive HP value, so a miss
							// still shows a zero-damage display; a command with value1 of zero
							// shows nothing.
							BaseGameBattle.ActionForDamage(work_unit, battleUnit, 0, string.Empty, false, false, false, GameDefine.EFFECT_NORMAL, animation_id, 0, work_unit.isDead, 0);
						}

						// MPパラメーター
						if(isHit == true && game_command.value2 > 0)
						{
							// 対象がもともと死んでいた場合は攻撃をやめる
							if(work_unit.isDead == true)
							{
								// 次の攻撃処理に移る
								continue;
							}

							// ダメージ量
							damage = GameBattleCal.Damage(battleUnit, work_unit, game_command.value2, game_command.masterEffect, isCritical);

							// MP
							work_unit.ExecuteDamageMp(damage);

							// バトル演出を呼び出す
							BaseGameBattle.ActionForDamage(work_unit, battleUnit, damage, string.Empty, isCritical, false, false, GameDefine.EFFECT_NORMAL, 0, 0, work_unit.isDead, 0);
						}
						else if(game_command.value2 > 0)
						{
							// Same zero display for a missed MP effect, but it uses animation 0
							// and the normal element rather than the command's own.
							BaseGameBattle.ActionForDamage(work_unit, battleUnit, 0, string.Empty, false, false, false, GameDefine.EFFECT_NORMAL, 0, 0, work_unit.isDead, 0);
						}
					}
					// 回復
					else if(game_command.effectType == GameDefine.EFFECT_TYPE_HEAL ||
					        game_command.effectType == GameDefine.EFFECT_TYPE_REVIVE ||
					        game_command.effectType == GameDefine.EFFECT_TYPE_HEAL_MP)
					{
						// A hit that finds the target already dead takes the continue, which also
						// skips the status effects further down for that hit. An undead target
						// takes the computed amount as HP damage with the damage display instead
						// of being healed.
						if(isHit == true && game_command.value1 > 0)
						{
							// 対象がもともと死んでいた場合は攻撃をやめる
							if(work_unit.isDead == true)
							{
								// 次の攻撃処理に移る
								continue;
							}

							// ダメージ量
							damage = GameBattleCal.Damage(battleUnit, work_unit, game_command.value1, game_command.masterEffect, isCritical);

							// 属性補正率を確認
							int rate_element = GameBattleCal.GetElementRate(game_command.element, work_unit);

							// 不死身フラグの場合
							if(work_unit.CheckEffect(GameDefine.EFFECT_TYPE_STATUS, GameValue.effectUndead) == true)
							{
								// HP
								work_unit.ExecuteDamageHp(damage);

								// バトル演出を呼び出す
								BaseGameBattle.ActionForDamage(work_unit, battleUnit, damage, string.Empty, isCritical, rate_element == GameDefine.EFFECT_RATE_HIGH, rate_element == GameDefine.EFFECT_RATE_LOW, game_command.element, animation_id, 0, work_unit.isDead, 0);
							}
							else
							{
								// HP
								work_unit.ExecuteDamageHp(-1 * damage);

								// バトル演出を呼び出す
								BaseGameBattle.ActionForHeal(work_unit, damage);
							}
						}

						// MPパラメーター
						if(isHit == true && game_command.value2 > 0)
						{
							// 対象がもともと死んでいた場合は攻撃をやめる
							if(work_unit.isDead == true)
							{
								// 次の攻撃処理に移る
								continue;
							}

							// ダメージ量
							damage = GameBattleCal.Damage(battleUnit, work_unit, game_command.value2, game_command.masterEffect, isCritical);

							// MP
							work_unit.ExecuteDamageMp(-1 * damage);

							// バトル演出を呼び出す
							BaseGameBattle.ActionForHealMp(work_unit, damage);
						}
					}
					// % HP回復
					else if(game_command.effectType == GameDefine.EFFECT_TYPE_HEAL_HP_RATE)
					{
						// 対象がもともと死んでいた場合は攻撃をやめる
						if(work_unit.isDead == true)
						{
							// 次の攻撃処理に移る
							continue;
						}

						// ダメージ量
						damage = game_command.value1 + Mathf.FloorToInt((float)game_command.value2 / 100.0f * (float)work_unit.hp);

						// HP
						work_unit.ExecuteDamageHp(-1 * damage);

						// バトル演出を呼び出す
						BaseGameBattle.ActionForHeal(work_unit, damage);
					}
					// 体力比
					else if(game_command.effectType == GameDefine.EFFECT_TYPE_TAIRYOKUHI)
					{
						// 対象がもともと死んでいた場合は攻撃をやめる
						if(work_unit.isDead == true)
						{
							// 次の攻撃処理に移る
							continue;
						}

						// ダメージ量
						damage = Mathf.FloorToInt((float)game_command.value2 / 100.0f * (float)work_unit.hp);

						// HP
						work_unit.ExecuteDamageHp(-1 * damage);

						// バトル演出を呼び出す
						BaseGameBattle.ActionForHeal(work_unit, damage);
					}
					// その他
					else
					{
						// 必ず効く
						isHit = true;
					}

					// 命中できた場合
					if(isHit == true && game_command.masterEffect != null && game_command.masterEffect.addEffect.Count > 0)
					{
						// ステータスからのバフデバフ
						foreach(MasterEffectStatusModel work_effect in game_command.masterEffect.addEffect)
						{
							// バフデバフ
							GameBattleEffect.ExcuteEffectUnitStatus(battleUnit, work_unit, work_effect, damage, game_command.gameSkill != null ? game_command.gameSkill.effectHitRate : 1);
						}
						
						// バフデバフ
						foreach(MasterEffectStatusModel work_effect in game_command.masterEffect.addEffect)
						{
							// バフデバフ
							GameBattleEffect.ExcuteEffect(battleUnit, work_unit, work_effect, damage, game_command.gameSkill != null ? game_command.gameSkill.effectHitRate : 1);
						}
					}
				}
			}
		}
		// ユニットの行動
		GameBattleEvent.AddUpdateUnitAction(battleUnit, 1.0f);
	}

	/// <summary>
	/// 演出が入るか確認
	/// </summary>
	/// <returns>演出が入るか<c>true</c> <c>false</c>.</returns>
	/// <param name="skill">Skill.</param>
	public bool IsPlayCutinEffect(MasterSkillModel skill, bool isEnemy)
	{
		// 敵キャラだった場合
		if (isEnemy == true) 
		{
			// 演出しない
			return false;
		}

		// スキルなし
		else if(skill == null)
		{
			// 演出しない
			return false;
		}
		// カットインが表示される
		else if(skill.cutInType != GameDefine.SKILL_CUTIN_NOT)
		{
			// 演出する
			return true;
		}
		// それ以外
		return false;
	}

	/// <summary>
	/// スキル名を表示
	/// </summary>
	public void DebugLogSkillName()
	{
		// ユニットに設定されているコマンドリスト
		foreach(Dictionary<int, int> work in battleUnit.commands)
		{
			// コマンド・アクション種類
			int action_type = work[GameDefine.ACTION_TYPE];
			
			// スキルや魔法のマスタID
			int action_id = work[GameDefine.ACTION_ID];
			
			// アイテムID
			int action_item_id = work[GameDefine.ITEM_ID];
			
			// ゲームコマンドモデル
			GameCommandModel game_command = new GameCommandModel(battleUnit, action_type, action_id, action_item_id);

			// スキルマスターと存在でデバック
			if(game_command != null && game_command.masterSkill != null)
			{
				// Only commands that resolve to a skill master are logged; attacks and items
				// produce no output.
				Debug.Log(game_command.masterSkill.name);
			}
		}
	}
}
