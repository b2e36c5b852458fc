/*
 * A debug panel edits the shadow box of each job image. It shows the selected entry and its two
 * neighbours, each with a full sprite, a shadow rectangle and position. The entry list is built
 * once from MasterJobImageModel, leaving out jobs whose type is 1, and stays cached until Reset.
 * Arrow handlers move selectIndex, Organize wraps it, and UpdateUI redraws everything. The two
 * update handlers send an id, width, height, x and y to DebugController.ExecuteUnitEdit through a
 * coroutine on GameCore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugIptestAction : CommonAction
{
	public static DebugUnitEditAction instance;
	/// <summary>
	/// Zero-based index into masterImageJob; Organize keeps it in range.
	/// </summary>
	int selectIndex;

	List<MasterJobImageModel> masterImageJob_;
	/// <summary>
	/// Built on first access and kept until Reset, so changed master data appears only after a
	/// Reset.
	/// </summary>
	private List<MasterJobImageModel> masterImageJob
	{
		get {
			if (masterImageJob_ == null) {
				masterImageJob_ = MasterJobImageModel.FindAll(x => x.masterJob.type != 1);
			}
			return masterImageJob_;
		}
	}

	/// <summary>
	/// Clears the cache so the next access queries the data again.
	/// </summary>
	public void Reset()
	{
		masterImageJob_ = null;
	}

	/// <summary>
	/// Calls UpdateUI at once, so the filtered list must have at least one entry or the indexing
	/// fails.
	/// </summary>
	public static GameObject Create (GameObject parent, int depth)
	{
		UnityEngine.Object.DestroyImmediate(DebugUnitEditAction.instance);
		GameObject gameObject = GameView.CreatePanel("Debug/UnitEdit", parent, depth);
		DebugIptestAction action = gameObject.AddComponent<DebugIptestAction>();
		action.UpdateUI();
		return gameObject;
	}

	public void UpdateUI()
	{
		MasterJobImageModel image = this.masterImageJob[selectIndex];
		// Neighbours wrap around. With 5 entries, index 0 has prev 4 and next 1, and index 4 has
		// next 0.
		MasterJobImageModel prev = (selectIndex - 1 >= 0 ? this.masterImageJob[selectIndex - 1] : this.masterImageJob[this.masterImageJob.Count - 1]);
		MasterJobImageModel next = (selectIndex + 1 <= this.masterImageJob.Count - 1 ? this.masterImageJob[selectIndex + 1] : this.masterImageJob[0]);

		CustomGameObject.FindChild(this.gameObject, "Label").GetComponent<UILabel>().text = (this.selectIndex + 1) + "/" + this.masterImageJob.Count;
		// Uses the full atlas and image for argument -1 on the job, with the same "full_" prefix
		// as the sprite name.
		CustomGameObject.FindChild(this.gameObject, "Enemy/Unit").GetComponent<UISprite>().atlas = image.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(this.gameObject, "Enemy/Unit").GetComponent<UISprite>().spriteName = "full_" + image.masterJob.GetImageJob(-1);
		CustomGameObject.FindChild(this.gameObject, "Enemy/Unit").GetComponent<UISprite>().MakePixelPerfect();
		// Scales the pixel-perfect size and floors it, as in the enemy previews.
		CustomGameObject.FindChild(this.gameObject, "Enemy/Unit").GetComponent<UISprite>().width = Mathf.FloorToInt(CustomGameObject.FindChild(this.gameObject, "Enemy/Unit").GetComponent<UISprite>().width * GameValue.enemyUnitScale);
		CustomGameObject.FindChild(this.gameObject, "Enemy/Unit").GetComponent<UISprite>().height = Mathf.FloorToInt(CustomGameObject.FindChild(this.gameObject, "Enemy/Unit").GetComponent<UISprite>().height * GameValue.enemyUnitScale);
		// The shadow rectangle comes straight from the record. Alpha 0.8 shows it, and 0 hides it
		// when show is false.
		CustomGameObject.FindChild(this.gameObject, "Enemy/Shadow").GetComponent<UISprite>().width = image.width;
		CustomGameObject.FindChild(this.gameObject, "Enemy/Shadow").GetComponent<UISprite>().height = image.height;
		CustomGameObject.FindChild(this.gameObject, "Enemy/Shadow").transform.localPosition = new Vector3(image.x, image.y);
		CustomGameObject.FindChild(this.gameObject, "Enemy/Shadow").GetComponent<UISprite>().alpha = (!image.show) ? 0f : 0.8f;

		CustomGameObject.FindChild(this.gameObject, "NowText").GetComponent<UILabel>().text = "MasterJobId:" + image.id;
		// Input1 to Input4 hold x, y, width and height. ActionUpdate reads them back in that
		// mapping.
		CustomGameObject.FindChild(this.gameObject, "Input1").GetComponent<UIInput>().value = "" + image.x;
		CustomGameObject.FindChild(this.gameObject, "Input2").GetComponent<UIInput>().value = "" + image.y;
		CustomGameObject.FindChild(this.gameObject, "Input3").GetComponent<UIInput>().value = "" + image.width;
		CustomGameObject.FindChild(this.gameObject, "Input4").GetComponent<UIInput>().value = "" + image.height;

		// The Prev and Next previews repeat the same steps for the neighbouring entries.
		CustomGameObject.FindChild(this.gameObject, "Prev/Unit").GetComponent<UISprite>().atlas = prev.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(this.gameObject, "Prev/Unit").GetComponent<UISprite>().spriteName = "full_" + prev.masterJob.GetImageJob(-1);
		CustomGameObject.FindChild(this.gameObject, "Prev/Unit").GetComponent<UISprite>().MakePixelPerfect();
		CustomGameObject.FindChild(this.gameObject, "Prev/Unit").GetComponent<UISprite>().width = Mathf.FloorToInt(CustomGameObject.FindChild(this.gameObject, "Prev/Unit").GetComponent<UISprite>().width * GameValue.enemyUnitScale);
		CustomGameObject.FindChild(this.gameObject, "Prev/Unit").GetComponent<UISprite>().height = Mathf.FloorToInt(CustomGameObject.FindChild(this.gameObject, "Prev/Unit").GetComponent<UISprite>().height * GameValue.enemyUnitScale);
		CustomGameObject.FindChild(this.gameObject, "Prev/Shadow").GetComponent<UISprite>().width = prev.width;
		CustomGameObject.FindChild(this.gameObject, "Prev/Shadow").GetComponent<UISprite>().height = prev.height;
		CustomGameObject.FindChild(this.gameObject, "Prev/Shadow").transform.localPosition = new Vector3(prev.x, prev.y);
		CustomGameObject.FindChild(this.gameObject, "Prev/Shadow").GetComponent<UISprite>().alpha = (!prev.show) ? 0f : 0.8f;

		CustomGameObject.FindChild(this.gameObject, "Next/Unit").GetComponent<UISprite>().atlas = next.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(this.gameObject, "Next/Unit").GetComponent<UISprite>().spriteName = "full_" + next.masterJob.GetImageJob(-1);
		CustomGameObject.FindChild(this.gameObject, "Next/Unit").GetComponent<UISprite>().MakePixelPerfect();
		CustomGameObject.FindChild(this.gameObject, "Next/Unit").GetComponent<UISprite>().width = Mathf.FloorToInt(CustomGameObject.FindChild(this.gameObject, "Next/Unit").GetComponent<UISprite>().width * GameValue.enemyUnitScale);
		CustomGameObject.FindChild(this.gameObject, "Next/Unit").GetComponent<UISprite>().height = Mathf.FloorToInt(CustomGameObject.FindChild(this.gameObject, "Next/Unit").GetComponent<UISprite>().height * GameValue.enemyUnitScale);
		CustomGameObject.FindChild(this.gameObject, "Next/Shadow").GetComponent<UISprite>().width = next.width;
		CustomGameObject.FindChild(this.gameObject, "Next/Shadow").GetComponent<UISprite>().height = next.height;
		CustomGameObject.FindChild(this.gameObject, "Next/Shadow").transform.localPosition = new Vector3(next.x, next.y);
		CustomGameObject.FindChild(this.gameObject, "Next/Shadow").GetComponent<UISprite>().alpha = (!next.show) ? 0f : 0.8f;

		// Rebinds the buttons on every redraw.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.gameObject, "Button1"), Action1, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.gameObject, "Button2"), Action2, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.gameObject, "ButtonUpdate"), ActionUpdate, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.gameObject, "ButtonUpdate2"), ActionUpdateP, 1);
	}

	/// <summary>
	/// Steps back one entry; Organize handles the move below zero.
	/// </summary>
	public void Action1()
	{
		this.selectIndex--;
		this.Organize();
	}

	public void Action2()
	{
		this.selectIndex++;
		this.Organize();
	}

	/// <summary>
	/// Sends width and height from Input3 and Input4, then x and y from Input1 and Input2. Text
	/// that is not an integer makes int.Parse throw before anything is sent. The preview and cache
	/// are left unchanged.
	/// </summary>
	public void ActionUpdate()
	{
		MasterJobImageModel image = this.masterImageJob[selectIndex];
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().ExecuteUnitEdit(
			image.id,
			int.Parse(CustomGameObject.FindChild(gameObject, "Input3").GetComponent<UIInput>().value),
			int.Parse(CustomGameObject.FindChild(gameObject, "Input4").GetComponent<UIInput>().value),
			int.Parse(CustomGameObject.FindChild(gameObject, "Input1").GetComponent<UIInput>().value),
			int.Parse(CustomGameObject.FindChild(gameObject, "Input2").GetComponent<UIInput>().value)
		));
	}

	/// <summary>
	/// Applies the Prev/Shadow rectangle shown for the previous entry to the current entry's id.
	/// The float position is cast to int, which truncates it, for example 12.7 becomes 12.
	/// </summary>
	public void ActionUpdateP()
	{
		MasterJobImageModel image = this.masterImageJob[selectIndex];
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DebugController>().ExecuteUnitEdit(
			image.id,
			CustomGameObject.FindChild(gameObject, "Prev/Shadow").GetComponent<UISprite>().width,
			CustomGameObject.FindChild(gameObject, "Prev/Shadow").GetComponent<UISprite>().height,
			(int)CustomGameObject.FindChild(gameObject, "Prev/Shadow").transform.localPosition.x,
			(int)CustomGameObject.FindChild(gameObject, "Prev/Shadow").transform.localPosition.y
		));
	}

	/// <summary>
	/// Wraps the index: -1 becomes Count - 1, and Count becomes 0.
	/// </summary>
	public void Organize()
	{
		if (this.selectIndex < 0) this.selectIndex = this.masterImageJob.Count - 1;
		if (this.selectIndex > this.masterImageJob.Count - 1) this.selectIndex = 0;
		this.UpdateUI();
	}
}
