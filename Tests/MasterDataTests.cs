/*
 * Checks how DownloadController.MasterData handles table versions. RunMasterData puts an answer
 * into GameValue.masterData and runs the coroutine until allMasterDataLoadEnd is set. A first run
 * saves both tables, and a second run with only master_skill's version raised must keep
 * master_item from its saved file. A null answer with no saved files must leave the tables already
 * set.
 */
using UnityEngine;
using Xunit;

public class MasterDataTests
{
	/// <summary>
	/// The version list shared by both runs, with master_item at 3 and master_skill at 2; the first
	/// run lowers master_skill to 1 by replacing the text "\"version\":2".
	/// </summary>
	const string Versions = "\"info_table_version\":[{\"name\":\"master_item\",\"version\":3,\"type\":1},{\"name\":\"master_skill\",\"version\":2,\"type\":1}]";

	static void RunMasterData(string answer)
	{
		GameValue.masterData = answer == null ? null : new JsonObject(answer);
		GameValue.allMasterDataLoadEnd = false;
		DownloadController download = GameCore.instance.LoadC<DownloadController>();
		download.StartCoroutine(download.MasterData());
		// The coroutine gets at most 100 frames to set allMasterDataLoadEnd; GameCore's coroutines
		// are then stopped.
		Engine.Run(100, () => GameValue.allMasterDataLoadEnd);
		GameCore.instance.StopAllCoroutines();
	}

	[Fact]
	public void ChangedTablesAreSavedAndTheOthersLoadedFromSavedFiles()
	{
		ModelTestScene.Build();
		// 前回の起動：両方のテーブルを受け取って保存
		RunMasterData("{\"status\":true," + Versions.Replace("\"version\":2", "\"version\":1") + ","
			+ "\"master_item\":[{\"id\":1,\"name\":\"やくそう\"}],\"master_skill\":[{\"id\":10,\"name\":\"ファイア\"}]}");
		// Empties both tables in the models, so after the second run their values can only come
		// from its answer or from a saved file.
		GameValue.SetDataForMaster(new JsonObject("{\"master_item\":[],\"master_skill\":[]}"));

		// 今回：master_skill だけ版が上がって届く（同じ版の master_item は保存し直さない）
		RunMasterData("{\"status\":true," + Versions + ","
			+ "\"master_item\":[{\"id\":1,\"name\":\"古いやくそう\"}],\"master_skill\":[{\"id\":10,\"name\":\"ファイラ\"}]}");

		Assert.True(GameValue.allMasterDataLoadEnd);
		Assert.Equal("やくそう", MasterItemModel.Find(x => x.id == 1).name);
		Assert.Equal("ファイラ", MasterSkillModel.Find(x => x.id == 10).name);
		Assert.Equal("ファイラ", new JsonObject(GameValue.LoadDataForMaster("master_skill").GetList()[0]).GetString("name"));
		// The answer held in masterData must be cleared once MasterData has used it.
		Assert.Null(GameValue.masterData);
	}

	[Fact]
	public void WithoutAnswerOrSavedFilesTheTablesStayAsTheyAre()
	{
		ModelTestScene.Build();
		GameValue.SetDataForMaster(new JsonObject("{\"master_item\":[{\"id\":5,\"name\":\"旧\"}]}"));
		InfoTableVersionModel.Set(new JsonObject("[{\"name\":\"master_item\",\"version\":1}]").GetObject());

		RunMasterData(null);

		Assert.True(GameValue.allMasterDataLoadEnd);
		Assert.Equal("旧", MasterItemModel.Find(x => x.id == 5).name);
	}
}
