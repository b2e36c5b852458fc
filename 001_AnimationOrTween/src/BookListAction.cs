/*
 * Shows the unit book as a paged grid of unit icons, 100 per page, built from
 * MasterUnitModel.GetBookList. Create destroys any earlier panel and builds a new one. It then
 * calls UpdateUI, which clamps the static page number and refreshes the arrow buttons and the
 * "page / max" label. The arrow buttons change nowPage and start BookController.ReList on
 * GameCore. UpdateListAsync fills the page slot by slot: it reuses children named "Unit" plus the
 * slot index, creates missing ones and hides slots past the end of the list. Tapping an icon opens
 * the unit's detail only when the unit's bookFlg is above zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ユニット図鑑用ユニットリストアクション
/// </summary>
public class BookListAction : UnitCommonAction
{
	/// <summary>
	/// Holds the panel that Create built last, so the next Create can destroy it first.
	/// </summary>
	public static BookListAction instance;

	// ページ番号
	private static int nowPage;

	// 1画面に表示で来るユニット数
	private int onePageCount = 100;

	public static GameObject Create(GameObject parent, int depth)
	{
		// The old panel is removed at once, not at frame end, so only one list exists when the new
		// panel is built and stored.
		if (instance != null) DestroyImmediate(instance.gameObject);
		GameObject obj = GameView.CreateUIPanel<BookListAction>("Unit/UnitList", parent);
		instance = obj.GetComponent<BookListAction>();
		instance.UpdateUI();
		return obj;
	}

	/// <summary>
	/// 最大ページ数
	/// </summary>
	private int maxPage { get { return GameValue.CalMaxPageCount(this.sortUnits.Count, this.onePageCount); } }

	/// <summary>
	/// Page 0 is always left as is, even when maxPage is 0, so an empty book never drives nowPage
	/// down to -1.
	/// </summary>
	public void UpdateUI()
	{
		// 表示制限処理
		if (nowPage == 0)
		{

		}
		else if (nowPage < 0)
		{
			nowPage = 0;
		}
		else if (nowPage >= this.maxPage)
		{
			// Pulls a page past the end back to the last page; for example, if maxPage is 3 and
			// nowPage is 5, nowPage becomes 2.
			nowPage = this.maxPage - 1;
		}

		// ページング情報表示
		this.PageWindow.SetActive(true);
		this.UpdatePage();
		this.UpdatePageCount();
	}

	/// <summary>
	/// ページ送りボタン更新
	/// </summary>
	protected override void UpdatePage()
	{
		// Each arrow appears only when there is a page in its direction; on a single page, both
		// are hidden.
		CustomGameObject.FindChild(this.PageWindow, "Left").SetActive(nowPage > 0);
		CustomGameObject.FindChild(this.PageWindow, "Right").SetActive(nowPage < this.maxPage - 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.PageWindow, "Right"), this.ActionNextPage, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(this.PageWindow, "Left"), this.ActionPrevPage, 1);
	}

	/// <summary>
	/// ページング情報表示更新
	/// </summary>
	protected override void UpdatePageCount()
	{
		// nowPage is 0-based, so the first page shows as "1 / max".
		CustomGameObject.FindChild(this.PageWindow, "Count").GetComponent<UILabel>().text = string.Empty + (nowPage + 1) + " / " + this.maxPage;
	}

	protected override void ActionPrevPage()
	{
		// There is no lower bound here; it relies on the Left button being shown only while
		// nowPage > 0.
		nowPage--;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().ReList());
	}

	protected override void ActionNextPage()
	{
		// There is no upper bound here; it relies on the Right button being shown only while
		// nowPage < maxPage - 1.
		nowPage++;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().ReList());
	}


	#region コモンヘッダ

	protected List<MasterUnitModel> books
	{
		get 
		{
			// Fetches the book list on every access; the sorted view below builds from it only
			// once.
			return MasterUnitModel.GetBookList();
		}
	}

	/// <summary>
	/// 　１ページに表示するユニット数
	/// </summary>
	/// <value>The panel count.</value>
	protected override int panelCount { get { return this.onePageCount; } }

	/// <summary>
	/// ソート済みのユニットのリストを表すプロパティです。
	/// </summary>
	protected override List<GameSortModel> sortUnits
	{
		get
		{
			// Once built, the same list is returned, so the page count and "全 N 体" text stay fixed
			// for this panel instance.
			if (this.sortUnits_ != null)
			{
				return this.sortUnits_;
			}
			var list = new List<GameSortModel>();
			foreach (MasterUnitModel masterUnit in this.books)
			{
				var sortUnit = new GameSortModel();
				// Only the id is copied into each sort entry, in book-list order.
				sortUnit.id = masterUnit.id;
				list.Add(sortUnit);
			}
			this.sortUnits_ = list;
			return list;
		}
	}

	/// <summary>
	/// 現在所持しているユニットの数を表すプロパティです。
	/// </summary>
	/// <value>The now count.</value>
	protected override int nowCount { get { return this.maxCount; } }

	/// <summary>
	/// 限界所持可能なユニットの数を表すプロパティです。
	/// </summary>
	/// <value>The max count.</value>
	protected override int maxCount { get { return this.sortUnits.Count; } }

	/// <summary>
	/// ソートボタン更新
	/// </summary>
	protected override void UpdateSort()
	{
		GameView.UpdateButtonAction(this.Sort, this.ActionSort, 1);
	}

	protected override void UpdateCount()
	{
		// The header total is the size of the cached sort list.
		CustomGameObject.FindChild(this.Header, "Count").GetComponent<UILabel>().text = "全 " + this.maxCount + " 体";
	}

	#endregion

	#region オーバーライド

	/// <summary>
	/// ユニットの数だけリストに表示する非同期リストメソッドです。
	/// </summary>
	/// <returns>The list async.</returns>
	public override IEnumerator UpdateListAsync()
	{
		GameObject lastObject = null;
		for (int i = 0; i < this.onePageCount; i++)
		{
			// Maps a slot to a list position; on page 2 (nowPage 1), slot 5 maps to 5 + 100 * 1 =
			// 105.
			int index = i + this.onePageCount * nowPage;
			// Slots past the end of the list get null, which makes UpdateData hide that slot's
			// object.
			GameSortModel gameSort = this.sortUnits.Count <= index ? null : this.sortUnits[index];

			GameObject obj = this.UpdateData(gameSort, i);
			if (obj != null)
			{
				// Remembers the last slot that has an object, visible or hidden; UpdateEndPos
				// receives it.
				lastObject = obj;
			}
		}

		if (lastObject != null)
		{
			this.UpdateEndPos(lastObject);
		}

		UIGrid grid = this.ScrollGrid;
		if (grid != null)
		{
			// Lays out the children again after slots were created or toggled, then resets the
			// scroll view.
			grid.Reposition();
		}
		this.SettingScroll();

		// All the work happens before this single yield, so the whole page is filled within one
		// step of the coroutine.
		yield return null;
	}

	/// <summary>
	/// リストの情報を更新するメソッドです。
	/// </summary>
	/// <param name="gameSort">Game sort.</param>
	/// <param name="index">Index.</param>
	public override GameObject UpdateData(GameSortModel gameSort, int index)
	{
		MasterUnitModel masterUnit = gameSort == null ? null : gameSort.masterUnit;
		// The existing slot object is found by name, which CreateData sets to "Unit" plus the slot
		// index.
		GameObject obj = this.GetUnitObject(index);

		if (masterUnit != null)
		{
			if (obj == null)
			{
				obj = this.CreateData(masterUnit.id, index);
				obj.name = "Unit" + index;
				UnitDollAction unitDollAction = obj.GetComponent<UnitDollAction>();
				if (unitDollAction != null)
				{
					// Lets a drag that starts on an icon's button scroll the list.
					unitDollAction.buttonObject.GetComponent<UIDragScrollView>().enabled = true;
				}
				// New and reused slots both get their tap action bound to the unit currently shown
				// in that slot.
				this.ActionSelectUnitList(obj, masterUnit);
			}
			else
			{
				obj.SetActive(true);
				// A reused slot is shown again and reloaded with the unit for this page.
				this.LoadData(obj, masterUnit);
				this.ActionSelectUnitList(obj, masterUnit);
			}
		}
		else
		{
			if (obj == null)
			{
				// An empty slot with no object stays uncreated, and null is returned.
				return obj;
			}
			// A leftover slot from a fuller page is hidden, not destroyed, so it can be reused
			// later.
			obj.SetActive(false);
		}

        return obj;
	}

	/// <summary>
	/// リストのオブジェクトを取得するメソッドです。
	/// </summary>
	/// <returns>The page object.</returns>
	public override GameObject GetUnitObject(int index)
	{
		return CustomGameObject.FindChild(this.Objects, "Unit" + index);
	}

	/// <summary>
	/// リストのオブジェクトを生成するメソッドです。
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="index">Index.</param>
	public override GameObject CreateData(int id, int index)
	{
		// Places slots in a 5-column grid: x = -240 + column * 120, and y = startPos - 200 * row.
		// For example, slot 7 is column 2, row 1, giving x = 0 and y = startPos - 200.
		GameObject obj = BookUnitDollAction.Create(this.Objects, MasterUnitModel.Find(x => x.id == id),
													-240 + ((index % 5) * 120),
													this.startPos + (-200 * (index / 5))
		);
		obj.name = "Unit" + index;
		return obj;
	}

	/// <summary>
	/// リストのオブジェクトにユニットアイコンを生成するメソッドです。
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="masterUnit">Master unit.</param>
	public void LoadData(GameObject obj, MasterUnitModel masterUnit)
	{
		// The slot object must carry a BookUnitDollAction, or this line throws.
		obj.GetComponent<BookUnitDollAction>().Load(masterUnit);
	}

	/// <summary>
	/// リストのオブジェクトを初期位置にするメソッドです。
	/// </summary>
	/// <param name="lastObject">Last object.</param>
	public override void UpdateEndPos(GameObject lastObject)
	{

	}

	/// <summary>
	/// ユニットをタップした際の処理を追加するメソッドです。
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="masterUnit">Master unit.</param>
	public void ActionSelectUnitList(GameObject obj, MasterUnitModel masterUnit)
	{
		UnitDollAction unitDollAction = obj.GetComponent<UnitDollAction>();
		if (unitDollAction != null)
		{
			// The unit model is passed as the button parameter, so ActionUnitSelect receives it as
			// param.
			GameView.UpdateButtonAction(unitDollAction.buttonObject,
				this.ActionUnitSelect,
				masterUnit,
				1);
		}
	}

	public override void ActionUnitSelect(object param)
	{
		// The cast assumes param is a MasterUnitModel. Units whose bookFlg is 0 or below are
		// ignored on tap.
		MasterUnitModel model = (param as MasterUnitModel);
		if (model.bookFlg > 0)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().Detail(model));
		}
	}

	public override string GetTitleName()
	{
		return "ユニット図鑑";
	}

	public override string GetCountName()
	{
		return "全 " + this.maxCount + " 体";
	}

	public override string GetBackContollerName()
	{
		// The back button goes to the "Unit" controller's "Top" method.
		return "Unit";
	}

	public override string GetBackMethodName()
	{
		return "Top";
	}

	public override bool IsHeaderSortShow()
	{
		// The header sort control is hidden on this screen; UpdateSort binds the Sort object to
		// ActionSort.
		return false;
	}

	public override int GetFooterType()
	{
		return 1;
	}

	#endregion
}
