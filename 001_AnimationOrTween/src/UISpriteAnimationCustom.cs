using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アトラス内の namePrefix で始まるスプライトを framesPerSecond で順に表示する。
/// ループしない場合は最後のコマの後に callback を呼び、endDelete なら自身を破棄する
/// </summary>
public class UISpriteAnimationCustom : UISpriteAnimation
{
	public int framesPerSecond = 30;
	public bool loop = true;
	public bool snap = true;
	public bool endDelete = false;
	public GameCore.Callback callback;

	private string prefix = string.Empty;
	private bool playing = true;
	private float delta;
	private int index;
	private UISprite sprite;
	private List<string> names = new List<string>();

	public string namePrefix {
		get { return prefix; }
		set { if (prefix != value) { prefix = value; Rebuild(); } }
	}

	public bool isPlaying { get { return playing; } }

	public void Play()
	{
		if (names.Count == 0) Rebuild();
		if (!playing) { index = 0; delta = 0f; }
		playing = true;
	}

	/// <summary>
	/// コマ名の番号を数値として並べ直す（eff_2 が eff_10 より前）
	/// </summary>
	public void CastNumber()
	{
		Rebuild();
		names.Sort((a, b) => Number(a).CompareTo(Number(b)));
	}

	void Start()
	{
		if (names.Count == 0) Rebuild();
	}

	void Update()
	{
		if (!playing || framesPerSecond <= 0) return;
		delta += RealTime.deltaTime;
		float rate = 1f / framesPerSecond;
		while (playing && delta >= rate) {
			delta -= rate;
			if (++index >= names.Count) {
				if (loop && names.Count > 0) {
					index = 0;
				} else {
					Finish();
					return;
				}
			}
			sprite.spriteName = names[index];
			if (snap) sprite.MakePixelPerfect();
		}
	}

	private void Finish()
	{
		playing = false;
		if (callback != null) callback();
		if (endDelete) Destroy(gameObject);
	}

	private void Rebuild()
	{
		if (sprite == null) sprite = GetComponent<UISprite>();
		names.Clear();
		if (sprite == null || sprite.atlas == null) return;
		foreach (UISpriteData data in sprite.atlas.spriteList) {
			if (data.name.StartsWith(prefix)) names.Add(data.name);
		}
		names.Sort();
	}

	private int Number(string name)
	{
		int n;
		return int.TryParse(name.Substring(prefix.Length), out n) ? n : 0;
	}
}
