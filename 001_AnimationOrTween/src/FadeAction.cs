/*
 * Puts a fade panel over a parent and drives the alpha of its Tex child through a wrapped
 * AnimTweenAlpha. Play picks the completion callback from the direction. A forward fade sets
 * isComplete, and a reverse fade destroys the panel one frame after it finishes. Both factories
 * name the object FADE_NAME and differ only in the prefab they load.
 */
using UnityEngine;
using System.Collections;

public class FadeAction : CommonAction {

	/// <summary>
	/// アルファ変化処理
	/// </summary>
	public AnimTweenAlpha animTweenAlpha;
	public bool is_complete = false;
	
	/// <summary>
	/// The new modifier hides a base member of the same name. Both factories give the created
	/// object this name.
	/// </summary>
	public static new string FADE_NAME = "FadeFadeFade";
	/// <summary>
	/// フェード用クラス作成関数
	/// </summary>
	/// <param name="parent">親となるオブジェクト</param>
	/// <param name="depth">深度値</param>
	/// <param name="time">変化時間</param>
	public static FadeAction Create(GameObject parent, int depth = 9000, float time = 0.1f){
		GameObject fade = GameView.CreatePanel("Fade/Fade", parent, depth);
		FadeAction fadeComp = fade.GetComponent<FadeAction>();
		fadeComp.animTweenAlpha = new AnimTweenAlpha(CustomGameObject.FindChild(fade, "Tex"), 0.0f, time, 1.0f, 0.0f);
		fadeComp.SetName(FADE_NAME);
		return fadeComp;
	}

	public static FadeAction CreateForWhite(GameObject parent, int depth = 9000, float time = 0.1f){
		GameObject fade = GameView.CreatePanel("Fade/FadeW", parent, depth);
		FadeAction fadeComp = fade.GetComponent<FadeAction>();
		fadeComp.animTweenAlpha = new AnimTweenAlpha(CustomGameObject.FindChild(fade, "Tex"), 0.0f, time, 1.0f, 0.0f);
		fadeComp.SetName(FADE_NAME);
		return fadeComp;
	}

	public bool isComplete{
		get{ 
			return is_complete;
		}
	}

	/// <summary>
	/// ここからAnimTweenAlphaのラップメソッドです。
	/// </summary>
	public void Reset(){
		animTweenAlpha.Reset();
	}
	
	public void Play(bool forward = true){
		StartCoroutine(_Play(forward));
	}
	
	/// <summary>
	/// The callback is attached one frame after Play, and the tween starts a frame after that.
	/// isComplete stays false for at least those frames.
	/// </summary>
	IEnumerator _Play(bool forward = true){
		yield return null;
		if(forward){
			EventDelegate eventDel = new EventDelegate(CallbackToPlayback);
			animTweenAlpha.SetCallback(eventDel);
		}else{
			EventDelegate eventDel = new EventDelegate(CallbackToReversePlayback);
			animTweenAlpha.SetCallback(eventDel);
		}
		yield return null;
		animTweenAlpha.Play(forward);
	}
	
	/// <summary>
	/// 再生で呼ばれるコールバックメソッドです。
	/// </summary>
	void CallbackToPlayback(){
		is_complete = true;
	}

	/// <summary>
	/// 逆再生で呼ばれるコールバックメソッドです。
	/// </summary>
	void CallbackToReversePlayback(){
		// Deletion is put off by one frame after the reverse tween ends, rather than destroying
		// inside the callback.
		StartCoroutine(EndDelete());
	}

	IEnumerator EndDelete(){
		yield return null;
		Destroy(gameObject);
	}
	
	public void SetRenderQueue(int que, UIPanel.RenderQueue renderQue = UIPanel.RenderQueue.StartAt){
		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null){
			panel.renderQueue = renderQue;
			// Nothing happens if the object has no UIPanel.
			panel.startingRenderQueue = que;
		}
	}
	
	public void SetName(string name){
		this.name = name;
	}
}
