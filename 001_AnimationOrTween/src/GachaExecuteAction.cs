/*
 * Plays the gacha reveal sequence on a "Gacha/GachaExecute" UI, showing the drawn results one at a
 * time and then handing control to the next screen. A Create factory builds the UI and calls an
 * Init overload, which stores one result list. Init then wires the background tap to Action and,
 * when there are more than two results, the skip button to ActionSkip. Each call to Play runs
 * ExecuteStart, ExecuteAnim1 and ExecuteAnim2 for the current playIndex; the last stage advances
 * playIndex and calls Play again. Once every result is shown, CallBackGacha starts the follow-up
 * coroutine, and Action uses the stage flags to let a tap cut the current stage short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaExecuteAction : CommonAction
{
	void Awake()
	{
		// MissionClear無効
		GameManager.Instance.isEnableMissionClear = false;
	}

	// 特殊ガチャ用実行画面
	[SerializeField]
	ParticleSystem effectLeft;
	[SerializeField]
	ParticleSystem effectRight;

	/// <summary>
	/// Each tween's delay is read by NextRareSprite as a time measured from the start of the
	/// sequence, in array order, to decide when the circle switches to the next random rarity;
	/// colorChangeTimingIndex is the position in this array and is reset for each result.
	/// </summary>
	[SerializeField]
	TweenAlpha[] colorChangeTiming;
	int colorChangeTimingIndex =0;
	/// <summary>
	/// showRare is the rarity the circle currently shows and masterRare the real rarity of the
	/// current result; the random steps climb from showRare toward masterRare.
	/// </summary>
	int showRare = 0;
	int masterRare;

	/// <summary>
	/// isDebug makes CallBackGacha return to home instead of a gacha screen; isPlayConfirm makes
	/// the reset-list confirmation start at most once.
	/// </summary>
	private bool isDebug = false;
	private bool isPlayConfirm = false;

	/// <summary>
	/// Every factory builds the same prefab and adds this component; they differ only in the Init
	/// overload they call and so in which result list is stored.
	/// </summary>
	public static GameObject Create(GameObject parent,int depth,List<GameRewardModel> rewards)
	{
		GameObject root = GameView.CreateUI("Gacha/GachaExecute",parent);
		GachaExecuteAction action = root.AddComponentSafe<GachaExecuteAction>();
		action.Init(depth,rewards);
		return root;
	}

	public static GameObject Create(GameObject parent,int depth,List<int> userUnitIds)
	{
		GameObject root = GameView.CreateUI("Gacha/GachaExecute",parent);
		GachaExecuteAction action = root.AddComponentSafe<GachaExecuteAction>();
		action.Init(depth,userUnitIds);
		return root;
	}

	/// <summary>
	/// Each csv entry is a comma-separated string whose first field is a unit master id.
	/// </summary>
	public static GameObject CreateForReset(GameObject parent,int depth,List<string> csv)
	{
		GameObject root = GameView.CreateUI("Gacha/GachaExecute",parent);
		GachaExecuteAction action = root.AddComponentSafe<GachaExecuteAction>();
		action.InitForReset(depth,csv);
		return root;
	}

	public static GameObject CreateForDebug(GameObject parent,int depth)
	{
		GameObject root = GameView.CreateUI("Gacha/GachaExecute",parent);
		GachaExecuteAction action = root.AddComponentSafe<GachaExecuteAction>();
		action.InitForDebug(depth);
		return root;
	}

	/// <summary>
	/// These lookups are not cached, so each access searches the hierarchy again.
	/// </summary>
	private GameObject BackPanel{ get{ return FindChild(gameObject,"BackPanel"); } }
	private GameObject Magic{ get{ return FindChild(BackPanel,"Magic"); } }
	private GameObject Circle{ get{ return FindChild(BackPanel,"Circle"); } }
	private GameObject Unit{ get{ return FindChild(MainPanel,"Unit"); } }
	private GameObject Effects{ get{ return FindChild(MainPanel,"Effects"); } }
	private GameObject Text{ get{ return FindChild(MainPanel,"Text"); } }
	private GameObject SkipButton{ get{ return FindChild(MainPanel,"ButtonSkip"); } }
	private GameObject WhiteObj { get{ return FindChild(BackPanel, "White"); } }
	/// <summary>
	/// Render queues for particles: BackQ places the halo effects behind and FrontQ places sparkles
	/// and snow in front; the white fade uses FrontQ + 10, which is 3025, so it covers both.
	/// </summary>
	private int BackQ{ get{ return 3002; } }
	private int FrontQ{ get{ return 3015; } }

	/// <summary>
	/// The main panel gets depth + 30 so it draws above the back panel; with depth 10 they are 10
	/// and 40. This must run after a result list is stored, because PlayCountMax decides whether
	/// the skip button appears: 3 results show it, 2 do not.
	/// </summary>
	public void Init(int depth)
	{
		BackPanel.GetComponent<UIPanel>().depth = depth;
		MainPanel.GetComponent<UIPanel>().depth = depth + 30;
		playIndex = 0;
		isDebug = false;

		UpdateBg();
		GameView.UpdateButtonAction(FindChild(BackPanel,"Bg"),Action,0);
		if(PlayCountMax() > 2){
			SkipButton.SetActive(true);
			GameView.UpdateButtonAction(SkipButton,ActionSkip,1);
		}
	}

	/// <summary>
	/// The list is stored first so that Init(depth) sees it when counting results.
	/// </summary>
	public void Init(int depth,List<GameRewardModel> reawrds)
	{
		this.rewardList = reawrds;
		Init(depth);
	}

	public void Init(int depth,List<int> userUnitIds)
	{
		this.userUnitIds = userUnitIds;
		Init(depth);
	}

	public void InitForReset(int depth,List<string> csv)
	{
		this.unitDataList = csv;
		Init(depth);
	}

	/// <summary>
	/// This needs at least three owned units. isDebug is set after Init(depth) because Init clears
	/// it.
	/// </summary>
	public void InitForDebug(int depth)
	{
		this.userUnitIds = new List<int>();
		this.userUnitIds.Add(UserUnitModel.GetAllUnits()[0].id);
		this.userUnitIds.Add(UserUnitModel.GetAllUnits()[1].id);
		this.userUnitIds.Add(UserUnitModel.GetAllUnits()[2].id);
		Init(depth);
		isDebug = true;
	}

	/// <summary>
	/// Returns the number of results from the first non-null list, in the order unit ids, csv,
	/// rewards. It returns 0 when no list is set, and Play then goes straight to CallBackGacha.
	/// </summary>
	private int PlayCountMax()
	{
		if(userUnitIds != null)
		{
			return userUnitIds.Count;
		}
		if(unitDataList != null)
		{
			return unitDataList.Count;
		}
		if(rewardList != null)
		{
			return rewardList.Count;
		}
		return 0;
	}

	/// <summary>
	/// ExecuteAnim2 and Action call this again after playIndex advances; with 3 results it plays
	/// indexes 0, 1 and 2, and the fourth call ends the sequence.
	/// </summary>
	public void Play()
	{
		if(PlayCountMax() > playIndex)
		{
			nowCoroutineAnim = StartCoroutine (ExecuteStart());
		}
		else
		{
			CallBackGacha();
		}
	}

	/// <summary>
	/// Chooses the follow-up screen. With isSkip it opens the result screen for unit ids or rewards
	/// and returns, without checking isDebug or the csv list. Otherwise the first match wins: debug
	/// goes home, csv opens a confirmation for the first entry's unit, then unit ids, then rewards.
	/// </summary>
	private void CallBackGacha(bool isSkip = false)
	{
		GameCore.instance.FadeDelete();
		if(isSkip) {
			if(userUnitIds != null)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Result(userUnitIds));
			}
			else if(rewardList != null)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Result(rewardList));
			}
			return;
		}
		
		if(isDebug)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		}
		else if(unitDataList != null)
		{
			// This guard keeps a second call, such as a tap after the last result, from opening
			// the confirmation again.
			if(!isPlayConfirm)
			{
				string unit = unitDataList[0];
				// The first comma field is compared as text with each master id, so "105,..."
				// matches the unit whose id prints as 105.
				string[] parse = unit.Split(new char[]{','});
				MasterUnitModel u = MasterUnitModel.Find(x => x.id.ToString() == parse[0]);
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmDecide(u));
				isPlayConfirm = true;
			}
		}
		else if(userUnitIds != null)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Result(userUnitIds));
		}
		else if(rewardList != null)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Result(rewardList));
		}
	}
	
	/// <summary>
	/// Fill is reset to 0 so the unit starts hidden and is revealed by the fill loop in
	/// ExecuteAnim1; the scale is also kept in unitScale for the sparkle height there.
	/// </summary>
	private void SetExecuteSprite(UISprite sprite,UIAtlas atlas,string name,float scale)
	{
		sprite.fillAmount = 0;
		sprite.alpha = 1;
		sprite.atlas = atlas;
		sprite.spriteName = name;
		sprite.MakePixelPerfect();
		unitScale = scale;
		SetScale(Unit,scale);
	}
	
	/// <summary>
	/// A csv entry gives a master unit directly, while a unit id goes through the owned unit's
	/// master. Returns null for reward lists, which GetExecuteItem handles.
	/// </summary>
	private MasterUnitModel GetExecuteUnit()
	{
		MasterUnitModel u = null;

		// キャラ抽選用
		// リセットマラソン結果用
		if(unitDataList != null)
		{
			string unit = unitDataList[playIndex];
			string[] parse = unit.Split(new char[]{','});
			u = MasterUnitModel.Find(x => x.id.ToString() == parse[0]);
		}
		// ガチャ抽選結果用
		else if(userUnitIds != null)
		{
			UserUnitModel getResultUnit = UserUnitModel.Find(x => x.id == userUnitIds[playIndex]);
			u = getResultUnit.masterUnit;
		}
		
		return u;
	}
		
	private MasterItemModel GetExecuteItem()
	{
		MasterItemModel item = null;

		// アイテム抽選結果用
		if(rewardList != null)
		{
			item = rewardList[playIndex].item;
		}

		return item;
	}
	
	/// <summary>
	/// Rarities above 5 use the rare5 sprites: 7 gives "rare5" and 3 gives "rare3". The glow child
	/// takes the same name plus "_light".
	/// </summary>
	private void SetMagicSprite(int rare)
	{
		string spriteName = rare <= 5 ? "rare" + rare : "rare5";
		SetMagicSprite(spriteName);
	}
	
	private void SetMagicSprite(string spriteName)
	{
		Magic.GetComponent<UISprite>().spriteName = spriteName;
		FindChild(Magic,"Sprite").GetComponent<UISprite>().spriteName = spriteName + "_light";
	}
	
	//----------------------
	// 演出開始：魔法陣を初期化し、抽選結果に応じた表示を準備する
	private IEnumerator ExecuteStart()
	{
		Text.SetActive(false);
		SetScale(Magic,0);
		Magic.GetComponent<TweenScale>().enabled = false;
		Magic.GetComponent<TweenRotation>().enabled = false;

		Unit.GetComponent<UISprite>().alpha = 0;
		SetMagicSprite(0);
		showRare = 0;
		colorChangeTimingIndex =0;

		// Clearing both flags here means a tap before ExecuteAnim1 starts falls to the last branch
		// of Action and calls CallBackGacha.
		nowCoroutineAnim = null;
		isAnim2Play = false;
		isAnim1Play = false;

		GameCore.instance.ActiveClick(false);
		// The first result starts after one frame; later results wait 1 second after the previous
		// one has faded out.
		if(playIndex < 1)
		{
			yield return null;
		}
		else
		{
			yield return (new WaitForSeconds(1f));
		}
		
		// パーティクル表示
		if(effectRight != null)
		{
			effectRight.gameObject.SetActive(true);
		}
		if(effectLeft != null)
		{
			effectLeft.gameObject.SetActive(true);
		}

		// 白いフィルターをかける処理
		GameObject white = WhiteObj;
		if(white != null)
		{
			white.SetActive(true);
			// Inactive tweens are started, rewound and started again so they replay from the
			// beginning; running ones just keep playing forward.
			TweenAlpha[] tws = white.GetComponentsInChildren<TweenAlpha>();
			foreach(TweenAlpha tw in tws)
			{
				if(!(tw.isActiveAndEnabled))
				{
					tw.PlayForward();
					tw.ResetToBeginning();
				}
				tw.PlayForward();
			}
			white.GetComponent<UISprite>().alpha = 0.0f;
		}

		// A unit takes precedence over an item; with neither, rare stays 0 and the previous sprite
		// is left in place.
		MasterUnitModel masterUnit = GetExecuteUnit();
		MasterItemModel masterItem = GetExecuteItem();
		int rare = 0;

		if(masterUnit != null)
		{
			rare = masterUnit.rare;
			SetExecuteSprite(Unit.GetComponent<UISprite>(),masterUnit.masterJob.GetAtlasForFull().GetComponent<UIAtlas>(),"full_" + masterUnit.masterJob.GetImageJob(),3f);
		}else if(masterItem != null){
			rare = masterItem.rare;
			SetExecuteSprite(Unit.GetComponent<UISprite>(),masterItem.CreateAtlas(),masterItem.ItemIconSpriteName2(),2.5f);
		}

		masterRare = rare;
		// Starts the rarity teaser on the circle; the 0.1 is subtracted from the first tween delay
		// only.
		corRareSprite = StartCoroutine(NextRareSprite(0.0f + 0.1f));

		// Uses the same clamp as SetMagicSprite: rarity 6 loads its effects from "rare5".
		string particlePath = rare <= 5 ? "rare" + rare : "rare5";

		isSkip = false;
		
		Text.SetActive(false);
		// Text sprites are chosen for 5 and up, 4 and 3, with one shared sprite for 1, 2 and
		// anything lower.
		if(rare >= 5){
			Text.GetComponent<UISprite>().spriteName = "rare5_text";
		}else if(rare >= 4){
			Text.GetComponent<UISprite>().spriteName = "rare4_text";
		}else if(rare >= 3){
			Text.GetComponent<UISprite>().spriteName = "rare3_text";
		}else{
			Text.GetComponent<UISprite>().spriteName = "rare12_text";
		}
		
		// Removes the effects left from the previous result before new ones are created.
		AllClearChild(Effects);

		nowCoroutineAnim = StartCoroutine(ExecuteAnim1(particlePath,rare));
	}

	private IEnumerator ExecuteAnim1(string particlePath,int rare)
	{
		// Once this flag is set, a tap makes Action jump to ExecuteAnim2.
		isAnim1Play = true;
		yield return null;
		GameCore.instance.ActiveClick(true);
		GameCore.instance.PlaySE(65);
		Magic.GetComponent<TweenScale>().PlayForward();
		// Play, rewind, play restarts the scale tween from its start even if it already ran for
		// the previous result.
		Magic.GetComponent<TweenScale>().ResetToBeginning();
		Magic.GetComponent<TweenScale>().PlayForward();
		yield return null;
		yield return Magic.GetComponent<TweenScale>().duration;
		
		//check_wait : 　２秒
		yield return (new WaitForSeconds(2f));		
		GameCore.instance.PlaySE(68);
		Magic.GetComponent<TweenRotation>().PlayForward();
		Magic.GetComponent<TweenRotation>().duration = 3f;
		
		//check_wait : 　１秒
		yield return (new WaitForSeconds(1f));		
		// The unit stays a black silhouette until ExecuteAnim2 turns it white.
		Unit.GetComponent<UISprite>().color = Color.black;
		// Rotation duration falls linearly over 101 frames from 3 s to 0.2 s per turn, so the
		// circle speeds up: at i = 50 it is 3 - 1.4 = 1.6 s.
		for(int i=0;i<=100;i++)
		{	
			float rate = (float)i / 100.0f;
			
			Magic.GetComponent<TweenRotation>().duration = 3f - 2.8f * rate;
			yield return null;
		}

		//check_wait : ０・５秒
		yield return (new WaitForSeconds(0.5f));

		// キャラ登場時のキラキラ
		effectKira1 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira01",Effects,FrontQ);
		effectKira2 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira02",Effects,FrontQ);
		SetPositionY(effectKira1,-90.0f);
		SetPositionY(effectKira2,-90.0f);
		// For sprites wider than 80, the first sparkle moves right by 75 and a third one is
		// created under it at -150, so it follows the first one's vertical moves in the loop
		// below.
		if(Unit.GetComponent<UISprite>().width > 80){
			SetPositionX(effectKira1,75.0f);
			GameObject EffectKira3 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira01",effectKira1,FrontQ);
			SetPositionX(EffectKira3,-150.0f);
		}
		Unit.GetComponent<UISprite>().alpha = 1;
		
		// Reveals the unit from empty to full over 201 frames while the sparkles ride the fill
		// edge: with height 200 and unitScale 3, at rate 0.5 they sit at 200 * 3 * 0.5 - 100 =
		// 200.
		for(int i=0;i<=200;i++)
		{
			float rate = (float)i / 200.0f;
			Unit.GetComponent<UISprite>().fillAmount = rate;
			SetPositionY(effectKira1,Unit.GetComponent<UISprite>().height * unitScale * rate - 100.0f);
			SetPositionY(effectKira2,Unit.GetComponent<UISprite>().height * unitScale  * rate - 100.0f);
			yield return null;
		}
		// If a tap cuts this loop short, these objects are not destroyed here;
		// AllClearChild(Effects) in Action removes them instead.
		Destroy(effectKira1);
		Destroy(effectKira2);
		effectKira1 = null;
		effectKira2 = null;

		GameCore.instance.PlaySE(72);

		// Starting the next stage from here keeps nowCoroutineAnim pointing at the running stage,
		// so Action can stop it.
		nowCoroutineAnim = StartCoroutine(ExecuteAnim2(particlePath,rare));
	}

	/// <summary>
	/// Action enters here when ExecuteAnim1 is cut short. The stopped coroutine's arguments are
	/// lost, so rarity and path are rebuilt from playIndex. It also hides the white filter that
	/// ExecuteStart turned on.
	/// </summary>
	private void StartExecuteAnim2()
	{
		MasterUnitModel masterUnit = GetExecuteUnit();
		MasterItemModel masterItem = GetExecuteItem();
		int rare = 0;
		
		if(masterUnit != null)
		{
			rare = masterUnit.rare;
		}
		else if(masterItem != null)
		{
			rare = masterItem.rare;
		}
		string particlePath = rare <= 5 ? "rare" + rare : "rare5";

		nowCoroutineAnim = StartCoroutine(ExecuteAnim2(particlePath,rare));

		// スキップした時のための白フィルターを消す処理
		GameObject white = WhiteObj;
		if(white != null)
		{
			white.SetActive(false);
		}
	}
	
	private IEnumerator ExecuteAnim2(string particlePath,int rare)
	{
		// Clicks stay off until the white fade ends; with isAnim2Play set, a later tap advances to
		// the next result.
		GameCore.instance.ActiveClick(false);
		isAnim2Play = true;
		// The fade to white is drawn above all effects and takes 1 s normally, or 0.2 s after a
		// skip.
		yield return StartCoroutine(GameCore.instance.FadeQueueStartForWhite(FrontQ + 10,!isSkip ? 1.0f : 0.2f));

		// 画面が白くなったらパーティクルを消す処理
		if(effectRight != null)
		{
			effectRight.gameObject.SetActive(false);
		}
		if(effectLeft != null)
		{
			effectLeft.gameObject.SetActive(false);
		}
 
		// The final rarity's sprite is set on the circle while the screen is white.
		SetMagicSprite(particlePath);

		//check : wait : 　１秒
		yield return (new WaitForSeconds(!isSkip ? 1.0f : 0.1f));
		
		// Full fill and white color turn the silhouette into the finished unit.
		Unit.GetComponent<UISprite>().fillAmount = 1;
		Unit.GetComponent<UISprite>().color = Color.white;
		Magic.GetComponent<TweenRotation>().duration = 5.0f;
		
		Text.SetActive(true);
		Text.GetComponent<UIPlayTween>().Play(true);
		Circle.SetActive(true);
		
		// One frame passes after the text is activated and its tween started, before
		// MakePixelPerfect runs.
		yield return null;
		Text.GetComponent<UISprite>().MakePixelPerfect();
		
		// 後光
		GameObject EffectKira5 = GameView.CreateParticle("Gacha/"+particlePath+"/03_light01",Effects,BackQ);
		GameObject EffectKira6 = GameView.CreateParticle("Gacha/"+particlePath+"/03_light02",Effects,BackQ);
		
		// 粉雪パーティクル
		GameObject EffectKira4 = GameView.CreateParticle("Gacha/"+particlePath+"/03_snow",Effects,FrontQ);
		SetPositionY(EffectKira5,90.0f);
		SetPositionY(EffectKira6,90.0f);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
		// Rarities 5 and up and rarity 4 share sound 77, rarity 3 plays 76 and the rest play 75.
		if(rare >= 5){
			GameCore.instance.PlaySE(77);
		}else if(rare >= 4){
			GameCore.instance.PlaySE(77);
		}else if(rare >= 3){
			GameCore.instance.PlaySE(76);
		}else{
			GameCore.instance.PlaySE(75);
		}

		//check : wait : 　３秒
		yield return new WaitForSeconds(3f);
		
		Magic.GetComponent<TweenScale>().PlayReverse();
		
		yield return null;
		
		// Fades the unit out over 51 frames while the circle shrinks; then playIndex advances and
		// Play shows the next result or ends the sequence.
		for(int i=0;i<=50;i++)
		{
			float rate = (float)i / 50.0f;
			Unit.GetComponent<UISprite>().alpha = 1-rate;
			yield return null;
		}
		
		yield return Magic.GetComponent<TweenScale>().duration;
		playIndex++;
		
		Play();
	}
		
	
	private IEnumerator Execute()
	{	
		GameCore.instance.ActiveClick(false);
		if(playIndex < 1)
		{
			yield return null;
		}
		else
		{
			yield return (new WaitForSeconds(1f));
		}
		
		Magic.GetComponent<TweenRotation>().enabled = false;
		
		SetScale(Magic,0);
		
		MasterUnitModel masterUnit = GetExecuteUnit();
		MasterItemModel masterItem = GetExecuteItem();
		int rare = 0;
		
		if(masterUnit != null)
		{
			rare = masterUnit.rare;
			SetExecuteSprite(Unit.GetComponent<UISprite>(),masterUnit.masterJob.GetAtlasForFull().GetComponent<UIAtlas>(),"full_" + masterUnit.masterJob.GetImageJob(),3f);
		}else if(masterItem != null){
			rare = masterItem.rare;
			SetExecuteSprite(Unit.GetComponent<UISprite>(),masterItem.CreateAtlas(),masterItem.ItemIconSpriteName2(),2.5f);
		}

		string particlePath = rare <= 5 ? "rare" + rare : "rare5";
		
		Magic.GetComponent<UISprite>().spriteName = particlePath;
		FindChild(Magic,"Sprite").GetComponent<UISprite>().spriteName = particlePath + "_light";

		isSkip = false;
		
		Text.SetActive(false);
		if(rare >= 5){
			Text.GetComponent<UISprite>().spriteName = "rare5_text";
		}else if(rare >= 4){
			Text.GetComponent<UISprite>().spriteName = "rare4_text";
		}else if(rare >= 3){
			Text.GetComponent<UISprite>().spriteName = "rare3_text";
		}else{
			Text.GetComponent<UISprite>().spriteName = "rare12_text";
		}
		
		AllClearChild(Effects);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
		GameCore.instance.PlaySE(65);
		Magic.GetComponent<TweenScale>().PlayForward();
		yield return null;
		yield return Magic.GetComponent<TweenScale>().duration;
		
		//check_wait : ２秒
		yield return (new WaitForSeconds(2f));		
		GameCore.instance.PlaySE(68);
		Magic.GetComponent<TweenRotation>().PlayForward();
		Magic.GetComponent<TweenRotation>().duration = 3f;
		
		//check_wait : １秒
		yield return (new WaitForSeconds(1.0f));		
		
		Unit.GetComponent<UISprite>().color = Color.black;
		for(int i=0;i<=100;i++)
		{	
			float rate = (float)i / 100.0f;
			
			Magic.GetComponent<TweenRotation>().duration = 3f - 2.8f * rate;
			yield return null;
		}
		
		//check_wait : ０・５秒
		yield return (new WaitForSeconds(0.5f));
		
		effectKira1 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira01",Effects,FrontQ);
		effectKira2 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira02",Effects,FrontQ);
		SetPositionY(effectKira1,-90.0f);
		SetPositionY(effectKira2,-90.0f);
		if(Unit.GetComponent<UISprite>().width > 80)
		{
			SetPositionX(effectKira1,75.0f);
			effectKira3 = GameView.CreateParticle("Gacha/"+particlePath+"/02_kira01",effectKira1,FrontQ);
			SetPositionX(effectKira3,-150.0f);
		}
		
		for(int i=0;i<=200;i++)
		{
			float rate = (float)i / 200.0f;
			Unit.GetComponent<UISprite>().fillAmount = rate;
			SetPositionY(effectKira1,Unit.GetComponent<UISprite>().height * 3f * rate - 100.0f);
			SetPositionY(effectKira2,Unit.GetComponent<UISprite>().height * 3f * rate - 100.0f);
			yield return null;
		}
		Destroy(effectKira1);
		Destroy(effectKira2);

		GameCore.instance.PlaySE(72);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeQueueStartForWhite(FrontQ + 10,!isSkip ? 1.0f : 0.2f));
		yield return new WaitForSeconds(1f);

		Unit.GetComponent<UISprite>().color = Color.white;
		Magic.GetComponent<TweenRotation>().duration = 5.0f;
		
		Text.SetActive(true);
		Text.GetComponent<UIPlayTween>().Play(true);
		Circle.SetActive(true);
		
		yield return null;
		Text.GetComponent<UISprite>().MakePixelPerfect();
		
		GameObject EffectKira5 = GameView.CreateParticle("Gacha/"+particlePath+"/03_light01",Effects,BackQ);
		GameObject EffectKira6 = GameView.CreateParticle("Gacha/"+particlePath+"/03_light02",Effects,BackQ);

		// 粒子パーティクル
		GameView.CreateParticle("Gacha/"+particlePath+"/03_snow",Effects,FrontQ);

		SetPositionY(EffectKira5,90.0f);
		SetPositionY(EffectKira6,90.0f);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		if(rare >= 5){
			GameCore.instance.PlaySE(77);
		}else if(rare >= 4){
			GameCore.instance.PlaySE(77);
		}else if(rare >= 3){
			GameCore.instance.PlaySE(76);
		}else{
			GameCore.instance.PlaySE(75);
		}
		
		//check_wait : 　３秒
		yield return new WaitForSeconds(3.0f);
		
		// 魔法陣を縮小
		Magic.GetComponent<TweenScale>().PlayReverse();
		
		yield return null;

		// キャラをフェードアウト
		for(int i=0;i<=50;i++)
		{
			float rate = (float)i / 50.0f;
			Unit.GetComponent<UISprite>().alpha = 1-rate;
			yield return null;
		}
		
		// 魔法陣が消えるのを待つ
		yield return Magic.GetComponent<TweenScale>().duration;
		playIndex++;

		Play();
	}
	
	/// <summary>
	/// Stage flags read by Action: isAnim1Play is set when ExecuteAnim1 begins and isAnim2Play when
	/// ExecuteAnim2 begins or Action jumps to it; ExecuteStart clears both.
	/// </summary>
	private bool isAnim1Play = false;
	private bool isAnim2Play = false;
	
	/// <summary>
	/// Background tap handler. During ExecuteAnim2 it stops the stage and the teaser and moves to
	/// the next result. During ExecuteAnim1 it jumps to ExecuteAnim2 with isSkip set, which
	/// shortens the fade and the wait. Otherwise it calls CallBackGacha.
	/// </summary>
	public void Action()
	{
		if(isAnim1Play && isAnim2Play)
		{
			StopCoroutine(nowCoroutineAnim);
			StopCoroutine(corRareSprite);

			// Stopping the coroutines leaves their particles behind, so they are cleared here.
			AllClearChild(Effects);
			playIndex++;
			Play();
		}
		else if(isAnim1Play && !isAnim2Play)
		{
			StopCoroutine(nowCoroutineAnim);
			StopCoroutine(corRareSprite);

			AllClearChild(Effects);
			isAnim2Play = true;
			isSkip = true;
			StartExecuteAnim2();
		}
		else
		{
			CallBackGacha();
		}
	}
	
	/// <summary>
	/// Skip button handler; it goes to the result screen at once through the isSkip branch of
	/// CallBackGacha.
	/// </summary>
	public void ActionSkip()
	{
		CallBackGacha(true);
	}
	
	//*********************
	//** データ             **
	//*********************
	
	//ユニット抽選用
	private List<int> userUnitIds;
	private List<string> unitDataList;
	//アイテム抽選用
	private List<GameRewardModel> rewardList;
	
	//----------------------
	//2.再生のインデックス
	private int playIndex = 0;
	//3.飛べるかどうかのチェック
	private bool isSkip = false;
	/// <summary>
	/// Holds the running stage coroutine; it is replaced as each stage starts the next one, so
	/// Action always stops the current one.
	/// </summary>
	private Coroutine nowCoroutineAnim;

	/// <summary>
	/// Steps the circle sprite through random rarities between the shown one and the real one, one
	/// step per colorChangeTiming entry. Delays count from the start: with delays 0.5, 1.2 and 2.0
	/// and a first time of 0.1, the waits are 0.4, 0.7 and 0.8 s. It stops when the shown rarity
	/// reaches the real one, or shows the real rarity once the entries run out.
	/// </summary>
	private IEnumerator NextRareSprite(float time)
	{
		TweenAlpha alpha = colorChangeTiming[colorChangeTimingIndex];
		float startDelay = alpha.delay;
		startDelay = startDelay - time;
		
		// Waits in unscaled time, so the teaser timing ignores Time.timeScale.
		yield return new WaitForSecondsRealtime(startDelay);
		// Integer Random.Range excludes its upper bound, so with masterRare 5 and showRare 0 the
		// pick lies between 1 and 4.
		int randRare = Random.Range(showRare + 1, masterRare);
		SetMagicSprite(randRare);
		showRare = randRare;
		colorChangeTimingIndex++;
		
		if(showRare == masterRare)
		{
			yield break;
		}
		
		if(colorChangeTiming.Length <= colorChangeTimingIndex)
		{
			SetMagicSprite(masterRare);
			yield break;
		}


		corRareSprite = StartCoroutine(NextRareSprite(alpha.delay));
	}

	// 魔法陣の色を段階的に変えるために使う処理
	Coroutine corRareSprite;

	private GameObject effectKira1;
	private GameObject effectKira2;
	private GameObject effectKira3;

	/// <summary>
	/// Sprite scale of the current result, set by SetExecuteSprite; ExecuteAnim1 multiplies the
	/// sprite height by it.
	/// </summary>
	private float unitScale = 2.5f;
	
	//背景の設定
	private void UpdateBg()
	{
		// If the atlas can't be created, the prefab's background is left as it is.
		UIAtlas atlas = GameCore.instance.CreateUIAtlas("bg_61");
		
		if(atlas != null)
		{
			FindChild(gameObject,"BackPanel/Bg").GetComponent<UISprite>().atlas = atlas;
			FindChild(gameObject,"BackPanel/Bg").GetComponent<UISprite>().spriteName = "main";
		}
	}
}
