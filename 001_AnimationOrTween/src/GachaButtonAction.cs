/*
 * Builds one gacha row from a prefab with single-pull, ten-pull, optional child-gacha and lineup
 * buttons, and keeps its banner area cycling through the configured images. Generate picks the
 * prefab, then calls Setting, which stores the model, row, child gacha and position. Only after
 * that does it call UpdateUI, which reads all of them. Banner cycling uses two stacked sprites
 * whose TweenAlpha finish callbacks, EndBanner1 and EndBanner2, hand off to each other through
 * Play1 and Play2. Both share startIndex as the position in the banner list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaButtonAction : BaseGachaAction {
	private int posY = -1;
	/// <summary>
	/// Holds the gacha whose parentId equals this gacha's id, or null. When it is present, the row
	/// fills and shows a fourth button for it.
	/// </summary>
	private InfoGachaModel childInfoGacha;
	/// <summary>
	/// Index into infoGachaUi.banners of the sprite most recently loaded. EndBanner1 and EndBanner2
	/// both advance it and wrap it back to 0.
	/// </summary>
	private int startIndex;

	public static GameObject Generate(GameObject parent, InfoGachaModel infoGacha, int line, int posY) {
		// A child gacha switches the prefab to ButtonGacha4, whose Button4 and Detail2 children
		// UpdateUI fills from the child.
		InfoGachaModel childInfoGacha = InfoGachaModel.Find(x => x.parentId == infoGacha.id);
		GameObject go = null;
		if (childInfoGacha == null) {
			go = GameView.CreateParts("Gacha/ButtonGacha1", parent);
		} else {
			go = GameView.CreateParts("Gacha/ButtonGacha4", parent);
		}
		go.AddComponent<GachaButtonAction>();
		go.GetComponent<GachaButtonAction>().Setting(infoGacha, line, posY);
		go.GetComponent<GachaButtonAction>().UpdateUI();
		return go;
	}

	public void Setting(InfoGachaModel infoGacha, int line, int posY) {
		this.infoGacha = infoGacha;
		this.line = line;
		this.childInfoGacha = InfoGachaModel.Find(x => x.parentId == this.infoGacha.id);
		this.posY = posY;
	}

	public override int startPos {
		get {
			return 110;
		}
	}

	public void UpdateUI() {
		CustomGameObject.SetPositionY(gameObject, posY);
		//説明文
		CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = infoGachaUi.detail;
		//シングルボタン表示フラグ
		CustomGameObject.FindChild(gameObject, "Button1").SetActive(infoGachaUi.showSingleBtn);
		CustomGameObject.FindChild(gameObject, "Button1/Label").GetComponent<UILabel>().text = "1回ガチャ";
		// For a limited gacha, the label becomes the period name, the count and a limited suffix.
		// For example, count 3 gives PeriodTypeName followed by 3回限定.
		if (!infoGacha.isInfiniteGacha){
			CustomGameObject.FindChild(gameObject, "Button1/Label").GetComponent<UILabel>().text = infoGacha.PeriodTypeName + infoGacha.count + "回限定";
		}
		//消費アイテム数量
		CustomGameObject.FindChild(gameObject, "Button1/Consume/Num").GetComponent<UILabel>().text = infoGacha.consume.ToString() + infoGacha.GetIconCountName();
		//消費アイテム画像
		infoGacha.ChangeIconSprite(CustomGameObject.FindChild(gameObject, "Button1/Consume/Icon").GetComponent<UISprite>());

		// The handler is wired even when the checks below fail. A failed consume or count check
		// only tints the button gray.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button1"), new GameCore.CallbackAndParam(ActionSingle), infoGacha,	1);
		if (!infoGacha.checkConsume || !infoGacha.checkCount) {
			GameView.UpdateAllColor (CustomGameObject.FindChild (gameObject, "Button1"), Color.gray, false);
		}

		//マルチボタン表示フラグ
		CustomGameObject.FindChild(gameObject, "Button2").SetActive(infoGachaUi.showMultiBtn);
		// The ten-pull cost shown is ten times the single cost, so consume 300 shows 3000.
		// ActionMulti's capacity check uses multiAddCount + 10 instead.
		CustomGameObject.FindChild(gameObject, "Button2/Label").GetComponent<UILabel>().text = "10連ガチャ";
		//消費アイテム数量
		CustomGameObject.FindChild(gameObject, "Button2/Consume/Num").GetComponent<UILabel>().text = (infoGacha.consume * 10).ToString() + infoGacha.GetIconCountName();
		//消費アイテム画像
		infoGacha.ChangeIconSprite(CustomGameObject.FindChild(gameObject, "Button2/Consume/Icon").GetComponent<UISprite>());

		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button2"), new GameCore.CallbackAndParam(ActionMulti), infoGacha, 1);
		if (!infoGacha.checkMultiConsume || !infoGacha.checkMultiCount) {
			GameView.UpdateAllColor (CustomGameObject.FindChild (gameObject, "Button2"), Color.gray, false);
		}

		// Button4 and Detail2 are filled from the child gacha. The count suffix beside the child's
		// cost, however, comes from the parent's GetIconCountName.
		if (childInfoGacha != null) {
			CustomGameObject.FindChild(gameObject, "Button4/Label").GetComponent<UILabel>().text = "1回ガチャ";
			if (!childInfoGacha.isInfiniteGacha){
				CustomGameObject.FindChild(gameObject, "Button4/Label").GetComponent<UILabel>().text = childInfoGacha.PeriodTypeName + childInfoGacha.count + "回限定";
			}
			//消費アイテム数量
			CustomGameObject.FindChild(gameObject, "Button4/Consume/Num").GetComponent<UILabel>().text = childInfoGacha.consume.ToString() + infoGacha.GetIconCountName();
			//消費アイテム画像
			childInfoGacha.ChangeIconSprite(CustomGameObject.FindChild(gameObject, "Button4/Consume/Icon").GetComponent<UISprite>());

			CustomGameObject.FindChild(gameObject, "Button4").SetActive(true);
			// The child model, not this row's, is passed here, so ActionChild stores the child's
			// id and checks capacity by the child's giftType.
			GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button4"), new GameCore.CallbackAndParam(ActionChild), childInfoGacha, 1);
			CustomGameObject.FindChild(gameObject, "Detail2").GetComponent<UILabel>().text = childInfoGacha.name;

			if (!childInfoGacha.checkConsume || !childInfoGacha.checkCount) {
				GameView.UpdateAllColor (CustomGameObject.FindChild (gameObject, "Button4"), Color.gray, false);
			}
		}

		// The lineup lambda reads the infoGacha field at click time and substitutes its id into
		// the GACHA_DETAIL_URL master value.
		CustomGameObject.FindChild(gameObject, "Button3").SetActive(infoGachaUi.showLineup);

        //ガチャ詳細
        GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button3"),
            () => WebViewWindowAction.Create(GameCore.instance.Main, "ガチャ詳細", string.Empty, string.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"), infoGacha.id.ToString()), 30000),
			1
        );

        CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>().text = infoGachaUi.detail;

		// The finish lists are replaced before handlers are added. Otherwise, calling UpdateUI
		// again would stack duplicate EndBanner handlers that advance startIndex twice per tween.
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>();
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>();

		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(EndBanner1));
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().delay = 1.5f;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().duration = 0.5f;
		// Banner1 starts on top at depth 32, over Banner2 at 31. Banners must hold at least one
		// entry, because index 0 is read unconditionally.
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().depth = 32;
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().alpha = 1f;
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().atlas = GameCore.instance.CreateAtlas("gacha_1").GetComponent<UIAtlas>();
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().spriteName = infoGachaUi.banners [0];
		// With two or more banners, Banner2 preloads index 1 under Banner1 and the cycle starts.
		// With exactly one banner, both sprites show index 0 and no tween is started here.
		if (infoGachaUi.banners.Count > 1) {
			startIndex = 1;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(EndBanner2));
			CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().alpha = 1f;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().delay = 1.5f;
			CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().duration = 0.5f;
			CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().depth = 31;
			CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().atlas = GameCore.instance.CreateAtlas("gacha_1").GetComponent<UIAtlas>();
			CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().spriteName = infoGachaUi.banners [1];
			StartCoroutine (Play1 ());
		} else if (infoGachaUi.banners.Count == 1) {
			CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().alpha = 1f;
			CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().atlas = GameCore.instance.CreateAtlas("gacha_1").GetComponent<UIAtlas>();
			CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().spriteName = infoGachaUi.banners [0];
		}
	}

	/// <summary>
	/// Runs when Banner1's tween finishes. It advances startIndex with wrap, resets Banner1 to
	/// alpha 1 with the next banner, drops it under Banner2 and starts Banner2's tween. With three
	/// banners the visible order is 0, 1, 2, 0, 1.
	/// </summary>
	public void EndBanner1() {
		var count = infoGachaUi.banners.Count;
		startIndex++;
		if (startIndex >= count) {
			startIndex = 0;
		}
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().alpha = 1f;
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().depth = 31;
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().spriteName = infoGachaUi.banners [startIndex];
		CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().depth = 32;
		StartCoroutine (Play2 ());
	}

	/// <summary>
	/// Rewinds Banner1's tween, yields one frame, then plays it forward with the 1.5 s delay and
	/// 0.5 s duration set in UpdateUI.
	/// </summary>
	private IEnumerator Play1() {
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().ResetToBeginning();
		yield return null;
		CustomGameObject.FindChild(gameObject, "Banners/Banner1").GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Mirror of EndBanner1 with the two sprites exchanged. It restarts Banner1's tween, which
	/// closes the loop.
	/// </summary>
	public void EndBanner2() {
		var count = infoGachaUi.banners.Count;
		startIndex++;
		if (startIndex >= count) {
			startIndex = 0;
		}
		CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().alpha = 1f;
		CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().depth = 31;
		CustomGameObject.FindChild (gameObject, "Banners/Banner2").GetComponent<UISprite> ().spriteName = infoGachaUi.banners [startIndex];
		CustomGameObject.FindChild (gameObject, "Banners/Banner1").GetComponent<UISprite> ().depth = 32;
		StartCoroutine (Play1 ());
	}

	/// <summary>
	/// Same rewind, one-frame wait and replay as Play1, applied to Banner2.
	/// </summary>
	private IEnumerator Play2() {
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().ResetToBeginning();
		yield return null;
		CustomGameObject.FindChild(gameObject, "Banners/Banner2").GetComponent<TweenAlpha>().PlayForward();
	}

}
