/*
 * Drives the TweenAlpha component on one GameObject. The constructor keeps the delay, duration and
 * from/to alpha values and copies them onto the component when it is present. The other methods
 * forward delay, finished callbacks, reset and play to that component.
 */
using UnityEngine;

public class AnimTweenAlpha {

  GameObject gameObject;
  float delay;
  float duration;
  float to;
  float from;

  public AnimTweenAlpha(GameObject gameObject, float delay, float duration, float to, float from) {
    this.gameObject = gameObject;
    this.delay = delay;
    this.duration = duration;
    this.to = to;
    this.from = from;

    if (tweenAlpha != null) {
      Init ();
    }
  }

  /// <summary>
  /// Looked up with GetComponent on every access, so any call after construction needs the
  /// component to be on the object.
  /// </summary>
  TweenAlpha tweenAlpha {
    get{ return gameObject.GetComponent<TweenAlpha> (); }
  }

  public void SetDelay(float delay){
    tweenAlpha.delay = delay;
  }

  public float GetDelay(){
    return tweenAlpha.delay;
  }

  public void SetCallback(EventDelegate callback){
    tweenAlpha.onFinished = new System.Collections.Generic.List<EventDelegate>();
    tweenAlpha.AddOnFinished(callback);
  }

  public void ResetCallback(){
    tweenAlpha.onFinished = new System.Collections.Generic.List<EventDelegate>();
  }

  public void Init()
  {
    tweenAlpha.delay = delay;
    tweenAlpha.duration = duration;
    tweenAlpha.to = to;
    tweenAlpha.from = from;
  }

  public void Reset(){
    tweenAlpha.ResetToBeginning();
  }

  public void Play(bool forward = true){
    tweenAlpha.Play(forward);
  }
}
