/*
 * Plays the evolution animation: the unit sprite, up to four material icons, a white fade and the
 * swap to the evolved unit's sprite, then leaves the screen. Create adds the component and stores
 * the unit and the master unit id before evolution, then prepares the sprites and tween callbacks.
 * Play starts Execute1, which waits for the item tween plus one second before starting Execute2.
 * Execute2 sets isSkip, fades to white, shows the evolved unit and finally calls Action, which
 * then exits through CallBackExecute. Tapping the background also calls Action, so a tap jumps
 * straight to Execute2, or leaves once Execute2 has begun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EvolutionExecuteAction : CommonAction
{
	/// <summary>
	/// Its finish sets itemAnimEnd, which releases the wait in Execute1.
	/// </summary>
	[SerializeField]
	private UITweener itemEnd;
	/// <summary>
	/// Played forward when the evolved sprite appears in Execute2.
	/// </summary>
	[SerializeField]
	private UIPlayTween nextAnim;
	/// <summary>
	/// Each of these plays the item sound effect when its tween finishes.
	/// </summary>
	[SerializeField]
	private UITweener[] itemPlaySEs;

	/// <summary>
	/// Set by InitForDebug; on exit it sends the player home instead of to the evolution base list.
	/// </summary>
	private bool isDebug;
	/// <summary>
	/// Step coroutine now running, kept so that Action and CallBackExecute can stop it.
	/// </summary>
	private Coroutine nowState;
	private UserUnitModel userUnit;
	private bool itemAnimEnd;

	/// <summary>
	/// True once Execute2 has started; after that, Action exits instead of starting Execute2 again.
	/// </summary>
	private bool isSkip;
	/// <summary>
	/// Makes CallBackExecute start its navigation only once, even if Action fires again.
	/// </summary>
	private bool isLoad;

	/// <summary>
	/// Master unit id before evolution. InitForDebug never assigns it, so the debug path uses this
	/// initial value.
	/// </summary>
	private int material = 1004;
	/// <summary>
	/// Image ids of the evolution items, in slot order, leaving out empty or unknown items.
	/// </summary>
	private List<int> materials = new List<int>();

	void Awake()
	{
		// 進化時にミッションの条件が達成されない... 
		// 奥にあるウィンドウの CreateEffect() 内で SoundManager.instance.PlaySE() しているため、
		// その処理で ExecuteMissionEvent が呼ばれ、ミッションがクリアになってしまうので
		// とりあえず無効にしてみる
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}
		
	public static GameObject Create(GameObject parent, int depth, int material, UserUnitModel user = null)
	{
		GameObject top = GameView.CreateUI("Evolution/EvolutionExecute", parent);
		EvolutionExecuteAction action = CustomGameObject.AddComponentSafe<EvolutionExecuteAction>(top);

		// user may be null; LoadBaseThenDetail then opens only the base list.
		action.userUnit = user;
		action.Init(depth, material);
        action.UpdateUI();

		return top;
	}

	public static GameObject CreateForDebug(GameObject parent, int depth)
	{
		GameObject top = GameView.CreateUI("Evolution/EvolutionExecute", parent);
		EvolutionExecuteAction action = CustomGameObject.AddComponentSafe<EvolutionExecuteAction>(top);

		action.InitForDebug(depth);
		action.UpdateUI();

		return top;
	}

	private GameObject BackPanel { get { return CustomGameObject.FindChild(gameObject, "BackPanel");}}
	private GameObject Unit { get { return CustomGameObject.FindChild(MainPanel, "Unit"); } }
	private GameObject Effects { get { return CustomGameObject.FindChild(MainPanel, "Effects"); } }
	private int BackQ {get {return 3002;}}
	private int FrontQ {get {return 3500;}}

	/// <summary>
	/// Searched again on every read by matching masterUnitId to material.
	/// </summary>
	private MasterUnitEvolutionModel evol
	{
		get
		{
			return MasterUnitEvolutionModel.Find(x => x.masterUnitId == material);
		}
	}

	/// <summary>
	/// Collects the image id of each of the four evolution items whose id and count are both
	/// positive. For example, items 1 and 3 set with item 2 empty gives two entries, so their icons
	/// fill Item1 and Item2.
	/// </summary>
	public void Init(int depth, int material)
	{
		this.material = material;
		materials = new List<int>();

		if (evol.item_id_1 > 0 && evol.item_count_1 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_1);
			if (item != null)
				materials.Add(item.imageId);
		}
		if (evol.item_id_2 > 0 && evol.item_count_2 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_2);
			if (item != null)
				materials.Add(item.imageId);
		}
		if (evol.item_id_3 > 0 && evol.item_count_3 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_3);
			if (item != null)
				materials.Add(item.imageId);
		}
		if (evol.item_id_4 > 0 && evol.item_count_4 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_4);
			if (item != null)
				materials.Add(item.imageId);
		}

		isDebug = false;

		// A tap on the background calls Action, either to skip ahead or to leave.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), Action, 0);
	}

	/// <summary>
	/// Same collection as Init, and it also puts the main panel 30 above the back panel and marks
	/// the debug exit.
	/// </summary>
	public void InitForDebug(int depth)
	{
		BackPanel.GetComponent<UIPanel>().depth = depth;
		MainPanel.GetComponent<UIPanel>().depth = depth + 30;

		materials = new List<int>();
		if (evol.item_id_1 > 0 && evol.item_count_1 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_1);
			if (item != null)
				materials.Add(item.imageId);
		}
		if (evol.item_id_2 > 0 && evol.item_count_2 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_2);
			if (item != null)
				materials.Add(item.imageId);
		}
		if (evol.item_id_3 > 0 && evol.item_count_3 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_3);
			if (item != null)
				materials.Add(item.imageId);
		}
		if (evol.item_id_4 > 0 && evol.item_count_4 > 0)
		{
			var item = MasterItemModel.Find(x => x.id == evol.item_id_4);
			if (item != null)
				materials.Add(item.imageId);
		}

		isDebug = true;

		GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), Action, 0);
	}

	public void UpdateUI()
	{
		var masterUnit = MasterUnitModel.Find(x => x.id == material);
		SetUnitSprite(masterUnit);
		
		// Item1 to Item4 get material icons; slots past materials.Count are hidden, so two
		// materials hide Item3 and Item4.
		for (int i = 0; i < 4; i++)
		{
			UpdateItem(i);
		}

		isSkip = false;
		// Reset before the callback is attached, so Execute1 waits for this run's tween.
		itemAnimEnd = false;
		itemEnd.AddOnFinished(() => { itemAnimEnd = true; });

		foreach (var obj in itemPlaySEs)
		{
			obj.AddOnFinished(() => { PlayItemSe(); });
		}
	}

	private void SetUnitSprite(MasterUnitModel unit)
	{
		UISprite unitSprite = Unit.GetComponent<UISprite>();
		// Without a UISprite on Unit, the sprite is left as it is.
		if (unitSprite == null) return;

		unitSprite.atlas = unit.unitAtlas;
		unitSprite.spriteName = unit.unitSpriteName;

		// Resizes the sprite to the new image's native size.
		unitSprite.MakePixelPerfect();
	}
		
	public void Play()
	{
		// Starts the sequence and keeps its handle so a tap can stop it.
		nowState = StartCoroutine(Execute1());
	}

	public void PlayItemSe()
	{
		GameCore.instance.PlaySE(68);
	}

	private void CallBackExecute()
	{
		if (nowState != null)
			StopCoroutine(nowState);

		// A second call stops the step but does not navigate again.
		if (isLoad) return;
		isLoad = true;

		GameCore.instance.FadeDelete();
		if (isDebug)
		{
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		}
		else
		{
			GameCore.instance.StartCoroutine(LoadBaseThenDetail(userUnit));
		}
	}

	/// <summary>
	/// Static and run on GameCore, so it continues after this object is gone. It opens the base
	/// list first, then the unit detail when a unit was given.
	/// </summary>
	private static IEnumerator LoadBaseThenDetail(UserUnitModel unit)
	{
		yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Base());
		if (unit != null)
		{
			yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(unit));
		}
	}

	private IEnumerator Execute1()
	{
		yield return null;

		GameCore.instance.ActiveClick(true);

		yield return null;

		yield return null;

		// Waits until the itemEnd callback sets itemAnimEnd.
		while(!itemAnimEnd)
		{
			yield return null;
		}
			
		yield return new WaitForSeconds(1.0f);

		// Once Execute2 has begun, isSkip is true and it is not started a second time.
		if(!isSkip)
			nowState = StartCoroutine(Execute2());
	}

	private IEnumerator Execute2()
	{
		// Set first, so a tap during the fade leaves instead of restarting this step.
		isSkip = true;

		GameCore.instance.ActiveClick(false);

		// The fade sits 200 above the main panel depth, in front of the animation.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite(MainPanel.GetComponent<UIPanel>().depth + 200, 0.5f));

		yield return new WaitForSeconds(0.5f);

		// The evolved unit's sprite is swapped in while the screen is white.
		SetUnitSprite(evol.evolutionUnit);
		nextAnim.Play(true);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick(true);

		yield return new WaitForSeconds(0.3f);
		SoundManager.Instance.PlaySE(6);

        yield return new WaitForSeconds(4.0f);

		// With isSkip already set, Action leaves through CallBackExecute.
		Action();
	}

	private IEnumerator Execute()
	{
		yield return null;

		GameCore.instance.ActiveClick(true);

		GameView.CreateParticle("Unit/shinka/03_snow", Effects, BackQ);
		yield return null;

		GameObject Effect2 = GameView.CreateParticle("Unit/shinka/01_bg", Effects, BackQ - 1);
		yield return null;

		for (int i = 0; i < materials.Count; i++)
		{
			StartCoroutine(PlayItem(i));
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(0.3f);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite(MainPanel.GetComponent<UIPanel>().depth + 200, !isSkip ? 1.0f : 0.2f));

		yield return new WaitForSeconds(1.0f);

		Destroy(Effect2);

		SetUnitSprite(evol.evolutionUnit);

		GameView.CreateParticle("Unit/shinka/03_light01", Effects, BackQ);
		GameView.CreateParticle("Unit/shinka/03_light02", Effects, BackQ -2);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		yield return new WaitForSeconds(5.0f);

		Action();
	}

	public void UpdateItem(int index)
	{
		GameObject item = CustomGameObject.FindChild(MainPanel, "Item" + (index + 1));

		if (materials.Count > index)
		{
			MasterItemModel.ChangeSprite(item.GetComponent<UISprite>(), materials[index]);
		}
		else
		{
			item.SetActive(false);
		}
	}

	private IEnumerator PlayItem(int index)
	{
		GameObject Item = CustomGameObject.FindChild(MainPanel, "Item" + (index + 1));

		yield return null;

		Item.GetComponent<TweenScale>().PlayForward();
		Item.GetComponent<TweenPosition>().PlayForward();
		Item.GetComponent<TweenAlpha>().PlayForward();

		yield return null;

		yield return new WaitForSeconds(0.4f);
		GameCore.instance.PlaySE(68);
	}

	/// <summary>
	/// Before Execute2 has begun, this stops the current step and jumps to Execute2. After that, it
	/// leaves the screen.
	/// </summary>
	public void Action()
	{
		if (!isSkip)
		{
			if (nowState != null)
				StopCoroutine(nowState);
			nowState = StartCoroutine(Execute2());
		}
		else
		{
			CallBackExecute();
		}
	}

}
