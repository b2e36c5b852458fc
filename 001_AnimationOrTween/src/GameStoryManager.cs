/*
 * Plays a story by loading the GameStory scene additively, while the main UI, audio listener and
 * BGM are switched off. Update watches the scene count, and once the story scene is the only one
 * left, StopStory unloads it, turns the game back on and fires the end callback once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStoryManager : SingletonMonoBehaviour<GameStoryManager> 
{
	public	string	scenarioURL = "https://story.example/story/Sinario001/Boot.tsv";
	public	string	scenarioLabel = string.Empty;
	public	string	resourceURL = string.Empty;
	public	string	playerName = string.Empty;
	public	AudioListener	audioListener;
	public	UIRoot	uiRoot;
	public	bool	scenarioActived;

	public AsyncOperation addAsyncOpeation;

	private System.Action storyEndCallBack;

	private void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		
		// ChangeActive uses uiRoot without a null check, so a UIRoot is looked up here when none
		// was assigned.
		if (uiRoot == null)
		{
			uiRoot = GameObject.FindObjectOfType<UIRoot>();
		}
	}
	
	private void Update()
	{
		// A scene count of 1 or less while a story is active is taken to mean the additive story
		// scene has closed.
		if (scenarioActived && SceneManager.sceneCount <= 1)
		{
			StopStory();
		}
	}

	private void StopGameAll()
	{
		ChangeActive(false);
	}

	private void StartGameAll()
	{
		ChangeActive(true);
	}

	private void ChangeActive(bool active)
	{
		uiRoot.gameObject.SetActive(active);
		if (audioListener != null)
		{
			audioListener.enabled = active;
		}

		if (active) {
			SoundManager.Instance.PlayBGM (GameValue.bgmMenu);
		} else {
			SoundManager.Instance.StopBGM();
		}
	}
	
	public void PlayStory( string url, string label, string resourceURL )
	{
		scenarioURL = url;
		scenarioLabel = label;
		this.resourceURL = resourceURL;
		playerName = UserModel.myUser.displayName;
		PlayStory();
	}

	public void PlayStory()
	{
		StopGameAll();
		// The operation is kept so callers can follow the load's progress.
		addAsyncOpeation = SceneManager.LoadSceneAsync("GameStory", LoadSceneMode.Additive);
		scenarioActived = true;
		Debug.Log("ストーリー開始");
	}
	
	public void StopStory()
	{
		SceneManager.UnloadScene("GameStory");
		scenarioActived = false;
		StartGameAll();
		// The callback is cleared after it runs, so each callback set fires for at most one story
		// end.
		if (storyEndCallBack != null)
		{
			storyEndCallBack ();
			storyEndCallBack = null;
		}
		Debug.Log("ストーリー終了");
	}

	public void SetStoryEndCallBack( Action callBack )
	{
		storyEndCallBack = callBack;
	}
}
