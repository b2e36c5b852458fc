/*
 * Debug panel for stepping through job image records whose master job exists and has a type other
 * than 1. It shows the selected record between its wrap-around neighbours, each as a scaled
 * full-body sprite plus a shadow sprite sized and placed from the record's width, height, x and y.
 * The prev/next buttons move selectIndex, and Organize wraps it before redrawing. The update
 * buttons pass the selected record's id with new shadow values to DebugController.ExecuteUnitEdit,
 * run as a coroutine on GameCore. Those values come either from the four inputs or from the
 * previous record's shadow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using static GameView;

public class DebugUnitEditAction : CommonAction
{
	/// <summary>
	/// Set only by Create, which destroys the panel held here before building a new one, so this
	/// field tracks the latest panel.
	/// </summary>
	public static DebugUnitEditAction instance;

	/// <summary>
	/// Index into masterImageJob; Organize wraps it into range after each step.
	/// </summary>
	int selectIndex = 0;

	List<MasterJobImageModel> masterImageJob_;
	/// <summary>
	/// Built on first access and cached until Reset clears the backing field. Records with a null
	/// masterJob are excluded, so UpdateUI can call masterJob methods on every entry.
	/// </summary>
	List<MasterJobImageModel> masterImageJob {
		get {
			if (masterImageJob_ == null) {
				masterImageJob_ = MasterJobImageModel.FindAll (x => x.masterJob != null && x.masterJob.type != 1);
			}
			return masterImageJob_;
		}
	}
		
	public DebugUnitEditAction ()
	{
		
	}

	public static GameObject Create (GameObject parent, int depth)
	{
		// DestroyImmediate removes the old panel at once, before its replacement is created.
		if (instance != null) GameObject.DestroyImmediate (instance.gameObject);
		GameObject go = GameView.CreatePanel ("Debug/UnitEdit", parent, depth);
		instance = go.AddComponent<DebugUnitEditAction> ();
		// First render; later redraws go through Organize.
		instance.UpdateUI ();

		return go;
	}

	public void Reset ()
	{
		// The next read of masterImageJob re-runs the query; selectIndex is left unchanged.
		masterImageJob_ = null;
	}
		
	public void UpdateUI ()
	{
		MasterJobImageModel data = masterImageJob [selectIndex];
		// Neighbours wrap around. With 5 records, index 0 shows record 4 as prev, and index 4
		// shows record 0 as next. With a single record, all three slots show the same entry.
		MasterJobImageModel dataPrev = selectIndex - 1 >= 0 ? masterImageJob [selectIndex - 1] : masterImageJob [masterImageJob.Count - 1];
		MasterJobImageModel dataNext = selectIndex + 1 <= masterImageJob.Count - 1 ? masterImageJob [selectIndex + 1] : masterImageJob [0];

		//番号テキスト
		FindChild (gameObject, "Label").GetComponent<UILabel> ().text = (selectIndex + 1).ToString () + "/" + masterImageJob.Count;

		//現在の職
		FindChild (gameObject, "Enemy/Unit").GetComponent<UISprite> ().atlas = data.masterJob.GetAtlasForFull ().GetComponent<UIAtlas> ();
		// Sprite name is "full_" plus the job's image name, looked up in the atlas set on the line
		// above.
		FindChild (gameObject, "Enemy/Unit").GetComponent<UISprite> ().spriteName = "full_" + data.masterJob.GetImageJob ();
		FindChild (gameObject, "Enemy/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		// MakePixelPerfect first resets the sprite to its native size, and each side is then
		// scaled and floored, e.g. 101 × 0.5 gives 50.
		FindChild (gameObject, "Enemy/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt (FindChild (gameObject, "Enemy/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		FindChild (gameObject, "Enemy/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt (FindChild (gameObject, "Enemy/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);

		//現在の職影
		FindChild (gameObject, "Enemy/Shadow").GetComponent<UISprite> ().width = data.width;
		FindChild (gameObject, "Enemy/Shadow").GetComponent<UISprite> ().height = data.height;
		FindChild (gameObject, "Enemy/Shadow").transform.localPosition = new Vector3 (data.x, data.y);
		// A hidden shadow keeps its size and position and only gets alpha 0; a shown one gets 0.8.
		FindChild (gameObject, "Enemy/Shadow").GetComponent<UISprite> ().alpha = !data.show ? 0f : 0.8f;

		//MasterJobId
		FindChild (gameObject, "NowText").GetComponent<UILabel> ().text = "MasterJobId:" + data.id;

		//座標入力：現在
		FindChild (gameObject, "Input1").GetComponent<UIInput> ().value = "" + data.x;
		// Input1 to Input4 hold x, y, width and height; ActionUpdate reads them back in the order
		// width, height, x, y.
		FindChild (gameObject, "Input2").GetComponent<UIInput> ().value = "" + data.y;
		FindChild (gameObject, "Input3").GetComponent<UIInput> ().value = "" + data.width;
		FindChild (gameObject, "Input4").GetComponent<UIInput> ().value = "" + data.height;

		//前に表示している職
		FindChild (gameObject, "Prev/Unit").GetComponent<UISprite> ().atlas = dataPrev.masterJob.GetAtlasForFull ().GetComponent<UIAtlas> ();
		FindChild (gameObject, "Prev/Unit").GetComponent<UISprite> ().spriteName = "full_" + dataPrev.masterJob.GetImageJob ();
		FindChild (gameObject, "Prev/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		FindChild (gameObject, "Prev/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt (FindChild (gameObject, "Prev/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		FindChild (gameObject, "Prev/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt (FindChild (gameObject, "Prev/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);

		//前に表示している職影
		FindChild (gameObject, "Prev/Shadow").GetComponent<UISprite> ().width = dataPrev.width;
		FindChild (gameObject, "Prev/Shadow").GetComponent<UISprite> ().height = dataPrev.height;
		FindChild (gameObject, "Prev/Shadow").transform.localPosition = new Vector3 (dataPrev.x, dataPrev.y);
		FindChild (gameObject, "Prev/Shadow").GetComponent<UISprite> ().alpha = !dataPrev.show ? 0f : 0.8f;

		//後に表示している職
		FindChild (gameObject, "Next/Unit").GetComponent<UISprite> ().atlas = dataNext.masterJob.GetAtlasForFull ().GetComponent<UIAtlas> ();
		FindChild (gameObject, "Next/Unit").GetComponent<UISprite> ().spriteName = "full_" + dataNext.masterJob.GetImageJob ();
		FindChild (gameObject, "Next/Unit").GetComponent<UISprite> ().MakePixelPerfect ();
		FindChild (gameObject, "Next/Unit").GetComponent<UISprite> ().width = Mathf.FloorToInt (FindChild (gameObject, "Next/Unit").GetComponent<UISprite> ().width * GameValue.enemyUnitScale);
		FindChild (gameObject, "Next/Unit").GetComponent<UISprite> ().height = Mathf.FloorToInt (FindChild (gameObject, "Next/Unit").GetComponent<UISprite> ().height * GameValue.enemyUnitScale);

		//後に表示している職影
		FindChild (gameObject, "Next/Shadow").GetComponent<UISprite> ().width = dataNext.width;
		FindChild (gameObject, "Next/Shadow").GetComponent<UISprite> ().height = dataNext.height;
		FindChild (gameObject, "Next/Shadow").transform.localPosition = new Vector3 (dataNext.x, dataNext.y);
		FindChild (gameObject, "Next/Shadow").GetComponent<UISprite> ().alpha = !dataNext.show ? 0f : 0.8f;

		//前に表示している職に変更
		UpdateButtonAction (FindChild(gameObject, "Button1"), Action1, 1);

		//後に表示している職に変更
		UpdateButtonAction (FindChild (gameObject, "Button2"), Action2, 1);

		//更新
		UpdateButtonAction (FindChild (gameObject, "ButtonUpdate"), ActionUpdate, 1);

		//前のを元に更新
		UpdateButtonAction (FindChild (gameObject, "ButtonUpdate2"), ActionUpdateP, 1);
	}

	public void Action1 ()
	{
		selectIndex--;
		Organize ();
	}

	public void Action2 ()
	{
		selectIndex++;
		Organize ();
	}

	public void ActionUpdate ()
	{
		MasterJobImageModel data = masterImageJob [selectIndex];
		// int.Parse throws on empty or non-numeric input text, so nothing is sent unless all four
		// inputs parse.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DebugController> ().ExecuteUnitEdit (
			data.id, 
			int.Parse(FindChild(gameObject, "Input3").GetComponent<UIInput>().value), 
			int.Parse(FindChild(gameObject, "Input4").GetComponent<UIInput>().value), 
			int.Parse(FindChild(gameObject, "Input1").GetComponent<UIInput>().value), 
			int.Parse(FindChild(gameObject, "Input2").GetComponent<UIInput>().value)));
	}

	public void ActionUpdateP ()
	{
		MasterJobImageModel data = masterImageJob [selectIndex];
		// Applies the previous record's shadow, as currently displayed, to the selected record's
		// id. The position is truncated to int.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DebugController> ().ExecuteUnitEdit (
			data.id, 
			FindChild(gameObject, "Prev/Shadow").GetComponent<UISprite>().width, 
			FindChild(gameObject, "Prev/Shadow").GetComponent<UISprite>().height, 
			(int)FindChild(gameObject, "Prev/Shadow").transform.localPosition.x, 
			(int)FindChild(gameObject, "Prev/Shadow").transform.localPosition.y));
	}

	public void Organize ()
	{
		// Stepping back from 0 lands on the last record, e.g. index 5 of 6.
		if (selectIndex < 0) {
			selectIndex = masterImageJob.Count - 1;
		}
		// Stepping past the last record returns to 0.
		if (selectIndex > masterImageJob.Count - 1) {
			selectIndex = 0;
		}

		// Redraws all three slots for the new index.
		UpdateUI ();
	}
}
