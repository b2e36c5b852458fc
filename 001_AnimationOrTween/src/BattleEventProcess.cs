/*
 * Plays a list of GameBattleEvent entries one after another in a coroutine started on
 * GameCore.instance, dispatching each by its actionId to the matching display call. Some cases
 * wait inside the coroutine, such as timed waits, tap release, cut-ins and death chains, while
 * most fire and move on. Follow-up lists from damage, heal, revive and effect entries run as child
 * processes alongside the parent. When the parent finishes, they move into the static
 * activeEventProcessList, which isEndAllProcess polls and prunes. An optional end event passed to
 * ExecuteBattleEventAction has its actionId switched to UNIT_ACTION_END once the whole list has
 * played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトルのイベント処理
/// </summary>
public class BattleEventProcess
{
	/// <summary>
	/// 実行中かどうか
	/// </summary>
	private bool isExecute = false;

	/// <summary>
	/// 終了しているかどうか
	/// </summary>
	private bool isEnd = false;

	/// <summary>
	/// バトルイベント
	/// </summary>
	private List<GameBattleEvent> battleEvents = null;

	/// <summary>
	/// 終了フラグを立てる演出
	/// </summary>
	private GameBattleEvent endProcess = null;

	/// <summary>
	/// 子供イベント一覧
	/// </summary>
	private List<BattleEventProcess> childEvent = new List<BattleEventProcess>();

	/// <summary>
	/// アクティブなイベント一覧
	/// </summary>
	public static List<BattleEventProcess> activeEventProcessList = new List<BattleEventProcess>();

	/// <summary>
	/// 一時的なバトルイベント待ち一覧をクリアする.
	/// </summary>
	public static void ClearActiveEventProcess()
	{
		// The list is static and shared by every instance, so clearing it drops waits registered
		// by any process.
		activeEventProcessList.Clear();
	}

	/// <summary>
	/// 全ての待ち処理が終わったかどうか.
	/// </summary>
	/// <value><c>true</c> if is end all process; otherwise, <c>false</c>.</value>
	public static bool isEndAllProcess
	{
		get
		{
			// The getter changes the shared list: each read removes processes that are no longer
			// executing, and the result is true once none remain.
			activeEventProcessList.RemoveAll(x => !x.IsExecute);
			return activeEventProcessList.Count == 0;
		}
	}

	/// <summary>
	/// 実行中かの取得
	/// </summary>
	/// <value>実行中か<c>true</c> <c>false</c>.</value>
	public bool IsExecute
	{
		get
		{
			return isExecute;
		}
	}

	/// <summary>
	/// 終了しているかどうかの取得
	/// </summary>
	/// <value>If is end<c>true</c> <c>false</c>.</value>
	public bool IsEnd
	{
		get
		{
			return isEnd;
		}
	}

	/// <summary>
	/// (デバック用)バトルイベント実行
	/// </summary>
	/// <param name="battleEvent">バトルイベント</param>
	public void DebugExecuteBattleEventAction(List<GameBattleEvent> battleEvent)
	{
		// 未実行かつnullでない場合のみ
		if(isExecute == false && battleEvent != null)
		{
			// Unlike ExecuteBattleEventAction, this neither sets isExecute nor starts the
			// coroutine, so the events are only stored for GetBattleEvent.
			isEnd = false;

			// The list is copied, so later changes to the caller's list do not affect what this
			// process holds.
			battleEvents = new List<GameBattleEvent>(battleEvent);
		}
		// 不正パラメーター
		else
		{
			// A null list or a process that is already running is marked ended without storing
			// anything.
			isEnd = true;
		}
	}

	/// <summary>
	/// バトルイベント実行
	/// </summary>
	/// <param name="battleEvent">バトルイベント</param>
	public void ExecuteBattleEventAction(List<GameBattleEvent> battleEvent, GameBattleEvent process = null)
	{
		// 終了フラグ
		endProcess = process;

		// 未実行かつnullでない場合のみ
		if(isExecute == false && battleEvent != null)
		{
			// Set before StartCoroutine so that a second call while this run is in progress takes
			// the else branch instead of starting a parallel run.
			isExecute = true;
			isEnd = false;

			battleEvents = new List<GameBattleEvent>(battleEvent);

			// The coroutine is started on GameCore.instance because this class is a plain object,
			// not a component.
			GameCore.instance.StartCoroutine(BattleEventAction());
		}
		// 不正パラメーター
		else
		{
			// endProcess has already been stored above, but no coroutine runs on this path, so it
			// is never switched to UNIT_ACTION_END here.
			isEnd = true;
		}
	}

	/// <summary>
	/// バトルイベント実行
	/// </summary>
	/// <returns>The action.</returns>
	private IEnumerator BattleEventAction()
	{
		foreach (GameBattleEvent work in battleEvents)
		{
			// Each event is awaited to completion before the next starts, which keeps the queued
			// display order.
			yield return GameCore.instance.StartCoroutine(ExecuteAction(work));
		}
		// Cleared before the children are registered and the end event is signalled, so IsExecute
		// is already false when a caller sees UNIT_ACTION_END.
		isExecute = false;
		if (childEvent.Count > 0) {
			// Children started during this run may still be executing; adding them to the shared
			// list lets isEndAllProcess keep waiting until they stop.
			activeEventProcessList.AddRange(childEvent);
		}
		// バトルイベント実行・終了を指示
		if (endProcess != null)
		{
			endProcess.actionId = GameValue.UNIT_ACTION_END;
		}
	}

	/// <summary>
	/// アクションを実行
	/// </summary>
	/// <returns>The action.</returns>
	public IEnumerator ExecuteAction(GameBattleEvent battleEvent)
	{
		// 演出がない場合
		if(battleEvent == null)
		{
			yield break;
		}
		// 処理済みの場合は飛ばす
		if(battleEvent.isUsed == true)
		{
			// Already-used events are skipped; this method reads isUsed but never sets it.
			yield break;
		}
		// アクションを実行
		int actionId = battleEvent.actionId;
		switch(actionId)
		{
			/**
			 * テキストの表示
			 */
			case GameValue.UNIT_DISPLAY_TEXT:
			{
				// テキストの表示
				battleEvent.DisplayText();
				break;
			}
			/**
	         * テキストの非表示
	         */
			case GameValue.UNIT_NONE_TEXT:
			{
				// Waits one frame, then until the tap is released, then one more frame before the
				// next event.
				yield return null;
				// タップが離されるまで待つ
				while(ClickManager.Instance.isRelease == false)
				{
					yield return null;
				}
				yield return null;
				break;
			}
			/**
			 * ウェイト
			 */
			case GameValue.UNIT_ADD_WAIT:
			{
				// ウェイトの追加
				yield return battleEvent.WaitSecond();
				break;
			}
			/**
			 * エフェクト演出を追加
			 */
			case GameValue.UNIT_ADD_EFFECT:
			{
				// エフェクト演出中
				// 演出OFFでは表示しない
				if(UserModel.myUser.optionEffectOff < GameValue.OPTION_EFFECT_OFF)
				{
					// Runs only while the effect option is below OPTION_EFFECT_OFF; otherwise the
					// effect is skipped with no wait.
					BattleEventProcess process = this;
					EffectAction effectAction = battleEvent.PlayEffect(ref process);
					while(effectAction != null)
					{
						yield return null;
					}
				}
				break;
			}
			/**
			 * 現在のキャラの更新
			 */
			case GameValue.UNIT_UPDATE_RIGHT_NOW_UNIT:
			{
				// 現在のキャラの更新
				battleEvent.UpdateRightNowUnit();
				break;
			}
			/**
			 * 音を鳴らす
			 */
			case GameValue.UNIT_PLAY_SE:
			{
				battleEvent.PlaySE();
				break;
			}
			/**
			 * 現在のキャラが死亡
			 */
			case GameValue.UNIT_UPDATE_RIGHT_NOW_UNIT_DEAD:
			{
				// 現在のキャラが死亡
				battleEvent.UpdateRightNowUnitDead();
				break;
			}
			/**
			 * ダメージの点滅表示
			 */
			case GameValue.UNIT_UPDATE_UNIT_DAMAGE_BLINK:
			{
				// ダメージの点滅表示
				battleEvent.UpdateUnitDamageBlink();
				break;
			}
			/**
			 * ダメージの揺れ演出
			 */
			case GameValue.UNIT_UPDATE_UNIT_DAMAGE_SHAKE:
			{
				// ダメージの揺れ演出
				battleEvent.UpdateUnitDamageShake();
				break;
			}
			/**
			 * キャラの行動
			 */
			case GameValue.UNIT_UPDATE_UNIT_ACTION:
			{
				// ユニットの行動
				battleEvent.UpdateUnitAction();
				break;
			}
			/**
			 * キャラの攻撃
			 */
			case GameValue.UNIT_UPDATE_UNIT_ATTACK:
			{
				// ユニットの攻撃
				battleEvent.UpdateUnitAttack();
				break;
			}
			/**
			 * ダメージ演出
			 */
			case GameValue.UNIT_PLAY_DAMAGE_EFFECT:
			{
				// ダメージ演出
				battleEvent.PlayDamageEffect();
				break;
			}
			/**
			 * ユニットのステエフェクトの取り除き
			 */
			case GameValue.UNIT_REMOVE_UNIT_ST_EFFECT:
			{
				// ユニットのステエフェクトの取り除き
				battleEvent.RemoveUnitStEffect();
				break;
			}
			/**
			 * ユニットのステエフェクトの演出
			 */
			case GameValue.UNIT_PLAY_UNIT_ST_EFFECT:
			{
				// ユニットのバフデバフの演出
				battleEvent.PlayUnitStEffect();
				break;
			}
			/**
			 * ステエフェクトの演出
			 */
			case GameValue.UNIT_PLAY_ST_EFFECT:
			{
				// バフデバフの演出
				battleEvent.PlayStEffect();
				break;
			}
			/**
			 * ダメージ表記の前後移動解除
			 */
			case GameValue.UNIT_DAMAGE_ACTION_DEPTH_RESET:
			{
				// ダメージ表記の前後移動解除
				DamageAction.depthPri = 0;
				// Resets a static depth counter on DamageAction rather than touching this event.
				break;
			}
			/**
			 * ＭＰが非同期
			 */
			case GameValue.UNIT_UPDATE_ASYNC_MP:
			{
				// MPの非同期更新
				battleEvent.UpdateAsyncMp ();
				break;
			}
			/**
			 * スコアの更新
			 */
			case GameValue.UNIT_UPDATE_SCORE:
			{
				// スコアの更新演出
				battleEvent.UpdateScore ();
				// One frame is yielded after the score update before the next event.
				yield return null;
				break;
			}
			/**
			 * ユニットを少し上げる演出
			 */
			case GameValue.UNIT_PLAY_POSITION_UP:
			{
				// 移動時間
				float time = 0.1f;

				// キャラクターを少し上に上げる演出
				battleEvent.PlayPositionUp(time);
				break;
			}
			/**
			 * ユニットを元の位置に戻す演出
			 */
			case GameValue.UNIT_PLAY_POSITION_DOWN:
			{
				// 移動時間
				float time = 0.1f;

				// キャラクターを元の位置に戻す演出
				battleEvent.PlayPositionDown(time);

				// 移動が終わるまで待つ
				yield return new WaitForSeconds(time);
				// Lowering waits the full 0.1 seconds, while raising above does not wait, so
				// events after a raise start during the movement.
				break;
			}
			/**
			 * ユニットをシェイク
			 */
			case GameValue.UNIT_ALL_SHAKE_EFFECT:
			{
				// シェイクをする
				battleEvent.PlayAllShakeEffect();
				break;
			}
			/**
			 * カットインをプレイするタイプが設定された
			 */
			case GameValue.UNIT_PLAY_CUTIN_EFFECT:
			{
				// カットイン演出
				BattleCutin cutin = battleEvent.PlayCutinEffect();

				// エフェクト演出中
				while(cutin != null && cutin.IsPlayEnd() == false)
				{
					// A null cut-in skips the wait; otherwise the queue pauses until the cut-in
					// reports that playing has ended.
					yield return null;
				}
				break;
			}
			/**
			 * スキルの吹き出し表示
			 */
			case GameValue.UNIT_DISPLEY_SKILL_BALLOON:
			{
				// スキルの吹き出し表示
				battleEvent.PlaySkillBalloon();
				break;
			}
			/**
			 * 敵のターゲット選択が入った
			 */
			case GameValue.UNIT_ENEMY_TARGET_SELECT:
			{
				// 敵ターゲットを自動で選択する
				BattleAction.Instance.EnemyTargetSelectAuto();
				
				break;
			}
			/**
			 * ダメージ表示関連の後処理
			 */
			case GameValue.UNIT_ACTION_FOR_DAMAGE:
			{
				// バトルイベントの取得
				List<GameBattleEvent> battle_events = battleEvent.ActionForDamage();

				// バトルイベント処理
				if(battle_events != null)
				{
					// Not awaited: the child runs alongside the remaining events and is tracked
					// only through childEvent.
					BattleEventProcess process = new BattleEventProcess();

					process.ExecuteBattleEventAction(battle_events);
					childEvent.Add(process);
				}
				break;
			}
			/**
			 * 回復表示関連の後処理
			 */
			case GameValue.UNIT_ACTION_FOR_HEAL:
			{
				// バトルイベントの取得
				List<GameBattleEvent> battle_events = battleEvent.ActionForHeal();

				// バトルイベント処理
				BattleEventProcess process = new BattleEventProcess();
				// Created without a null check. A null list makes the child end at once with
				// IsExecute false, so isEndAllProcess later prunes it.
				process.ExecuteBattleEventAction(battle_events);
					
				childEvent.Add(process);
				break;
			}
			/**
			 * 回復表示関連の後処理
			 */
			case GameValue.UNIT_ACTION_FOR_HEAL_MP:
			{
				// バトルイベントの取得
				List<GameBattleEvent> battle_events = battleEvent.ActionForHealMp();

				// バトルイベント処理
				BattleEventProcess process = new BattleEventProcess();
				process.ExecuteBattleEventAction(battle_events);
					
				childEvent.Add(process);
				break;
			}
			/**
			 * 蘇生表示関連の後処理
			 */
			case GameValue.UNIT_ACTION_FOR_REVIVE:
			{
				// バトルイベントの取得
				List<GameBattleEvent> battle_events = battleEvent.ActionForRevive();

				// バトルイベント処理
				BattleEventProcess process = new BattleEventProcess();
				process.ExecuteBattleEventAction(battle_events);
					
				childEvent.Add(process);
				break;
			}
			/**
			 * 死んだとき表示関連の後処理
			 */
			case GameValue.UNIT_ACTION_FOR_DEAD:
			{
				// バトルイベントの取得
				List<GameBattleEvent> battle_events = battleEvent.ActionForDead();

				// バトルイベント処理
				if(battle_events != null)
				{
					BattleEventProcess process = new BattleEventProcess();
					// Unlike the other follow-ups, death events are awaited here, and the child is
					// not added to childEvent.
					process.ExecuteBattleEventAction(battle_events);

					// バトルイベント終了まで待つ
					while(process.IsExecute)
					{
						yield return null;
					}
				}
				break;
			}
			/**
			 * 特射後の効果実行段取り
			 */
			case GameValue.UNIT_ACTION_FOR_EXECUTE_EFFECT:
			{
				// バトルイベントの取得
				List<GameBattleEvent> battle_events = battleEvent.ActionForExcuteEffect();

				// バトルイベント処理
				if(battle_events != null)
				{
					BattleEventProcess process = new BattleEventProcess();
					process.ExecuteBattleEventAction(battle_events);
						
					childEvent.Add(process);
				}
				break;
			}
			/**
			 * 現在のキャラの更新
			 */
			case GameValue.UNIT_UPDATE_RIGHT_NOW_UNIT_EFFECT_ALL:
			{
				// 現在のキャラの更新
				battleEvent.UpdateRightNowUnit();
				break;
			}
		}
	}

	/// <summary>
	/// バトルイベントの取得
	/// </summary>
	/// <returns>The battle event.</returns>
	/// <param name="actionId">Action identifier.</param>
	/// <param name="target">Target.</param>
	public List<GameBattleEvent> GetBattleEvent(int actionId, GameBattleUnit target)
	{
		// Returns every stored event with the given action id and target, in list order.
		return battleEvents.FindAll(x => x.actionId == actionId && x.target == target);
	}
}
