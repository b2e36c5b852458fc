/*
 * Downloads the valid MasterDownloadModel entries one at a time. Each file's bytes are written
 * through its Write, and two progress bars and labels are updated. Create only loads the list.
 * Play starts the run and keeps the device awake and running in background. Execute fetches
 * newDownloads[totalCount]. Each success advances totalCount and runs the next file via Replay,
 * until all are done. The final success then restores the settings, starts callbackScene on
 * GameCore and destroys this object. A timeout, network error or write error restores the
 * settings, re-enables clicks and shows a warning, and no retry follows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkDownloadAction : CommonAction
{
	/// <summary>
	/// Must be assigned before the last file finishes, because Finished invokes it.
	/// </summary>
	public Callback callbackScene;
	public delegate IEnumerator Callback();

	/// <summary>
	/// Holds the count of completed files, which is also the index of the next file to fetch.
	/// </summary>
	private int totalCount = 0;
	/// <summary>
	/// Holds the current file's progress, from 0 to 1.
	/// </summary>
	private float loadFile = 0f;

	private List<MasterDownloadModel> newDownloads = new List<MasterDownloadModel>();

	public static GameObject Create(GameObject parent, int depth = 10001)
	{
		GameObject obj = GameView.CreatePanel("Network/NetworkDownload", parent, depth);
		// The prefab must already carry this component, because it is fetched, not added.
		obj.GetComponent<NetworkDownloadAction>().Init();
		obj.GetComponent<NetworkDownloadAction>().UpdateUI();

		return obj;
	}

	private int maxCount { get { return newDownloads.Count; } }

	public void Init()
	{
		newDownloads = MasterDownloadModel.GetValidDownload();
		totalCount = 0;
		loadFile = 0f;
	}

	public void UpdateUI()
	{
		UpdateTotalGage();
		UpdateDownloadGage();
	}

	private void UpdateTotalGage()
	{
		var text = CustomGameObject.FindChild(Window, "TotalText");
		// With 3 files and 1 done, the label reads "1 / 3" and the bar shows 0.333. The bar stays
		// invisible until the first file completes.
		text.GetComponent<UILabel>().text = totalCount + " / " + maxCount;
		totalBar.alpha = totalCount > 0 ? 1 : 0;
		totalBar.value = (float)totalCount / (float)maxCount;
	}

	private void UpdateDownloadGage()
	{
		var text = CustomGameObject.FindChild(Window, "DownloadText");
		// Shows one decimal place: a loadFile of 0.456 shows "45.6%".
		text.GetComponent<UILabel>().text = (loadFile * 100).ToString("#0.0") + "%";
		downloadBar.alpha = (loadFile > 0f) ? 1 : 0;
		downloadBar.value = (loadFile * 100) / 100;
	}

	public void Play()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;

		loadFile = 0f;
		UpdateUI();

		StartCoroutine(Execute());
	}

	private void Replay()
	{
		loadFile = 0f;
		UpdateUI();

		StartCoroutine(Execute());
	}

	private IEnumerator Execute()
	{
		var masterDownload = newDownloads[totalCount];
		var www = new WWW(masterDownload.url);

		float timeOut = 300;

		while(!www.isDone && timeOut >= 0)
		{
			timeOut -= Time.deltaTime;
			loadFile = www.progress;
			UpdateDownloadGage();
			yield return null;
		}

		// The branches are checked in order: an exhausted budget, then a request error, then a
		// failed write. Only a clean, written file counts as done.
		if(timeOut <= 0)
		{
			TimeOut();
			yield return null;
		}
		else if(!string.IsNullOrEmpty(www.error))
		{
			Error(www.error);
			yield return null;
		}
		else if(!masterDownload.Write(www.bytes))
		{
			WriteError();
			yield return null;
		}
		else
		{
			loadFile = 1;
			totalCount++;
			UpdateUI();

			// Waits one frame so the completed bar can draw before Finished starts the next file
			// or ends the run.
			yield return null;
			Finished();
		}

		www.Dispose();
		www = null;

		yield break;
	}

	/// <summary>
	/// Once every file is done, background running and the sleep timeout are restored before the
	/// scene callback runs. Otherwise the next index is fetched.
	/// </summary>
	private void Finished()
	{
		if(totalCount >= maxCount)
		{
			Application.runInBackground = false;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			GameCore.instance.StartCoroutine(callbackScene());
			Destroy(gameObject);
		}
		else
		{
			Replay();
		}
	}

	private void TimeOut()
	{
		Application.runInBackground = false;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		GameCore.instance.ActiveClick(true);
		WarningAction.Create("タイムアウト", "タイムアウトしました。\n時間を置いてから再度お確かめください。", 5000);
	}

	private void Error(string result)
	{
		Debug.Log(result);
		Application.runInBackground = false;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		GameCore.instance.ActiveClick(true);
		WarningAction.Create("エラー", "接続に失敗しました。\n時間を置いてから再度お確かめください。", 5000);
	}

	private void WriteError()
	{
		Application.runInBackground = false;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		GameCore.instance.ActiveClick(true);
		WarningAction.Create("エラー", "ファイルの書き込みに失敗しました。\n不要なファイルを削除してから再度お確かめください。", 5000);
	}

	private GameObject Window { get { return CustomGameObject.FindChild(gameObject, "Window"); } }

	private GameObject TotalText { get { return CustomGameObject.FindChild(Window, "TotalText"); } }
	private GameObject DownloadText { get { return CustomGameObject.FindChild(Window, "DownloadText"); } }

	private UIProgressBar totalBar { get { return CustomGameObject.FindChild(Window, "TotalBar").GetComponent<UIProgressBar>(); } }
	private UIProgressBar downloadBar { get { return CustomGameObject.FindChild(Window, "DownloadBar").GetComponent<UIProgressBar>(); } }
}
