/*
 * Drives a footer bar whose GameObject is this component's own object. Start runs UpdateFooter,
 * which first sets each of six blocks to Free and applies icons from the open InfoFooterMenuModel
 * entries. It then wires each block to a controller method or to ActionGacha, sets the badges and,
 * when UiAction is set, highlights the block for its footer type. Blocks come from serialized
 * fields or, if those are left empty, are found by name under the footer and cached. Footer types
 * 0 to 5 map to Block1 to Block6.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// 全部のアクションに適用されるフッター関連のクラス
/// </summary>
public class CommonFooterAction : CommonAction {
    /// <summary>
    /// These may be assigned in the inspector or left empty, in which case the Block properties
    /// find them by name.
    /// </summary>
    [SerializeField]
    [Header("CommonFooterAction")]
    // ホーム
    private GameObject block1;
    // アイテム
    [SerializeField]
    private GameObject block2;
    // 町
    [SerializeField]
    private GameObject block3;
    // おしらせ
    [SerializeField]
    private GameObject block4;
    // ガチャ
    [SerializeField]
    private GameObject block5;
    // その他
    [SerializeField]
    private GameObject block6;

	private CommonUIAction uiAction;
    #region property

    /// <summary>
    /// The footer is this object itself, so block lookups start here rather than at BottomAnchor.
    /// </summary>
    protected override GameObject Footer {
        get {
            return this.gameObject;
        }
    }

    // ホーム
    private GameObject Block1 {
        get {
            // A block not set in the inspector is found once by name and then kept. The other five
            // blocks work the same way.
            if (block1 == null) { 
                block1 = CustomGameObject.FindChild (this.Footer, "Block1");
            }
            return block1;
        }
    }

    // アイテム
    private GameObject Block2 {
        get {
            if (block2 == null) {
                block2 = CustomGameObject.FindChild (this.Footer, "Block2");
            }
            return block2;
        }
    }

    // 町
    private GameObject Block3 {
        get {
            if (block3 == null) {
                block3 = CustomGameObject.FindChild (this.Footer, "Block3");
            }
            return block3;
        }
    }

    // おしらせ
    private GameObject Block4 {
        get {
            if (block4 == null) {
                block4 = CustomGameObject.FindChild (this.Footer, "Block4");
            }
            return block4;
        }
    }

    // ガチャ
    private GameObject Block5 {
        get {
            if (block5 == null) {
                block5 = CustomGameObject.FindChild (this.Footer, "Block5");
            }
            return block5;
        }
    }

    // その他
    private GameObject Block6 {
        get {
            if (block6 == null) {
                block6 = CustomGameObject.FindChild (this.Footer, "Block6");
            }
            return block6;
        }
    }

    // ガチャのNEWマーク
    private GameObject GachaNewObj {
        get {
            // The badge objects are looked up on every access, not cached.
            return CustomGameObject.FindChild (this.Footer, "Block5/Badge");
        }
    }

    // ショップのNEWマーク
    private GameObject ShopNewObj {
        get {
            return CustomGameObject.FindChild (this.Footer, "Block4/Count");
        }
    }

	public CommonUIAction UiAction {
		get {
			return uiAction;
		}
		set {
			uiAction = value;
		}
	}
    #endregion

    void Start() {
        UpdateFooter();
    }

    /// <summary>
    /// フッターの更新
    /// </summary>
    public override void UpdateFooter(){
        Block1.GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        Block2.GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        Block3.GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        Block4.GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        Block5.GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;
        Block6.GetComponent<ButtonAction> ().Setting = ButtonAction.ButtonSetting.Free;

		SetIcon ();

        GameView.UpdateButtonAction (Block1, "Home", "MainFromNonTitle", 1);
        GameView.UpdateButtonAction (Block3, "Town", "Top", 1);
        GameView.UpdateButtonAction (Block2, "Unit", "Top", 1);
        GameView.UpdateButtonAction (Block4, "Point", "List", 1);
        GameView.UpdateButtonAction (Block5, new GameCore.Callback (ActionGacha), 1);
        GameView.UpdateButtonAction (Block6, "Menu", "List", 1);

        // Both flags return false, so both badges end up hidden.
        this.GachaNewObj.SetActive(this.isGachaNew);
        this.ShopNewObj.SetActive(this.isShopNew);
		// Highlighting only happens when a CommonUIAction has been assigned. A returned type of -1
		// leaves every block unchanged.
		if( UiAction != null ) SetNowFooterType(UiAction.GetFooterType());

        SetColliderSize();
    }

	/// <summary>
	/// Hides the CommonAction version and has no tutorial branch: unless the unit warning applies,
	/// it always passes 2. The Block5 wiring in UpdateFooter binds to this version.
	/// </summary>
	public void ActionGacha() {
		if (UserModel.myUser.isOverUnit) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().WarningCount ());
		} else {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<GachaController> ().DataLoad (2, false));
		}
	}

    private void SetColliderSize() {
    }

    #region Footer Section

    private void SetNowFooterType(int type) {
        if (type == -1) {
            return;
        }

        GameObject nowSelectedTypeFooter = GetNowFooterTypeObj (type);

        // Every block except the selected one is unhighlighted first, then the selected one is
        // highlighted. Exactly one block ends up showing its Select child.
        if (nowSelectedTypeFooter != this.Block1) {
            SetNowFooterTypeIcon(this.Block1, false);
        }

        if (nowSelectedTypeFooter != this.Block2) {
            SetNowFooterTypeIcon(this.Block2, false);
        }

        if (nowSelectedTypeFooter != this.Block3) {
            SetNowFooterTypeIcon(this.Block3, false);
        }

        if (nowSelectedTypeFooter != this.Block4) {
            SetNowFooterTypeIcon(this.Block4, false);
        }

        if (nowSelectedTypeFooter != this.Block5) {
            SetNowFooterTypeIcon(this.Block5, false);
        }

        if (nowSelectedTypeFooter != this.Block6) {
            SetNowFooterTypeIcon(this.Block6, false);
        }

        SetNowFooterTypeIcon(nowSelectedTypeFooter, true);
    }

    /// <summary>
    /// A selected block shows its Select child, gets white text with a black effect colour and is
    /// raised to y 10. An unselected block gets black text with the #CDC1AF effect colour and sits
    /// at y 0. The block must have Select and Label children.
    /// </summary>
    private void SetNowFooterTypeIcon(GameObject obj, bool sel) {
        CustomGameObject.FindChild (obj, "Select").SetActive (sel);
        UILabel label = CustomGameObject.FindComponent<UILabel>(obj, "Label");

        if (sel) {
            label.effectColor = Color.black;
            label.color = Color.white;
            CustomGameObject.SetPositionY(obj, 10); 
        } else {
            Color baseColor = Color.white;
            ColorUtility.TryParseHtmlString ("#CDC1AF", out baseColor);
            label.effectColor = baseColor;
            label.color = Color.black;
            CustomGameObject.SetPositionY(obj, 0); 
        }
    }

    /// <summary>
    /// Out-of-range types fall back to Block1. For example, type 7 maps to Block1.
    /// </summary>
    private GameObject GetNowFooterTypeObj(int type) {
        switch(type) {
        case 0:
            return this.Block1;
        case 1:
            return this.Block2;
        case 2:
            return this.Block3;
        case 3:
            return this.Block4;
        case 4:
            return this.Block5;
        case 5:
            return this.Block6; 
        default:
            return this.Block1;
        }

    }

    private void SetIcon() {
        List<InfoFooterMenuModel> list = InfoFooterMenuModel.FindAll (x => x.isOpen == true);
        // Returns early when no footer menu entry is open.
        if (CustomList.IsEmpty (list)) {
            return;
        }
        foreach (var e in list) {
            UIAtlas atlas = e.atlas;
            if (atlas == null) {
                continue;
            }
            string spr = e.spriteName;
            if (CustomString.IsNullOrEmpty (spr)) {
                continue;
            }
            // Model types count from 1 while footer types count from 0. For example, type 3
            // becomes footer type 2, which is Block3. Entries without an atlas or a sprite name
            // are skipped above.
            var obj = GetNowFooterTypeObj (e.type - 1);
            UISprite sprite = CustomGameObject.FindComponent<UISprite> (obj, "Icon");
            sprite.atlas = atlas;
            sprite.spriteName = spr;
        }
    }

    #endregion

    private bool isGachaNew {
        get {
            return false;
        }
    }

    private bool isShopNew {
        get {
            return false;
        }
    }
}
