/*
 * Shows one party unit on the home screen. SettingHomeForUserUnit hides the object for a null
 * unit. Otherwise it loads the unit's full-size image into the Panel/Unit sprite and its button,
 * tints the Panel/BgAttribute background with the unit's attribute colour, and leaves the
 * TweenPosition on the unit image disabled. PlayAnimation and StopAnimation start and halt that
 * tween by toggling it, so the image moves only after PlayAnimation is called. Each child property
 * looks its object up again on every access rather than caching it.
 */
using UnityEngine;

/// <summary>
/// ホーム ユニット
/// </summary>
public class HomeUnitAction : BattleUnitAction {

	/// <summary>
	/// ボタンオブジェクト
	/// </summary>
	public GameObject ButtonObj {
		get {
			return CustomGameObject.FindChild(this.gameObject,"Panel/UnitCollider");
		}
	}

	/// <summary>
	/// ユニット画像object
	/// </summary>
	public override GameObject Unit {
		get {
			return CustomGameObject.FindChild(this.gameObject,"Panel/Unit");
		}

	}

	/// <summary>
	/// 属性色背景
	/// </summary>
	private UISprite BgAttributeSprite {
		get {
			return CustomGameObject.FindComponent<UISprite>(this.gameObject,"Panel/BgAttribute");
		}	
	}


	/// <summary>
	/// ユーザーデータから設定
	/// </summary>
	/// <param name="userUnit">User unit.</param>
	public override void SettingHomeForUserUnit(UserUnitModel userUnit) {
		
		// A null unit is treated as an empty slot: the whole object is hidden and nothing else is
		// touched.
		if( userUnit == null ) {
			this.gameObject.SetActive(false);
			return;
		}
		
		this.gameObject.SetActive(true);
		
		UserUnitModel unit = userUnit;
		
		UnitName = "Unit";
		
		// 画像
		this.Unit.GetComponent<UISprite>().atlas = unit.uiAtlasFull;
		// The sprite and the button's normal sprite get the same name, e.g. imageId 12 gives
		// "full_12", so the button shows this unit's image when it returns to its normal state.
		this.Unit.GetComponent<UISprite>().spriteName = "full_" + unit.imageId;
		this.Unit.GetComponent<UIButton>().normalSprite = "full_" + unit.imageId;
		// Runs after the atlas and name are set, so the sprite is resized to the new image's
		// native size.
		this.Unit.GetComponent<UISprite>().MakePixelPerfect();
		
		UISprite bgAttrSprite = this.BgAttributeSprite;
		// The background sprite is optional; without it only the colour step is skipped.
		if( bgAttrSprite != null ) {
			bgAttrSprite.color = unit.bgAttributeColor();
		}
		
		// A freshly set unit ends with its tween off and stays still until PlayAnimation.
		StopAnimation();
	}


	//-- public method --//
	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void PlayAnimation() {
		// Only the enabled flag is touched; the tween's own settings decide how the image moves.
		TweenPosition tp = this.Unit.GetComponent<TweenPosition>();
		tp.enabled = true;
	}

	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void StopAnimation() {
		TweenPosition tp = this.Unit.GetComponent<TweenPosition>();
		tp.enabled = false;
	}
}
