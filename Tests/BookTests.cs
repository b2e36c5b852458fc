/*
 * Loads inline unit masters and the user's book entries, opens the book list through
 * BookController, and taps units. Only the unit with a book entry may open its window. The second
 * test reapplies the master with an added unit to check that the book list follows the newest
 * master data.
 */
using UnityEngine;
using Xunit;

// The unit book: the list screen, and a tapped unit opening its page only once the user has met it.
public class BookTests : ServerScene
{
	[Fact]
	public void OnlyAMetUnitOpensItsBookPage()
	{
		// Unit 1 has a book entry with get_flg 2, and unit 2 has none.
		GameValue.SetDataForMaster(new JsonObject("{\"master_unit\":[{\"id\":1,\"name\":\"剣士\",\"master_job_id\":1,\"book_id\":1},{\"id\":2,\"name\":\"騎士\",\"master_job_id\":1,\"book_id\":2}]}"));
		GameValue.SetDataForUser(new JsonObject("{\"user_unit_book\":[{\"id\":1,\"user_id\":1,\"master_unit_id\":1,\"get_flg\":2}]}"));
		Run(GameCore.instance.LoadC<BookController>().List(), () => GameCore.instance.Main.GetComponentInChildren<BookListAction>() != null);
		BookListAction list = GameCore.instance.Main.GetComponentInChildren<BookListAction>();
		Assert.Same(list, BookListAction.instance);

		list.ActionUnitSelect(MasterUnitModel.Find(x => x.id == 2));
		// A few steps give any window time to open before the check.
		Engine.Run(10);
		Assert.Null(GameCore.instance.Main.GetComponentInChildren<BookUnitWindowAction>());

		list.ActionUnitSelect(MasterUnitModel.Find(x => x.id == 1));
		Engine.Run(10);
		Assert.NotNull(GameCore.instance.Main.GetComponentInChildren<BookUnitWindowAction>());
	}

	[Fact]
	public void UnitsOfALaterDownloadJoinTheBook()
	{
		GameValue.SetDataForMaster(new JsonObject("{\"master_unit\":[{\"id\":1,\"book_id\":1}]}"));
		Assert.Single(MasterUnitModel.GetBookList());
		// Unit 107 arrives in a second master load, and the list must include it after unit 1.
		GameValue.SetDataForMaster(new JsonObject("{\"master_unit\":[{\"id\":1,\"book_id\":1},{\"id\":107,\"book_id\":6}]}"));

		Assert.Equal(new[] { 1, 107 }, MasterUnitModel.GetBookList().ConvertAll(x => x.id).ToArray());
	}
}
