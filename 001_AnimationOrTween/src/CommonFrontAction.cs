/*
 * Keeps the header's name, stone and gold labels in step with UserModel.myUser every frame. It
 * also computes header and footer edge positions from the sprite heights and GameValue sizes.
 * Header and Footer are children of this object and are found again on every access.
 */
using UnityEngine;
using System.Xml.Serialization;
using Facebook.Unity;

/// <summary>
/// 全部のアクションに適用されるフッター関連のクラス
/// </summary>
public class CommonFrontAction : CommonAction {
    /// <summary>
    /// 選択しているフッターのオブジェクトのポインタ
    /// </summary>
    public static int selectFooter = -1;

    #region property
    public int select {
        get {
            return selectFooter;
        }
    }

    protected override GameObject Header {
        get {
            return CustomGameObject.FindChild (this.gameObject, "Header");
        }
    }

    protected override GameObject Footer {
        get {
            return CustomGameObject.FindChild (this.gameObject, "Footer");
        }
    }

    private int iosFilterHeight { get {return GameValue.iosFilter - 2;} }
    private int iosResizeFilterHeight {get {return this.iosFilterHeight - GameValue.iosFilter;}}

    public int topY {
        get {
            // The positions use integer division. Example: with a game height of 1136, a header
            // height of 100 and an iosFilter of 20, iosFilterHeight is 18. headerY is then -50 +
            // 568 + 18 = 536, and topY is 536 - 82 / 2 = 495.
            return this.headerY - (this.Header.GetComponent<UISprite> ().height - this.iosFilterHeight) / 2;
        }
    }

    public int bottomY {
        get {
            return this.footerY + this.Footer.GetComponent<UISprite> ().height / 2;
        }
    }

    public int headerY {
        get {
            return 0 - this.Header.GetComponent<UISprite> ().height / 2 + GameValue.gameHeight / 2 + this.iosFilterHeight;
        }
    }

    public int footerY {
        get {
            // Example: with a game height of 1136 and a footer height of 120, footerY is 60 - 568
            // = -508, and bottomY is -508 + 60 = -448.
            return this.Footer.GetComponent<UISprite>().height / 2 + 0 - GameValue.gameHeight / 2;
        }
    }

    #endregion

    public void Active(bool activeHeader, bool activeFooter) {
        Header.SetActive(activeHeader);
        Footer.SetActive(activeFooter);
    }

    public void UpdateUI() {
        // Runs the inherited footer setup, which looks up blocks under this object's Footer child.
        // It then runs this class's UpdateHeader, which only wires the name button because the
        // labels are refreshed every frame.
        UpdateFooter ();
        UpdateHeader ();
    }

    /// <summary>
    /// Update.
    /// </summary>
    public override void Update() {
        // Replaces CommonAction.Update without calling it, so SetInterval callbacks don't run on
        // this class.
        UpdateUnitStatusUI ();
    }

	public void UpdateUnitStatusUI() {
		// プレイヤー名
		CustomGameObject.FindChild (this.Header, "PlayerName").GetComponent<UILabel> ().text = UserModel.myUser.displayName;

		// ストーン
		CustomGameObject.FindChild (this.Header, "Stone/Num").GetComponent<UILabel> ().text = UserModel.myUser.gameCoin + "";

		// ゴールド
		CustomGameObject.FindChild (this.Header, "Gold/Num").GetComponent<UILabel> ().text = UserModel.myUser.gameMoney + "";
	}

    /// <summary>
    /// ヘッダーを更新する
    /// </summary>
    public void UpdateHeader() {
        // プレイヤー名
        GameView.UpdateButtonAction (CustomGameObject.FindChild (this.Header, "PlayerName"), new GameCore.Callback(ActionUserInfo), 1);
    }

    /// <summary>
    /// ユーザー情報詳細
    /// </summary>
    public void ActionUserInfo() {
        GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().Info ());
    }
}
