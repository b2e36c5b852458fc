/*
 * Runs an ADV story in the Utage engine and closes its scene when the story ends. On Start it
 * clears cached Bytes, Text and Csv asset files and, when GameStoryManager.Instance exists, copies
 * the scenario URL, start label, resource URL and player name from it, passing both URLs to the
 * AdvEngineStarter. It then finds the main-game and load-wait UI under the ADV UI object.
 * JumpScenario applies sound and window settings from the user's options, sets the player_name
 * parameter and jumps to the start label. It then shows the main-game UI and starts a coroutine
 * that unloads the GameStory scene once the scenario ends. Start must run before JumpScenario,
 * because the main-game UI reference is only assigned in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utage;

/// <summary>
/// ADVマネージャ
/// </summary>
public class AdvManager : MonoBehaviour
{
    /// <summary>
    /// ADVエンジン
    /// </summary>
    [SerializeField]
    private AdvEngine engine;

    /// <summary>
    /// ADV UIの参照
    /// </summary>
    [SerializeField]
    private GameObject advUI;

    /// <summary>
    /// ADV用Config
    /// </summary>
    private AdvConfig advConfigObject;

    /// <summary>
    /// ストーリー実行環境を作成するクラス
    /// </summary>
    [SerializeField]
    private AdvEngineStarter advEngineStarter;

    /// <summary>
    /// Both UI references stay null until Start assigns them; the read-only properties below return
    /// them without any lookup.
    /// </summary>
    private UtageUguiLoadWait  utageUguiLoadWait ;
    private UtageUguiMainGame  utageUguiMainGame ;

    /// <summary>
    /// Default values, used as they are when no GameStoryManager instance exists at Start.
    /// </summary>
    public string scenarioURL = "https://story.example/story/Sinario001/Boot.tsv";
    public string startScenarioLabel = "Start2";
    public string resourceURL = string.Empty;
    public string playerName = string.Empty;

    private AdvEngine AdvEngine
    {
        // Lazy lookup: when no engine was assigned in the inspector, the first read searches the
        // scene once and caches the result in the field.
        get { if (engine == null) engine = FindObjectOfType<AdvEngine>(); return engine; }
    }
    
    private GameObject AdvUI
    {
        // With no inspector reference, this falls back to the GameObject that carries the
        // AdvEngine component.
        get { if (advUI == null) advUI = FindObjectOfType<AdvEngine>().gameObject; return advUI; }
    }

    private AdvConfig AdvConfigObject
    {
        // AdvConfig is read from the engine's own GameObject, so this can be null when that object
        // has no AdvConfig; SetADVConfigData checks for that.
        get { if (advConfigObject == null) advConfigObject = AdvEngine.GetComponent<AdvConfig>(); return advConfigObject; }
    }

    private AdvEngineStarter AdvEngineStarter
    {
        get { if (advEngineStarter == null) advEngineStarter = FindObjectOfType<AdvEngineStarter>(); return advEngineStarter; }
    }

    private UtageUguiLoadWait UtageUguiLoadWait {
        get { return utageUguiLoadWait; }
    }

    private UtageUguiMainGame UtageUguiMainGame {
        get { return utageUguiMainGame; }
    }

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    private void Start()
    {
        AssetFileManager.DeleteCacheFileAll(AssetFileType.Bytes);
        AssetFileManager.DeleteCacheFileAll(AssetFileType.Text);
        AssetFileManager.DeleteCacheFileAll(AssetFileType.Csv);

        // Without a GameStoryManager, the field values stay as set and the starter's URLs are left
        // untouched.
        if (GameStoryManager.Instance != null)
        {
            scenarioURL = GameStoryManager.Instance.scenarioURL;
            startScenarioLabel = GameStoryManager.Instance.scenarioLabel;
            resourceURL = GameStoryManager.Instance.resourceURL;
            playerName = GameStoryManager.Instance.playerName;

            AdvEngineStarter.UrlScenarioData = scenarioURL;
            AdvEngineStarter.ResourceDir = resourceURL;
        }

        // 自分のAdvUIからUtageUguiMainGameとUtageUguiLoadWaitを子階層から探して格納
        // AdvEngineStarterがAwakeで作った物を探すのでAwakeではなくStartで取得
        utageUguiMainGame = AdvUI.gameObject.GetComponentInChildren<UtageUguiMainGame>(true);
        // The true argument makes the search include inactive children, so these are found even
        // while the UI is hidden.
        utageUguiLoadWait = AdvUI.gameObject.GetComponentInChildren<UtageUguiLoadWait>(true);
    }


    /// <summary>
    /// Needs Start to have run first; before that UtageUguiMainGame is null and the SetActive call
    /// below throws.
    /// </summary>
    public void JumpScenario() {
        SetADVConfigData();
        // 名前変数流し込み
        AdvEngine.Param.TrySetParameter("player_name", playerName);
        // Advへジャンプ
        AdvEngine.JumpScenario(startScenarioLabel);

        // UtageUguiMainGameを確実に表示させるために１フレーム処理を行います
        ((Component)this.UtageUguiMainGame).gameObject.SetActive(true);
        // The coroutine is what links the end of the scenario to unloading the scene.
        StartCoroutine(WaitStory());
    }

    private IEnumerator WaitStory()
    {
    	// Polls once per frame until the engine reports that the scenario has ended.
    	while(!AdvEngine.IsEndScenario){
        	yield return null;
    	}
    	StopProcess();
    }
    /// <summary>
    /// サーバーからファイルのダウンロードをスタート
    /// </summary>
    private void StartDownLoad() {
        //Scenario取ってくるので管理クラス更新
        if (UtageUguiLoadWait == null || advEngineStarter == null) {
            // This checks the serialized field, not the lazy property, so a missing inspector
            // reference returns here without a scene search.
            return;
        }

        // Both scenario data and resources are switched to server loading before the URLs are
        // assigned.
        advEngineStarter.ScenarioDataLoadType = AdvEngineStarter.LoadType.Server;
        advEngineStarter.ResourceLoadType = AdvEngineStarter.LoadType.Server;
        advEngineStarter.UrlScenarioData = scenarioURL;
        advEngineStarter.ResourceDir = resourceURL;

        // A started engine only loads the chapter at scenarioURL; otherwise the load-wait UI is
        // shown and a full load begins.
        if(AdvEngine.IsStarted){
            //開始済みなら指定のシナリオだけロードする
            UtageUguiLoadWait.LoadCapter(scenarioURL, -1); 
        } else {        
            //非同期でロードを開始
            ((Component)this.UtageUguiLoadWait).gameObject.SetActive(true);
            UtageUguiLoadWait.OnLoad();
        }
    }

    /// <summary>
    /// ADVを止める
    /// </summary>
    public void StopProcess()
    {
    	// Stopping is done only by unloading the scene named GameStory.
    	SceneManager.UnloadScene("GameStory");
    }

    /// <summary>
    /// ADVのBGM・SEの音量設定処理
    /// </summary>
    public void SetADVConfigData()
    {
        // BGM音量の取得 (値は0 or 1)
        float bgm = (UserModel.myUser.optionBgmOff <= 0) ?  1.0f : 0.0f;
        // SE音量の取得 (値は0 or 1)
        float se  = (UserModel.myUser.optionSeOff  <= 0) ?  1.0f : 0.0f;

        // Option flags map to full or zero volume: optionBgmOff 0 gives bgm 1.0, and optionBgmOff
        // 1 gives 0.0.
        if (AdvConfigObject != null)
        {
            AdvConfigObject.BgmVolume = bgm;    // BGM音量設定
            AdvConfigObject.SeVolume = se;      // SE音量設定
            AdvConfigObject.MessageWindowTransparency = 0.0f;   // 常に不透明
            AdvConfigObject.IsSkip = false;     // Skip自動再生を強制的にoffにする
        }
    }
}
