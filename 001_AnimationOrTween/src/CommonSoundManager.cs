/*
 * Keeps one persistent set of audio players for background music, sound effects and voice, each
 * looking clips up by AudioClip name in its own dictionary. Start keeps the object across scene
 * loads, begins loading the BgmResources and SeResources entries from Resources in coroutines, and
 * adds one music AudioSource plus the effect and voice source pools. Clips enter the dictionaries
 * through the Add*Clip methods, either synchronously or through LoadAsyncAsset. The Play methods
 * only sound clips that are already registered. The volume and mute setters clamp their values,
 * store them in the shared SoundVolume object and push them to every matching source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 共通のサウンドマネージャ
/// </summary>
public class CommonSoundManager : SingletonMonoBehaviour<CommonSoundManager> {
	/// <summary>
	/// Folder prefixes inside Resources; StartLoad prepends them to each preload entry, so an entry
	/// Title loads from SoundBGM/Title.
	/// </summary>
	protected const string BGM_PATH = "SoundBGM/";
	protected const string SE_PATH = "SoundSE/";

	/// <summary>
	/// Pool sizes: at most SE_SOURCE_MAX effects can sound at once, because PlaySE only uses an
	/// idle source.
	/// </summary>
	protected const int SE_SOURCE_MAX = 10;
	protected const int VOICE_SOURCE_MAX = 0;
	/// <summary>
	/// Soundを扱う音量の変数 0~1.0fの間です
	/// </summary>
	[System.Serializable]
	public class SoundVolume
	{
		/// <summary>
		/// Stored copy of the settings last applied through SetBgmVolume, SetSeVolume,
		/// SetVoiceVolume and SetMute.
		/// </summary>
		public bool Mute = false;
		public float BGM = 1f;
		public float Voice = 1f;
		public float SE = 1f;
		/// <summary>
		/// Resets the stored values only; the AudioSources keep their current volume and mute state
		/// until a setter runs.
		/// </summary>
		public void Init()
		{
			BGM = 1f; 
			Voice = 1f;
			SE = 1f;
			Mute = false;
		}
	}
	
	protected AudioSource BGMsource;
	protected AudioSource[] SEsources = new AudioSource[SE_SOURCE_MAX];
	protected AudioSource[] VoiceSources = new AudioSource[VOICE_SOURCE_MAX];
	
	/// <summary>
	/// Registered clips are keyed by AudioClip.name, not by load path, so SoundBGM/Title becomes
	/// key Title. StartLoad's skip check and RemoveSeDefault depend on list entries being equal to
	/// those names.
	/// </summary>
	protected Dictionary<string, AudioClip> BGM = new Dictionary<string, AudioClip>();
	protected Dictionary<string, AudioClip> SE = new Dictionary<string, AudioClip>();
	protected Dictionary<string, AudioClip> Voice = new Dictionary<string, AudioClip>();

	/// <summary>
	/// プリロード対象のBGMリソース
	/// </summary>
	public List<string> BgmResources = new List<string>();

	/// <summary>
	/// プリロード対象のSEリソース
	/// </summary>
	public List<string> SeResources = new List<string>();

	public SoundVolume volume = new SoundVolume();

	/// <summary>
	/// 初期化
	/// </summary>
	protected virtual void Start() {
		// Keeps the manager and its AudioSources alive across scene changes, so music carries on.
		DontDestroyOnLoad( gameObject );

		//AssetBundleの読み込み
		StartLoad();

		// Each AddComponent adds a separate AudioSource to this object; the music source loops by
		// default, and PlayBGM overrides loop on each call.
		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;
		for(int i=0; i<SEsources.Length; i++) {
			SEsources[i] = gameObject.AddComponent<AudioSource>();
		}
		for(int i=0; i<VoiceSources.Length; i++) {
			VoiceSources[i] = gameObject.AddComponent<AudioSource>();
		}
	}
	
	/// <summary>
	/// BGMの指定クリップ再生
	/// </summary>
	/// <param name="index"></param>
	public void PlayBGM(string index, bool isLoop = true) {
		if(!BGM.ContainsKey(index)) {
			return;// クリップが存在しない場合は鳴らしません
		}
		//2重再生は抑止
		if(BGMsource.clip == BGM[index]) {
			return;// すでに再生しています
		}
		BGMsource.Stop();
		BGMsource.clip = BGM[index];
		BGMsource.loop = isLoop;
		BGMsource.Play();
	}
	
	/// <summary>
	/// BGMの停止
	/// </summary>
	public void StopBGM() {
		BGMsource.Stop();
		BGMsource.clip = null;
	}
	
	/// <summary>
	/// BGMの除去
	/// </summary>
	/// <param name="index"></param>
	public void RemoveBGM(string index) {
		if(BGM.ContainsKey (index)) {
			BGM.Remove(index);
		}
	}

	public void RemoveNotNowBGM() {
	}
	
	/// <summary>
	/// AudioClipが実機で読み込めないのでこのメソッド
	/// </summary>
	/// <param name="ac"></param>
	/// <returns></returns>
	public bool AddBgmClip(AudioClip ac) {
		if(ac != null) {
			// Dictionary.Add throws ArgumentException when a clip with the same name is already
			// registered, so each name must be registered once or removed first.
			BGM.Add (ac.name, ac);
			return true;

		}
		return false;
	}
 
	
	/// <summary>
	/// AudioClipを登録します
	/// </summary>
	/// <param name="path"></param>
	/// <returns></returns>
	public bool AddBgmClip(string path) {
		if (string.IsNullOrEmpty (path)) {
			return false;
		}
		// The as cast yields null when the path is missing or holds an asset that is not a clip,
		// and the overload then returns false without registering anything.
		var ac = Resources.Load(path) as AudioClip;
		return AddBgmClip(ac); 
		
	}
 
	/// <summary>
	/// BGMの非同期読み込み
	/// </summary>
	/// <param name="path"></param>
	/// <returns></returns>
	public IEnumerator AddBgmClipLoadAsync(string path) {
		if(string.IsNullOrEmpty(path)) {
			yield return null;
		}
		
		// Waits for LoadAsyncAsset to finish, then registers whatever came back; a missing asset
		// ends as a false AddBgmClip result with nothing stored.
		yield return LoadAsyncAsset(path, (asset)=>{
			var ac = asset as AudioClip;
			AddBgmClip(ac);
		});
	}
	
	/// <summary>
	/// Seの指定クリップを再生
	/// </summary>
	/// <param name="index"></param>
	public void PlaySE(string index, bool isLoop = false) {
		AudioClip t_ac = null;
		// TryGetValue separates an unknown name, which returns silently, from a registered null
		// entry, which is logged.
		if(!SE.TryGetValue(index, out t_ac)) {
			return;// クリップが存在しない場合は鳴らしません
		}
		if(t_ac == null) {
			Debug.Log (index + "ファイルを再生できませんでした");
			return;//まだロードできていない場合 or 単純にnull
		}
		// Takes the first idle source in pool order; when all sources are busy the effect is
		// dropped rather than cutting off another one.
		foreach(var source in SEsources){
			if(source.isPlaying == false) {
				source.clip = t_ac;
				source.loop = isLoop;
				source.Play();
				break;
			}
		}
	}
	
	/// <summary>
	/// すべてのSEを止める
	/// </summary>
	public void StopSE() {
		foreach(var source in SEsources) {
			source.Stop();
			source.clip = null;
		}
	}
	
	/// <summary>
	/// SEの指定クリップを削除
	/// </summary>
	public void RemoveSe(string index) {
		if(SE.ContainsKey (index)) {
			SE.Remove(index);
		}
	}

	/**
	 * デフォルトのリソース以外を削除
	 */
	public void RemoveSeDefault() {
		// Copies the keys first, because removing entries while enumerating SE.Keys would
		// invalidate the enumerator, then strikes out the preload names. Example: keys Hit, Jump
		// and Coin with SeResources holding Hit removes Jump and Coin and leaves Hit.
		var hitKeys = new List<string>(SE.Keys);
		foreach(var resource in SeResources)
		{
			hitKeys.Remove(resource);
		}
		foreach(var hitKey in hitKeys)
		{
			RemoveSe(hitKey);
		}
	}
	
	public bool AddSeClip(AudioClip ac) {
		if(ac != null) {
			SE.Add (ac.name, ac);
			return true;
		}
		return false;
	}
	
	public bool AddSeClip(string path) {
		if (string.IsNullOrEmpty (path)) {
			return false;
		}
		var ac = Resources.Load(path) as AudioClip;
		return AddSeClip(ac);
	}
	
	public IEnumerator AddSeClipLoadAsync(string path) {
		if(string.IsNullOrEmpty(path)) {
			yield return null;
		}
		
		yield return LoadAsyncAsset(path, (asset)=>{
			var ac = asset as AudioClip;
			AddSeClip(ac);
		});
	}

	/// <summary>
	/// Voiceの指定クリップを再生
	/// </summary>
	/// <param name="index"></param>
	public void PlayVoice(string index) {
		if(!Voice.ContainsKey(index)) {
			return;// クリップが存在しない場合は鳴らしません
		}
		foreach(var source in VoiceSources){
			if(source.isPlaying == false) {
				source.clip = Voice[index];
				source.Play();
				break;
			}
		}
	}
	
	/// <summary>
	/// すべてのVoiceを止める
	/// </summary>
	public void StopVoice() {
		foreach(var source in VoiceSources) {
			source.Stop();
			source.clip = null;
		}
	}

	/// <summary>
	/// BGMのボリュームセット
	/// </summary>
	/// <param name="BgmVol"></param>
	public void SetBgmVolume(float BgmVol) {
		// Clamps to 0..1 (for example 1.4 becomes 1 and -0.2 becomes 0) before storing the value
		// and applying it to the single music source.
		BgmVol = Mathf.Clamp(BgmVol, 0, 1f);
		volume.BGM = BgmVol;
		BGMsource.volume = BgmVol;
	}
	
	/// <summary>
	/// SEのボリュームセット
	/// </summary>
	/// <param name="SeVol"></param>
	public void SetSeVolume(float SeVol) {
		SeVol = Mathf.Clamp(SeVol, 0, 1f);
		volume.SE = SeVol;
		// Sets every pooled effect source, including ones currently playing, so the change is
		// heard at once.
		foreach(var source in SEsources) {
			source.volume = SeVol;
		}
	}
	
	/// <summary>
	/// Voiceのボリュームセット
	/// </summary>
	/// <param name="VoiceVol"></param>
	public void SetVoiceVolume(float VoiceVol) {
		VoiceVol = Mathf.Clamp(VoiceVol, 0, 1f);
		volume.Voice = VoiceVol;
		foreach(var source in VoiceSources) {
			source.volume = VoiceVol;
		}
	}

	/// <summary>
	/// ボリュームのバランスを取る
	/// </summary>
	/// <param name="BGMVol"></param>
	/// <param name="SEVol"></param>
	/// <param name="VoiceVol"></param>
	public virtual void ChangeVolume(float BGMVol, float SEVol, float VoiceVol) {
		SetBgmVolume(BGMVol); 
		SetSeVolume(SEVol);
		SetVoiceVolume(VoiceVol);
	}

	/// <summary>
	/// ミュートの設定
	/// </summary>
	/// <param name="mute">If set to <c>true</c> mute.</param>
	public void SetMute(bool mute) {
		// Mute is separate from the stored volumes; unmuting restores sound at whatever volumes
		// the sources already had.
		volume.Mute = mute;
		BGMsource.mute = mute;
		
		foreach (var source in SEsources)
		{
			source.mute = mute;
		}
		foreach(var source in VoiceSources)
		{
			source.mute = mute;
		}
	}
	
	/// <summary>
	/// 現在BGMが鳴っているかの判定
	/// </summary>
	/// <returns></returns>
	public bool IsPlayingBGM() {
		return BGMsource.isPlaying;
	}

	/// <summary>
	/// プリロード対象のリソースを非同期で読み込み
	/// </summary>
	private void StartLoad() {

		// Skips names that are already registered, comparing the bare list entry rather than the
		// prefixed path. Each remaining entry gets its own coroutine, so loads overlap and may
		// finish in any order.
		for (int i = 0; i < BgmResources.Count; i++) {
			if (!BGM.ContainsKey (BgmResources[i])) {
				StartCoroutine (AddBgmClipLoadAsync (BGM_PATH + BgmResources[i]));
			}
		}
		
		for (int i = 0; i < SeResources.Count; i++) {
			if (!SE.ContainsKey (SeResources[i])) {
				StartCoroutine (AddSeClipLoadAsync (SE_PATH + SeResources[i]));
			}
		}
	}

	private IEnumerator LoadAsyncAsset(string path, System.Action<object> callBack) {
		ResourceRequest req = Resources.LoadAsync (path);
		// Polls once per frame until the request is done; req.asset is null when nothing exists at
		// the path.
		while (!req.isDone) {
			yield return null;
		}
		if (callBack != null) {
			callBack (req.asset);
		}
	}
}
