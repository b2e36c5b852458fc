/*
 * Plays a data-driven battle effect against a list of target units: sprite animations, sounds,
 * unit blinks and shakes, background flashes and screen shake. A caller builds it with Create,
 * adds targets, an attacker and an optional event process, then runs Execute as a coroutine.
 * Execute starts one coroutine per event by method name, and each event adds one to the shared
 * count when it ends, either directly or through an animation, tween or shake callback. Execute
 * waits until count reaches the number of events it started, then destroys the sprites gathered in
 * destroyReserve and finally this object.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class EffectAction : CommonAction {

	/// <summary>
	/// Units the effect plays on; index 0 is also what the target property returns, so
	/// single-target events and CenterTarget depend on the first unit added.
	/// </summary>
	private List<GameBattleUnit> targets = new List<GameBattleUnit>();
	private List<GameObject> destroyReserve = new List<GameObject>();
	/// <summary>
	/// Hits dealt to each target during this effect, used by PlayActionForDamage to match battle
	/// events to the nth hit.
	/// </summary>
	private Dictionary<GameBattleUnit, int> dicDamageCount = new Dictionary<GameBattleUnit, int>();
	/// <summary>
	/// Number of events that have finished; each event adds one, and Execute polls it to know when
	/// all are done.
	/// </summary>
	private int count;

	private int animationId = -1;

	private MasterAnimationModel _anim;
	/// <summary>
	/// Looked up lazily by animationId on first access, so Init must run before anything reads it.
	/// </summary>
	private MasterAnimationModel anim
	{
		get{
			if (_anim == null)
			{
				_anim =  MasterAnimationModel.Find(x => x.id == this.animationId);
			}
			return _anim;
		}
	}
	private List<MasterAnimationEventModel> events { get{
			return this.anim.masterAnimationEvent;
		}
	}

	/// <summary>
	/// First target; indexing throws if no target was added, which Execute avoids by checking
	/// targets.Count before running any event.
	/// </summary>
	private GameBattleUnit target
	{
		get{
			return this.targets[0];
		}
	}
	private GameBattleUnit attacker;
	private BattleEventProcess eventProcess = null;
	/// <summary>
	/// Base scale for mode-2 sprites; isKey4 negates it to mirror the sprite.
	/// </summary>
	float scaleRate = 3f;

	/// <summary>
	/// Parents the new object under GameCore's Main; the caller still has to add targets and start
	/// Execute.
	/// </summary>
	public static GameObject Create(int animationId)
	{
		var obj = new GameObject ("Effect");
		obj.SetParent (GameCore.instance.Main);
		var action = obj.AddComponentSafe <EffectAction>();
		action.Init (animationId);
		return obj;
	}

    public void Init(int animationId)
    {
        this.animationId = animationId;
    }

	public void AddUnit(GameBattleUnit unit)
	{
		this.targets.Add (unit);
	}

	public void AddUnits(List<GameBattleUnit> units)
	{
		this.targets.AddRange (units);
	}

	public void AddAttacker(GameBattleUnit atk)
	{
		this.attacker = atk;
	}

	public void AddEventProcess(ref BattleEventProcess process)
	{
		this.eventProcess = process;
	}

	public IEnumerator Execute()
	{
		// Mode 1 expands animActions into per-target AnimEvent clones; mode 2 runs the master
		// event list as it is. Any other mode runs no events and only cleans up.
		if (this.anim.mode == 1)
		{
			if (this.targets.Count > 0)
			{
				var events = new List<MasterAnimationModel.AnimEvent>();
				this.InitForest(events);

                yield return null;

				foreach (var _event in events)
				{
					// The string overload of StartCoroutine calls the method named by action, such
					// as ExecuteEffect or ExecuteShake, passing the event as its argument.
					this.StartCoroutine(_event.action, _event);
				}

                yield return null;

				// Every event adds one to count when it ends, so this loop holds cleanup until all
				// events have finished; an event that never counts keeps the effect alive.
				while (this.count < events.Count)
				{
                    yield return null;
				}
			}
		}
		else if (this.anim.mode == 2)
		{
			if (this.targets.Count > 0)
			{
				foreach (var _event in this.events)
				{
					this.StartCoroutine(_event.action, _event);
				}

                yield return null;

                while (this.count < this.events.Count)
				{
                    yield return null;
				}
			}
		}
        yield return null;

		// Sprites spawned by events are destroyed here, after every event has counted, not where
		// they were created.
		foreach (var destroy in this.destroyReserve)
		{
			Destroy(destroy);
		}

        yield return null;

        Destroy (this.gameObject);
	}

	/// <summary>
	/// Builds the flat list of events to start: 'single' uses target index 0, 'all' makes one copy
	/// per target, and 'center' or any other value uses index -1, meaning CenterTarget. Example: an
	/// 'all' action with three targets yields indexes 0, 1 and 2.
	/// </summary>
	private void InitForest(List<MasterAnimationModel.AnimEvent> events)
	{
		foreach (var ev in this.anim.animActions)
		{
			if (ev.target == "single")
			{
				this.SetForest(events, ev, 0);
			}
			else if (ev.target == "all")
			{
				for (var i = 0; i < this.targets.Count; i++)
				{
					this.SetForest(events, ev, i);
				}
			}
			else if (ev.target == "center")
			{
				this.SetForest(events, ev, -1);
			}
			else
			{
				this.SetForest(events, ev, -1);
			}
		}
	}

	/// <summary>
	/// Adds a clone of ev for one target index, then recursively adds each event it references by
	/// name from animReferences with the same index, cloned against ev. Example: an action with two
	/// valid references gives three events per target. The first name missing from animReferences
	/// stops that event's remaining references.
	/// </summary>
	private void SetForest(List<MasterAnimationModel.AnimEvent> events, MasterAnimationModel.AnimEvent ev, int objectIndex, MasterAnimationModel.AnimEvent reference = null)
	{
		var _event = ev.Clone(reference);
		_event.objectIndex = objectIndex;
		events.Add(_event);
		if (_event.references != null)
		{
			foreach(var name in _event.references)
			{
				var refEv = this.anim.animReferences.ContainsKey(name.ToString()) ? this.anim.animReferences[name.ToString()] : null;
				if (refEv == null)
				{
					break;
				}
				this.SetForest(events, refEv, objectIndex, ev);
			}
		}
	}

	IEnumerator ExecuteEffect(MasterAnimationModel.AnimEvent ev)
	{
		GameObject targetObject = null;
		float diffY = 0f;

		// Index -1 anchors the sprite to the shared center panel; otherwise it attaches to the
		// target's 'Unit' child when one exists, else to the unit object itself.
		if (ev.objectIndex > -1)
		{
			targetObject = targets [ev.objectIndex].gameObject;
			if (targetObject != null) {
				var unit = CustomGameObject.FindChild (targetObject, "Unit");
				if (unit != null) {
					targetObject = unit;
				}
			}
		}
		else
		{
			targetObject = CenterTarget;
		}
        
		// The realtime variant is chosen when isEffectActionRealTime is set; every Execute method
		// repeats this choice for its waits.
		if (GameManager.Instance.isEffectActionRealTime)
		{
            yield return ev.startWaitRealTime;
		}
		else
		{
            yield return ev.startWait;
		}

		var Effect = GameView.CreateParts ("Effect/Effect", targetObject);
		var sprite = Effect.GetComponent<UISprite> ();
		var anim = Effect.GetComponent<UISpriteAnimationCustom> ();
		sprite.atlas = ev.uiAtlas;
        sprite.color = ev.color;
        // Starts nearly transparent so the sprite is barely visible in the frames before it is
        // sized and placed; the event's own alpha is applied later.
        sprite.alpha = 0.01f;
        sprite.spriteName = "eff_001";
		sprite.depth = ev.baseDepth + ev.depth;
        anim.namePrefix = "eff_";
		anim.loop = false;
		anim.snap = false;
		anim.endDelete = true;
		// Frame rate is scaled by timeScale and truncated; for example fps 18 at a timeScale of
		// 1.5 gives 27.
		anim.framesPerSecond = (int)(ev.fps * this.timeScale());
        // The animation's callback, not this coroutine, adds this event to count.
        anim.callback = AddCount;
        anim.CastNumber();

        yield return null;

        sprite.MakePixelPerfect();

        yield return null;

        float y = -50;
		y += diffY;
		// Placed 50 units below the parent's origin, shifted by the event's x and y offsets.
		Effect.SetPosition (0f + ev.x, y + ev.y, 0f);
        Effect.SetScale(ev.scale);
        var widget = Effect.GetComponent<UIWidget> ();
		widget.pivot = UIWidget.Pivot.Center;
        Effect.SetRocation(ev.rot);
        // rotEnemy replaces rot only for an enemy attacker and only when it is zero or more; a
        // negative value keeps rot.
        if (attacker != null && attacker.isEnemy && ev.rotEnemy >= 0)
        {
            Effect.SetRocation(ev.rotEnemy);
        }

		destroyReserve.Add (Effect);

		yield return null;

        // The real alpha is set only after position, scale and rotation have had a frame to apply.
        sprite.alpha = ev.color.a;

        yield return null;

        anim.Play ();
	}

	IEnumerator ExecuteSE(MasterAnimationModel.AnimEvent ev)
	{
		if (GameManager.Instance.isEffectActionRealTime)
		{
			yield return ev.startWaitRealTime;
		}
		else
		{
			yield return ev.startWait;
		}

		GameCore.instance.PlaySE (ev.index);

        AddCount();
	}

	/// <summary>
	/// Alternates the unit's tint between ev.color and white, count times each, then leaves it
	/// white. Example: count 3 runs six steps, tinted on steps 0, 2 and 4. Index -1 skips the blink
	/// but still counts the event.
	/// </summary>
	IEnumerator ExecuteBlink(MasterAnimationModel.AnimEvent ev)
	{
        if (GameManager.Instance.isEffectActionRealTime)
        {
            yield return ev.startWaitRealTime;
        }
        else
        {
            yield return ev.startWait;
        }

		GameBattleUnit target = null;

		if (ev.objectIndex > -1)
		{
			target = targets [ev.objectIndex];
		}

		if (target != null)
		{
			for (var i = 0; i < ev.count*2; i++)
			{
				if (i%2 == 0)
				{
                    target.reference.UpdateColor (ev.color);
				}
				else
				{
                    target.reference.UpdateColor (Color.white);
				}
				if (GameManager.Instance.isEffectActionRealTime)
				{
					yield return ev.waitRealTime;
				}
				else
				{
					yield return ev.wait;
				}
			}

            target.reference.UpdateColor (Color.white);
		}

        AddCount();
	}

	/// <summary>
	/// Shakes without firing damage events.
	/// </summary>
	IEnumerator ExecuteShakeOnly(MasterAnimationModel.AnimEvent ev)
	{
		yield return ExecuteShake (ev, false);
	}

	IEnumerator ExecuteShake(MasterAnimationModel.AnimEvent ev)
	{
		yield return ExecuteShake (ev, true);
	}

	/// <summary>
	/// Offsets the unit's X ev.count times, alternating +value and -value, then resets it to 0;
	/// unlike blink the loop runs count steps, not count*2. With actDamage, damage events fire once
	/// before the shaking starts.
	/// </summary>
	IEnumerator ExecuteShake(MasterAnimationModel.AnimEvent ev, bool actDamage)
	{
        if (GameManager.Instance.isEffectActionRealTime)
        {
            yield return ev.startWaitRealTime;
        }
        else
        {
            yield return ev.startWait;
        }

		GameBattleUnit target = null;

		if (ev.objectIndex > -1)
		{
			target = targets [ev.objectIndex];
		}

		if (target != null)
		{
			if (actDamage) {
				this.PlayActionForDamage (target);
			}

            for (var i = 0; i < ev.count; i++)
			{
				if (i%2 == 0)
				{
                    target.reference.UpdatePosX (ev.value);
				}
				else
				{
                    target.reference.UpdatePosX (-ev.value);
				}
				if (GameManager.Instance.isEffectActionRealTime)
				{
					yield return ev.waitRealTime;
				}
				else
				{
					yield return ev.wait;
				}
			}

            target.reference.UpdatePosX(0f);
		}

        AddCount();
	}

	/// <summary>
	/// Background object of whichever scene is active, the battle scene first and the effect editor
	/// second; null if neither exists.
	/// </summary>
	GameObject Bg
	{
		get{
			if (BattleAction.Instance != null)
			{
				return CustomGameObject.FindChild (BattleAction.Instance.gameObject, "Bg");
			}
			else if (DebugEffectEditAction.instance != null)
			{
				return CustomGameObject.FindChild (DebugEffectEditAction.instance.gameObject, "Bg");
			}
			return null;
		}
	}

	/// <summary>
	/// Anchor for index -1 events: in battle, the status panel when the first target is a player
	/// unit, otherwise the enemy panel; the editor always uses its enemy panel.
	/// </summary>
	GameObject CenterTarget
	{
		get{

			if (BattleAction.Instance != null)
			{
				if (target != null && target.isPlayer) {
					return BattleAction.Instance.StatusPanel;
				} else {
					return BattleAction.Instance.EnemyPanel;
				}
			}
			else if (DebugEffectEditAction.instance != null)
			{
					return DebugEffectEditAction.instance.EnemyPanel;
			}
			return null;
		}
	}

	/// <summary>
	/// Flashes the background the way ExecuteBlink flashes a unit, only checking that a first
	/// target exists.
	/// </summary>
	IEnumerator ExecuteBgBlink(MasterAnimationModel.AnimEvent ev)
	{
        if (GameManager.Instance.isEffectActionRealTime)
        {
            yield return ev.startWaitRealTime;
        }
        else
        {
            yield return ev.startWait;
        }

		if (target != null)
		{
			var sprite = Bg.GetComponent<UISprite> ();
			for (var i = 0; i < ev.count*2; i++)
			{
				if (i%2 == 0)
				{
					sprite.color = ev.color;
				}
				else
				{
					sprite.color = Color.white;
				}
				if (GameManager.Instance.isEffectActionRealTime)
				{
					yield return ev.waitRealTime;
				}
				else
				{
					yield return ev.wait;
				}
			}

			sprite.color = Color.white;
		}

        AddCount();
	}

	IEnumerator ExecuteBgColorFade(MasterAnimationModel.AnimEvent ev)
	{
		if (GameManager.Instance.isEffectActionRealTime)
		{
			yield return ev.startWaitRealTime;
		}
		else
		{
			yield return ev.startWait;
		}

		if (target != null) {

			// Duration comes from waitTime, or when that is zero or less from count treated as
			// frames at the target frame rate; for example count 30 at 60 fps gives 0.5 seconds.
			var duration = ev.waitTime;
			if (duration <= 0f) {
				duration = (float)ev.count / Application.targetFrameRate;
			}

			// A new TweenColor is added for each fade and removes itself after counting the event;
			// starting from the background's current color lets fades chain.
			var twCol = Bg.AddComponent<TweenColor> ();
			twCol.from = Bg.GetComponent<UISprite> ().color;
			twCol.to = ev.color;
			twCol.duration = duration;
			// Follows the realtime flag so the fade speed matches the other waits.
			twCol.ignoreTimeScale = GameManager.Instance.isEffectActionRealTime ? true : false;
			twCol.AddOnFinished (AddCount);
			twCol.AddOnFinished (() => {
				Destroy (twCol);
			});
			twCol.PlayForward();

		} else {
			AddCount();
		}
	}

	IEnumerator ExecuteAllShake(MasterAnimationModel.AnimEvent ev)
	{
		if (GameManager.Instance.isEffectActionRealTime)
		{
			yield return ev.startWaitRealTime;
		}
		else
		{
			yield return ev.startWait;
		}

		// A playTime of zero or less skips the shake and counts at once; otherwise the shake's end
		// callback counts the event.
		var playTime = ev.playTime;
		if (playTime <= 0f) {
			this.AddCount ();
		} else {
			ShakePositionOnce shakePos = GameCore.instance.Main.AddComponentSafe<ShakePositionOnce>();
			shakePos.AddShakeEnd (() => {
				this.AddCount();
			});
			shakePos.ShakeAmount = ev.value;
			shakePos.PlayShake (ev.playTime);
		}
	}

	/// <summary>
	/// Fires damage events for one target at the event's time, with no visual.
	/// </summary>
	IEnumerator ExecuteActionForDamage(MasterAnimationModel.AnimEvent ev)
	{
		if (GameManager.Instance.isEffectActionRealTime)
		{
			yield return ev.startWaitRealTime;
		}
		else
		{
			yield return ev.startWait;
		}

		GameBattleUnit target = null;

		if (ev.objectIndex > -1)
		{
			target = targets [ev.objectIndex];
		}

		if (target != null)
		{
			this.PlayActionForDamage (target);
		}
		this.AddCount();
	}

	/// <summary>
	/// Mode-2 effect on the first target's object; when that unit is a player unit it only counts.
	/// After startTime seconds it spawns the sprite, sizes it a frame later, then plays it at 18
	/// fps scaled by timeScale, its callback counting the event.
	/// </summary>
	IEnumerator PlayEffect(MasterAnimationEventModel masterAnimationEvent)
	{
		if (target.isPlayer) {
            this.AddCount();
            yield break;
		} else {
            if (GameManager.Instance.isEffectActionRealTime)
            {
                yield return new WaitForSecondsRealtime(masterAnimationEvent.startTime);
            }
            else
            {
                yield return new WaitForSeconds(masterAnimationEvent.startTime);
            }
        }

		var Effect = GameView.CreateParts ("Effect/Effect", target.gameObject);
        var sprite = Effect.GetComponent<UISprite>();
        var anim = Effect.GetComponent<UISpriteAnimationCustom>();
        sprite.atlas = masterAnimationEvent.uiAtlas;
        anim.namePrefix = "eff_";
        anim.CastNumber();
		// Alpha 1 for enemy units and 0 otherwise, so only enemy targets show the sprite.
		sprite.alpha = target.isEnemy ? 1f : 0f;
		sprite.spriteName = "eff_001";
		sprite.depth = 100;

        yield return null;
        
        sprite.MakePixelPerfect();

        yield return null;

        anim.loop = false;
        anim.snap = false;
        anim.endDelete = true;
        anim.framesPerSecond = (int)(18f * this.timeScale());
		anim.callback = AddCount;
		Effect.SetPositionY (-50);
		Effect.SetScale (masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

		destroyReserve.Add (Effect);

        yield return null;

        anim.Play ();
	}

	/// <summary>
	/// Same as PlayEffect but attached to CenterTarget; its start wait always uses scaled
	/// WaitForSeconds.
	/// </summary>
	IEnumerator PlayEffectTypeCenter(MasterAnimationEventModel masterAnimationEvent)
	{
		if (target.isPlayer) {
            this.AddCount();
            yield break;
		}

		yield return new WaitForSeconds(masterAnimationEvent.startTime);

		var Effect = GameView.CreateParts ("Effect/Effect", this.CenterTarget);
        var sprite = Effect.GetComponent<UISprite>();
        var anim = Effect.GetComponent<UISpriteAnimationCustom>();
        sprite.atlas = masterAnimationEvent.uiAtlas;
        anim.namePrefix = "eff_";
        anim.CastNumber();
        sprite.alpha = target.isEnemy ? 1f : 0f;
		sprite.spriteName = "eff_001";
		sprite.depth = 100;

        yield return null;

        sprite.MakePixelPerfect();

        yield return null;

        anim.loop = false;
        anim.snap = false;
        anim.endDelete = true;
        anim.framesPerSecond = (int)(18f * this.timeScale());
		anim.callback = AddCount;
        anim.CastNumber();
        Effect.SetPositionY (-50);
		Effect.SetScale (masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

		destroyReserve.Add (Effect);

        yield return null;

        anim.Play ();
	}

	/// <summary>
	/// One sprite per non-player target, all under CenterTarget and shifted to each target's local
	/// X. Only the last target's sprite gets the count callback, or AddCount is called directly
	/// when that target is a player unit, so the event counts once. Alpha follows the first target,
	/// not targets[i].
	/// </summary>
	IEnumerator PlayAllTarget(MasterAnimationEventModel masterAnimationEvent)
	{
		yield return new WaitForSeconds(masterAnimationEvent.startTime);
        for (var i = 0; i < targets.Count; i++)
		{
			if (targets [i].isPlayer) {
				if (targets.Count == (i + 1)) {
                    AddCount();
				}
			} else {
				var Effect = GameView.CreateParts ("Effect/Effect", this.CenterTarget);
                var sprite = Effect.GetComponent<UISprite>();
                var anim = Effect.GetComponent<UISpriteAnimationCustom>();
                sprite.atlas = masterAnimationEvent.uiAtlas;
                anim.namePrefix = "eff_";
                anim.CastNumber();
                sprite.alpha = target.isEnemy ? 1f : 0f;
                sprite.spriteName = "eff_001";
                sprite.depth = 100;

                yield return null;

                sprite.MakePixelPerfect();

                yield return null;

                anim.loop = false;
                anim.snap = false;
                anim.endDelete = true;
                anim.framesPerSecond = (int)(18f * this.timeScale());
				if ((targets.Count - 1) == i) {
					anim.callback = AddCount;
				}

				Effect.SetPositionX (targets [i].gameObject.transform.localPosition.x);
				Effect.SetPositionY (-50);
				Effect.SetScale (masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

				destroyReserve.Add (Effect);

                yield return null;

                anim.Play ();
			}
		}
	}

	/// <summary>
	/// Like PlayAllTarget, but after starting each sprite it waits for its frames to play:
	/// spriteList.Count times 1/18 second, matching the 18 fps base. Example: 9 frames wait 0.5
	/// seconds before the next target.
	/// </summary>
	IEnumerator PlayAllTargetSequence(MasterAnimationEventModel masterAnimationEvent)
	{
		yield return new WaitForSeconds(masterAnimationEvent.startTime);
        for (var i = 0; i < targets.Count; i++)
		{
			if (targets [i].isPlayer) {
				if (targets.Count == (i + 1)) {
                    AddCount();
				}
			} else {
				GameObject Effect = GameView.CreateParts ("Effect/Effect", this.CenterTarget);
				Effect.GetComponent<UISprite> ().atlas = masterAnimationEvent.uiAtlas;
				Effect.GetComponent<UISpriteAnimationCustom> ().namePrefix = "eff_";
				Effect.GetComponent<UISpriteAnimationCustom> ().CastNumber();
				Effect.GetComponent<UISprite> ().alpha = target.isEnemy ? 1f : 0f;
				Effect.GetComponent<UISprite> ().spriteName = "eff_001";
				Effect.GetComponent<UISprite> ().depth = 100;

                yield return null;

                Effect.GetComponent<UISprite> ().MakePixelPerfect ();

                yield return null;

                Effect.GetComponent<UISpriteAnimationCustom> ().loop = false;
				Effect.GetComponent<UISpriteAnimationCustom> ().snap = false;
				Effect.GetComponent<UISpriteAnimationCustom> ().endDelete = true;
				Effect.GetComponent<UISpriteAnimationCustom> ().framesPerSecond = (int)(18f * this.timeScale());
				if ((targets.Count - 1) == i) {
					Effect.GetComponent<UISpriteAnimationCustom> ().callback = AddCount;
				}

				Effect.SetPositionX (targets [i].gameObject.transform.localPosition.x);
				Effect.SetPositionY (-50);
				Effect.SetScale (masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

				destroyReserve.Add (Effect);

                yield return null;

                Effect.GetComponent<UISpriteAnimationCustom> ().Play ();
				if (GameManager.Instance.isEffectActionRealTime) {
					yield return new WaitForSecondsRealtime (Effect.GetComponent<UISprite> ().atlas.spriteList.Count * 0.055555556f);
				} else {
					yield return new WaitForSeconds (Effect.GetComponent<UISprite> ().atlas.spriteList.Count * 0.055555556f);
				}
			}
		}
	}

	/// <summary>
	/// Plays sound seIndex after startTime unless the first target is a player unit; both paths
	/// count the event once.
	/// </summary>
	IEnumerator PlaySE(MasterAnimationEventModel masterAnimationEvent)
	{
		if (target.isPlayer) {
            this.AddCount();
            yield break;
		} else {
            if (GameManager.Instance.isEffectActionRealTime)
            {
                yield return new WaitForSecondsRealtime(masterAnimationEvent.startTime);
            }
            else
            {
                yield return new WaitForSeconds(masterAnimationEvent.startTime);
            }
        }

		GameCore.instance.PlaySE (masterAnimationEvent.seIndex);
        AddCount();
	}

	/// <summary>
	/// Waits like PlaySE and then counts the event, playing no sound itself.
	/// </summary>
	IEnumerator PlaySESequence(MasterAnimationEventModel masterAnimationEvent)
	{
		if (target.isPlayer) {
			this.AddCount();
            yield break;
		} else {
            if (GameManager.Instance.isEffectActionRealTime)
            {
                yield return new WaitForSecondsRealtime(masterAnimationEvent.startTime);
            }
            else
            {
                yield return new WaitForSeconds(masterAnimationEvent.startTime);
            }
        }

        yield return null;

		this.AddCount();
	}

	public void AddCount()
	{
		this.count++;
	}

	/// <summary>
	/// Speed-up factor for sprite animations: 1 when isEffectTimeScale is off, else Time.timeScale
	/// minus 0.5 with a floor of 1. Example: timeScale 2 gives 1.5, timeScale 1 gives 1.
	/// </summary>
	public float timeScale()
	{
		if (!GameManager.Instance.isEffectTimeScale) {
			return 1f;
		}

		var time = Time.timeScale;
		time -= 0.5f;
		if (time < 1f) {
			time = 1f;
		}
		return time;
	}

	/// <summary>
	/// 対象に与えたダメージ回数を取得
	/// </summary>
	/// <returns>ダメージ回数</returns>
	/// <param name="target">ダメージを与えた対象</param>
	private int GetDamageCount(GameBattleUnit target)
	{
		if (this.dicDamageCount.ContainsKey (target)) {
			return this.dicDamageCount [target];
		} else {
			return 0;
		}
	}

	/// <summary>
	/// 対象に与えたダメージ回数を加算
	/// </summary>
	/// <param name="target">ダメージを与えた対象</param>
	private void AddDamageCount(GameBattleUnit target)
	{
		if (this.dicDamageCount.ContainsKey (target)) {
			this.dicDamageCount [target]++;
		} else {
			this.dicDamageCount.Add (target, 1);
		}
	}

	/// <summary>
	/// Fires the unused battle events GetBattleEvent returns for id 25 and this target whose
	/// attacker matches and whose count equals the hits already dealt to it here, then records one
	/// more hit. Example: the first hit matches count 0, the second count 1. Without an event
	/// process nothing fires and hits are not counted.
	/// </summary>
	private void PlayActionForDamage(GameBattleUnit target)
	{
		if (this.eventProcess != null) {
			foreach (var evnt in this.eventProcess.GetBattleEvent (25, target)) {
				if (evnt != null 
					&& !evnt.isUsed 
					&& this.attacker == evnt.attacker 
					&& evnt.count == this.GetDamageCount (target)) {
					// Runs on GameCore's instance, so the coroutine is not stopped when this
					// effect object is destroyed.
					GameCore.instance.StartCoroutine (this.eventProcess.ExecuteAction (evnt));
				}
			}

			this.AddDamageCount (target);
		}
	}
}
