/*
 * Icon for a MasterUnitModel given directly. Load stores it and runs UpdateUI, which clears the
 * labels, hides the rank and badges, draws the sprite without color changes and enables drag
 * scrolling; a null unit leaves the rank sprite and image unchanged. Helper methods toggle the
 * rank, the front object and the active color, and SetBookDetail turns the icon into an unclipped,
 * centered image.
 */
using UnityEngine;

public class MasterUnitDollAction : UnitDollAction
{
	protected MasterUnitModel unit;

	/// <summary>
	/// Returned by activeUnit; it starts true, and only SetNotActiveColor clears it.
	/// </summary>
	private bool activeUnitColor = true;

	public static GameObject Create(GameObject parent, MasterUnitModel unit, int x = 0, int y = 0)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<MasterUnitDollAction>();
		gameObject.GetComponent<MasterUnitDollAction>().Load(unit);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	public static GameObject CreateCoop(GameObject parent, MasterUnitModel unit, int x = 0, int y = 0)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		MasterUnitDollAction masterUnitDollAction = CustomGameObject.AddComponentSafe<MasterUnitDollAction>(gameObject);
		masterUnitDollAction.Load(unit);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		// Images wider than 200 are cut to width 200, and the aspect setting, applied first, makes
		// the height follow; for example, a 300 wide image becomes 200 wide.
		if (masterUnitDollAction.ImageBlank.width > 200)
		{
			masterUnitDollAction.ImageBlank.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			masterUnitDollAction.ImageBlank.width = 200;
		}
		return gameObject;
	}

	public void Load(MasterUnitModel unit)
	{
		this.unit = unit;
		UpdateUI();
	}

	protected void AddUpdateUI()
	{
		UnitText.text = string.Empty;
	}

	protected override void UpdateUI()
	{
		PlusNum.GetComponent<UILabel>().text = string.Empty;
		UnitLevelNum.GetComponent<UILabel>().text = string.Empty;
		UnitText.text = string.Empty;
		if (unit != null)
		{
			UnitRank.spriteName = unit.rankSpriteName();
		}
		Powerup.SetActive(false);
		Favorite.SetActive(false);
		if (unit != null)
		{
			SetSpriteUnitAndFrame(unit, isSetColor: false);
		}
		UnitRank.gameObject.SetActive(false);
		buttonObject.GetComponent<UIDragScrollView>().enabled = true;
	}

	public void HideRank()
	{
		UnitRank.gameObject.SetActive(false);
	}

	public void ShowRank()
	{
		UnitRank.gameObject.SetActive(true);
	}

	public void SetBookDetail()
	{
		// Clipping is turned off only when the mask panel exists, while the Bg child is looked up
		// and hidden without a check.
		UIPanel panel = CustomGameObject.FindComponent<UIPanel>(base.gameObject, "UnitMask");
		if (panel != null)
		{
			panel.clipping = UIDrawCall.Clipping.None;
		}
		CustomGameObject.FindChild(base.gameObject, "UnitMask/Bg").SetActive(false);
		UnitFrame.gameObject.SetActive(false);
		// Moves the image to the icon's origin.
		CustomGameObject.SetPositionX(ImageBlank.gameObject, 0f);
		CustomGameObject.SetPositionY(ImageBlank.gameObject, 0f);
	}

	public override bool activeUnit => activeUnitColor;

	public void SetNotActiveColor()
	{
		// The flag is cleared before ActiveUnit runs, so activeUnit already returns false at that
		// point.
		activeUnitColor = false;
		ActiveUnit();
	}

	public void SetFrontActive(bool active)
	{
		FrontObj.SetActive(active);
	}
}
