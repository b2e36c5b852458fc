/*
 * Icon for a master unit found by id, drawn as a bare image. UpdateUI blanks the frame sprites and
 * hides the labels, rank, badges, frame and background. When isShow is false, it also paints the
 * image black.
 */
using UnityEngine;

public class OrderDollAction : UnitDollAction
{
	private bool isShow;

	public static GameObject Create(GameObject parent, int id, bool isShow, int x, int y)
	{
		GameObject gameObject = GameView.CreateParts("Unit/UnitDoll", parent);
		gameObject.AddComponent<OrderDollAction>();
		gameObject.GetComponent<OrderDollAction>().Load(id, isShow);
		CustomGameObject.SetPosition(gameObject, (float)x, (float)y);
		return gameObject;
	}

	private MasterUnitModel unit
	{
		get
		{
			return MasterUnitModel.Find((MasterUnitModel x) => x.id == id);
		}
	}

	/// <summary>
	/// Sets the inherited id directly instead of going through the base Load.
	/// </summary>
	public void Load(int id, bool isShow)
	{
		this.id = id;
		this.isShow = isShow;
		// isShow is stored before UpdateUI because UpdateUI reads it.
		UpdateUI();
	}

	protected void AddUpdateUI()
	{
		UnitText.text = string.Empty;
	}

	protected override void UpdateUI()
	{
		GameView.UpdateAllSprite(UnitFrame.gameObject, string.Empty);
		base.gameObject.AddComponent<UIDragScrollView>();
		PlusNum.text = string.Empty;
		UnitLevelNum.text = string.Empty;
		UnitText.text = string.Empty;
		UnitRank.gameObject.SetActive(false);
		Powerup.SetActive(false);
		Favorite.SetActive(false);
		SetSpriteUnitAndFrame(unit, false);
		if (!isShow)
		{
			GameView.UpdateAllColor(ImageBlank.gameObject, Color.black, false);
		}
		UnitFrame.gameObject.SetActive(false);
		BgSprite.gameObject.SetActive(false);
	}
}
