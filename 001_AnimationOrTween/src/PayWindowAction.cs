/*
 * Shows the stone shop: one purchase button per entry in MasterStoneModel.shops inside a scroll
 * panel, plus the player's current stone count. Init builds the list, resets the scroll position
 * one frame later and registers ReCreate as the purchase callback, so each purchase rebuilds the
 * window. Update waits 10 frames before filling the detail label, then refreshes it every frame.
 * OK opens the commerce page. NG closes the window and, during a battle, asks again for revive
 * confirmation.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 魔王石購入ウィンドウのアクション
/// </summary>
public class PayWindowAction : CommonWindowAction {
    public static GameObject Create(int depth) {
        
        GameObject obj = GameView.CreatePanel("Window/ShopWindow", GameCore.instance.Main, depth);
        obj.AddComponent<PayWindowAction>();

        PayWindowAction comp = obj.GetComponent<PayWindowAction>();
        comp.Init();

        comp.UpdateUI();
        comp.PlayWindow();
        return obj;
    }

    /// <summary>
    /// タイトル
    /// </summary>
	protected override string title
	{
		get {return "魔王石購入";}
	}
	protected override string detail
	{
		// The count is read again each time this is called, so the label shows the latest stone
		// total.
		get {return "所持数 "+"[FFFF00]"+UserModel.myUser.gameCoin+"[-]"+" 個"+"\n"+"※通信状態の良い所でご利用をお願いします※";}
	}

	/// <summary>
	/// カウント
	/// </summary>
	private int count = 0;

    /// <summary>
    /// OKボタンの表示
    /// </summary>
    protected override string buttonTextOK {
        get { return "特定商取引法"; }
    }
    /// <summary>
    /// NGボタンの表示
    /// </summary>
    protected override string buttonTextNG {
        get { return "閉じる"; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init() {
        CustomGameObject.FindChild(Window, "ScrollPanel/Objects");
        
		// The scroll panel is set two above the window's depth so the list draws over the window
		// background.
		CustomGameObject.FindChild(Window, "ScrollPanel").GetComponent<UIPanel>().depth = depth + 2;
        
        base.Init();

        UpdateListUI();

        StartCoroutine(ResetScroll());

        // After a purchase, ReCreate replaces this window with a new one that shows the updated
        // count.
        MasterStoneModel.callbackStoneBuy = ReCreate;
    }

    IEnumerator ResetScroll() {
        // Waiting one frame lets the generated buttons exist before the scroll view is reset to
        // its start position.
        yield return null;

        CustomGameObject.FindChild(Window, "ScrollPanel").GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 商品リストの生成
    /// </summary>
	protected virtual void UpdateListUI() {

        int i = 0;
        // Buttons are numbered in shop order, and each is named List0, List1 and so on under
        // ScrollPanel/Objects.
        foreach(MasterStoneModel stone in MasterStoneModel.shops) {
			GenerateButton(stone, i );
			i++;
		}
	}

    /// <summary>
    /// ボタンの生成
    /// </summary>
    public virtual void GenerateButton(MasterStoneModel stone, int i)
    {
        GameObject panel = CustomGameObject.FindChild(Window, "ScrollPanel/Objects");
        GameObject obj = CoinButtonAction.Generate(panel, stone, i);
        obj.name = "List" + i;
    }

    /// <summary>
    /// 遅延表示
    /// </summary>
    public override void Update() {
        // count counts frames. The first 10 frames return early, and after that the detail label
        // is rewritten every frame.
        if ( count < 10 ) {
            count++;
            return;
        }
        CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
    }

	/// <summary>
	/// OK ボタンアクション
	/// </summary>
	public override void ActionOK () {
		// The OK button is labelled with the commerce-law notice and opens that page through
		// MenuController.Commerce.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().Commerce());
	}

	/// <summary>
	/// キャンセルボタンアクション
	/// </summary>
	public override void ActionNG () {
	    // 石切れで回復に失敗した場合に バトル中なら再度ボタン表示
	    if (UserModel.myUser.isQuest && BattleAction.Instance != null)
	    {
	        // If the player is in a quest and a battle instance exists, the revive confirmation is
	        // requested again before this window closes.
	        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmRevive());
	    }

	    Destroy(gameObject);
	}

    public void UpdateUI() {

    }

    /// <summary>
    /// 魔王石購入読み込み
    /// </summary>
    public virtual void ReCreate() {
        // The new window is created at a fixed depth of 3450, not at the depth of the window being
        // replaced.
        Destroy(gameObject);
        Create(3450);
    }
}
