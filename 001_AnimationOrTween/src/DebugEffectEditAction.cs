/*
 * A debug panel previews battle effect animations one at a time against three fixed enemies.
 * Create builds the panel, switches the game to battle speed and raises
 * BaseGameBattle.isDebugEffect. OnDisable and OnDestroy put both back. The field now selects an
 * entry in the match-all MasterAnimationModel list, and the prev, next and search buttons change
 * it. Play spawns the selected effect, fills the Enemy1 to Enemy3 slots, queues damage events and
 * waits for the effect and events to finish. Every handler ends by calling UpdateUI, which redraws
 * the labels and rebinds the buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebugEffectEditAction : CommonAction
{
	/// <summary>
	/// Set by Create to the component it adds.
	/// </summary>
	public static DebugEffectEditAction instance;
	/// <summary>
	/// Match-all predicate, built on first use and then shared by every instance.
	/// </summary>
	static Predicate<MasterAnimationModel> aoi;
	/// <summary>
	/// One-based position in anims, kept between 1 and maxCount by the prev and next handlers.
	/// </summary>
	int now = 1;
	/// <summary>
	/// Damage dealt to each test enemy in Play.
	/// </summary>
	public int damageNum = 999;

	/// <summary>
	/// Rebuilds the whole list on each read, so the count follows the current master data.
	/// </summary>
	private int maxCount
	{
		get {
			return anims.Count;
		}
	}

	/// <summary>
	/// Runs FindAll on every access with no caching, so the result reflects the latest load, such
	/// as one started by ActionLoad.
	/// </summary>
	private List<MasterAnimationModel> anims
	{
		get {
			if (aoi == null) {
				aoi = delegate(MasterAnimationModel x) {
					return true;
				};
			}
			return MasterAnimationModel.FindAll(aoi);
		}
	}

	public GameObject EnemyPanel
	{
		get {
			return CustomGameObject.FindChild(gameObject, "EnemyPanel");
		}
	}

	/// <summary>
	/// Order matters: the component must exist and have its depth before UpdateUI finds its
	/// anchors. The speed and flag set at the end are undone only by OnDisable or OnDestroy.
	/// </summary>
	public static GameObject Create (GameObject parent, int depth)
	{
		UnityEngine.Object.DestroyImmediate(DebugUnitEditAction.instance);
		GameObject gameObject = GameView.CreatePanel("Debug/EffectEdit", parent, depth);
		instance = gameObject.AddComponent<DebugEffectEditAction>();
		instance.InitDepth();
		instance.UpdateUI();
		Time.timeScale = GameCore.instance.GetBattleSpeed();
		BaseGameBattle.isDebugEffect = true;
		return gameObject;
	}

	/// <summary>
	/// Restores the default speed and clears the debug flag so the battle-speed setting does not
	/// outlive the panel.
	/// </summary>
	void OnDisable ()
	{
		Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
		BaseGameBattle.isDebugEffect = false;
	}

	void OnDestroy ()
	{
		Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
		BaseGameBattle.isDebugEffect = false;
	}

	/// <summary>
	/// Called after every state change, so the labels and bindings always match now and the
	/// toggles.
	/// </summary>
	public void UpdateUI()
	{
		UpdateBackButton("Home", "MainFromNonTitle");
		UpdateCount();
		UpdateButtons();

		UILabel l = CustomGameObject.FindComponent<UILabel>(TopAnchor, "Header/Speed/Label");
		if (l != null) {
			// optionSpdOption is used directly as the index, so it must be 0, 1 or 2 for this
			// lookup to succeed.
			var a = new string[]{"遅い","普通","速い"};
			l.text = a[UserModel.myUser.optionSpdOption];
		}

		UILabel l2 = CustomGameObject.FindComponent<UILabel>(TopAnchor, "Header/TimeScale/Label");
		if (l2 != null) {
			if (SingletonMonoBehaviour<GameManager>.Instance.isEffectActionRealTime) {
				l2.text = "倍速無視";
			} else {
				l2.text = "一部倍速";
			}
		}

		UILabel l3 = CustomGameObject.FindComponent<UILabel>(TopAnchor, "Header/EffectTimeScale/Label");
		if (l3 != null) {
			if (SingletonMonoBehaviour<GameManager>.Instance.isEffectTimeScale) {
				l3.text = "Animation:倍速";
			} else {
				l3.text = "Animation:倍速無視";
			}
		}
	}

	public void UpdateCount()
	{
		// For example, now = 3 with 120 entries shows "3/120".
		CustomGameObject.FindChild(TopAnchor, "ButtonCenter/Label").GetComponent<UILabel>().text = now + "/" + maxCount;
	}

	public void UpdateButtons()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "ButtonRight"), ActionNext, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "ButtonLeft"), ActionPrev, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "ButtonPlay"), ActionPlay, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "Input1/Button"), ActionSearchForId, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "Input2/Button"), ActionSearchForSkillId, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "ButtonLoad"), ActionLoad, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "Header/Speed"), ActionSpeed, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "Header/TimeScale"), ActionTimeScale, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "Header/EffectTimeScale"), ActionEffectAnimationTimeScale, 1);
	}

	/// <summary>
	/// Compares the id's text exactly with the input, so surrounding spaces or leading zeros give
	/// no match. With no match, the selection stays as it is.
	/// </summary>
	public void ActionSearchForId()
	{
		var s = CustomGameObject.FindChild(TopAnchor, "Input1").GetComponent<UIInput>().value;
		var idx = anims.FindIndex(x => x.id.ToString() == s);
		if (idx >= 0) {
			now = idx + 1;
			UpdateUI();
		}
	}

	/// <summary>
	/// Only a battle skill is used. Its effect's animationId is turned into a one-based position in
	/// anims.
	/// </summary>
	public void ActionSearchForSkillId()
	{
		var s = CustomGameObject.FindChild(TopAnchor, "Input2").GetComponent<UIInput>().value;
		var skill = MasterSkillModel.Find(x => x.id.ToString() == s);
		if (skill != null && skill.isBattle) {
			var idx = anims.FindIndex(x => x.id == skill.battleEffect.animationId);
			if (idx >= 0) {
				now = idx + 1;
				UpdateUI();
			}
		}
	}

	/// <summary>
	/// Clicks stay blocked until Play reaches its last line.
	/// </summary>
	public void ActionPlay()
	{
		GameCore.instance.ActiveClick(false);
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		// Turns the one-based now into a list index. An empty list makes this index fail.
		GameObject effect = EffectAction.Create(anims[now - 1].id);
		EffectAction action = effect.GetComponent<EffectAction>();

		// Fixed enemy master id for the Enemy1 slot at unit position 1. If the record is absent,
		// this slot is skipped.
		MasterEnemyModel en2 = MasterEnemyModel.Find(x => x.id == 10010201);
		GameBattleUnit unit2 = null;
		if (en2 != null) {
			unit2 = new GameBattleUnit(en2, 1, 1);
			// Adds BattleUnitAction only once, so later plays reuse the same component.
			if (CustomGameObject.FindChild(EnemyPanel, "Enemy1").GetComponent<BattleUnitAction>() == null) {
				CustomGameObject.FindChild(EnemyPanel, "Enemy1").AddComponent<BattleUnitAction>();
			}
			unit2.reference = CustomGameObject.FindChild(EnemyPanel, "Enemy1").GetComponent<BattleUnitAction>();
			unit2.reference.SettingUnit(unit2);
			action.AddUnit(unit2);

			CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UISprite>().atlas = unit2.uiAtlasFull;
			CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UISprite>().spriteName = "full_" + unit2.unitImageId;
			CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UIButton>().normalSprite = "full_" + unit2.unitImageId;
			CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UISprite>().MakePixelPerfect();
			// Scales the pixel-perfect size and floors it. For example, a width of 250 with a
			// scale of 0.5 becomes 125.
			CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UISprite>().width = Mathf.FloorToInt(CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UISprite>().width * GameValue.enemyUnitScale);
			CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UISprite>().height = Mathf.FloorToInt(CustomGameObject.FindChild(EnemyPanel, "Enemy1/Unit").GetComponent<UISprite>().height * GameValue.enemyUnitScale);
		}

		// Second fixed enemy, for the Enemy2 slot at unit position 2.
		MasterEnemyModel en1 = MasterEnemyModel.Find(x => x.id == 10020502);
		GameBattleUnit unit1 = null;
		if (en1 != null) {
			unit1 = new GameBattleUnit(en1, 2, 1);
			if (CustomGameObject.FindChild(EnemyPanel, "Enemy2").GetComponent<BattleUnitAction>() == null) {
				CustomGameObject.FindChild(EnemyPanel, "Enemy2").AddComponent<BattleUnitAction>();
			}
			unit1.reference = CustomGameObject.FindChild(EnemyPanel, "Enemy2").GetComponent<BattleUnitAction>();
			unit1.reference.SettingUnit(unit1);
			action.AddUnit(unit1);

			CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UISprite>().atlas = unit1.uiAtlasFull;
			CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UISprite>().spriteName = "full_" + unit1.unitImageId;
			CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UIButton>().normalSprite = "full_" + unit1.unitImageId;
			CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UISprite>().MakePixelPerfect();
			CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UISprite>().width = Mathf.FloorToInt(CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UISprite>().width * GameValue.enemyUnitScale);
			CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UISprite>().height = Mathf.FloorToInt(CustomGameObject.FindChild(EnemyPanel, "Enemy2/Unit").GetComponent<UISprite>().height * GameValue.enemyUnitScale);
		}

		// Third fixed enemy, for the Enemy3 slot at unit position 3.
		MasterEnemyModel en3 = MasterEnemyModel.Find(x => x.id == 40010100);
		GameBattleUnit unit3 = null;
		if (en3 != null) {
			unit3 = new GameBattleUnit(en3, 3, 1);
			if (CustomGameObject.FindChild(EnemyPanel, "Enemy3").GetComponent<BattleUnitAction>() == null) {
				CustomGameObject.FindChild(EnemyPanel, "Enemy3").AddComponent<BattleUnitAction>();
			}
			unit3.reference = CustomGameObject.FindChild(EnemyPanel, "Enemy3").GetComponent<BattleUnitAction>();
			unit3.reference.SettingUnit(unit3);
			action.AddUnit(unit3);

			CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UISprite>().atlas = unit3.uiAtlasFull;
			CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UISprite>().spriteName = "full_" + unit3.unitImageId;
			CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UIButton>().normalSprite = "full_" + unit3.unitImageId;
			CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UISprite>().MakePixelPerfect();
			CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UISprite>().width = Mathf.FloorToInt(CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UISprite>().width * GameValue.enemyUnitScale);
			CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UISprite>().height = Mathf.FloorToInt(CustomGameObject.FindChild(EnemyPanel, "Enemy3/Unit").GetComponent<UISprite>().height * GameValue.enemyUnitScale);
		}

		// Waits one frame after slot setup before the battle events are generated.
		yield return null;

		// Clears earlier events so that only this preview's damage is processed below.
		BaseGameBattle.ResetBattleEvent();

		// Damage is queued in the order Enemy2, Enemy1, Enemy3. Each call uses damageNum.
		if (unit1 != null) {
			BaseGameBattle.ActionForDamage(unit1, null, damageNum);
		}
		if (unit2 != null) {
			BaseGameBattle.ActionForDamage(unit2, null, damageNum);
		}
		if (unit3 != null) {
			BaseGameBattle.ActionForDamage(unit3, null, damageNum);
		}

		// The process reads the queued events in debug mode, then is attached to the effect so the
		// effect can drive it.
		BattleEventProcess process = new BattleEventProcess();
		process.DebugExecuteBattleEventAction(BaseGameBattle.battleEvents);
		action.AddEventProcess(ref process);

		yield return null;

		// Blocks until the effect's own coroutine finishes.
		yield return StartCoroutine(action.Execute());

		yield return null;

		// Runs the same event list again, then polls IsEnd once per frame until it is done.
		process.ExecuteBattleEventAction(BaseGameBattle.battleEvents);
		while (!process.IsEnd) {
			yield return null;
		}

		yield return null;

		// Clicks are re-enabled only here, so the sequence must run to this point.
		GameCore.instance.ActiveClick(true);
	}

	public void ActionPrev()
	{
		// Wraps from 1 to the last entry, for example 1 becomes 120 when there are 120 entries.
		now--;
		if (now < 1) now = maxCount;
		UpdateUI();
	}

	public void ActionNext()
	{
		// Wraps past the last entry back to 1.
		now++;
		if (now > maxCount) now = 1;
		UpdateUI();
	}

	public void ActionLoad()
	{
		// Runs on GameCore rather than this component, so the load continues without this panel.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().LoadMasterAnimation());
		UpdateUI();
	}

	public void ActionSpeed()
	{
		// Raises the option by one. UpdateUI then uses it as an index into the three labels.
		UserModel.myUser.optionSpdOption += 1;
		UpdateUI();
	}

	public void ActionTimeScale()
	{
		// Flips the real-time flag that UpdateUI shows in the TimeScale label.
		SingletonMonoBehaviour<GameManager>.Instance.isEffectActionRealTime = !SingletonMonoBehaviour<GameManager>.Instance.isEffectActionRealTime;
		UpdateUI();
	}

	public void ActionEffectAnimationTimeScale()
	{
		// Flips the effect time-scale flag that UpdateUI shows in the EffectTimeScale label.
		SingletonMonoBehaviour<GameManager>.Instance.isEffectTimeScale = !SingletonMonoBehaviour<GameManager>.Instance.isEffectTimeScale;
		UpdateUI();
	}
}
