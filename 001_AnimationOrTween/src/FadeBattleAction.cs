/*
 * Builds the full-screen fade panel shown between battle phases and plays two alpha tweens over
 * it, one on the "Main" child and one on the "Tex" child. Create must run first, because it makes
 * both tweens and fills in the text through UpdateUI. A forward Play only sets isComplete when the
 * Main tween finishes. A reverse Play moves the end callback onto the Tex tween, and the panel
 * destroys itself when that tween ends.
 */
using System.Collections;
using UnityEngine;

public class FadeBattleAction : CommonAction {
  public AnimTweenAlpha animTweenAlpha;
  public AnimTweenAlpha animTweenAlpha2;

  private bool is_complete = false;

  /// <summary>
  /// Attaches this component to a new panel at the given depth and builds one tween for each of the
  /// two children before UpdateUI runs.
  /// </summary>
  public static GameObject Create(GameObject parent, int depth = 9000) {
    GameObject obj = GameView.CreatePanel("Fade/FadeBattle", parent, depth);
    obj.AddComponent<FadeBattleAction>();

    obj.GetComponent<FadeBattleAction>().animTweenAlpha2 =
        new AnimTweenAlpha(CustomGameObject.FindChild(obj, "Tex"), 0.0f, 0.5f, 1f, 0.0f);
    obj.GetComponent<FadeBattleAction>().animTweenAlpha = new AnimTweenAlpha(
        CustomGameObject.FindChild(obj, "Main"), 0.5f, 0.5f, 1f, 0.0f);

    // The Main child's panel is drawn one step above the root panel: a depth of 9000 gives Main
    // 9001.
    CustomGameObject.FindChild(obj, "Main").GetComponent<UIPanel>().depth = depth + 1;

    obj.GetComponent<FadeBattleAction>().UpdateUI();

    return obj;
  }

  /// <summary>
  /// Outside the boss phase, shows the phase text from BaseGameBattle.displayFadePhase and hides
  /// the warning. In the boss phase it swaps them and stops the background music.
  /// </summary>
  public void UpdateUI() {
    if (!BaseGameBattle.isBossPhase) {
      CustomGameObject
          .FindChild(this.gameObject, "Main/Text")
          .SetActive(true);
      CustomGameObject
          .FindChild(this.gameObject, "Main/Text")
          .GetComponent<UILabel>()
          .text = BaseGameBattle.displayFadePhase;
      CustomGameObject
          .FindChild(this.gameObject, "Main/Warning")
          .SetActive(false);
    } else {
      CustomGameObject
          .FindChild(this.gameObject, "Main/Text")
          .SetActive(false);
      CustomGameObject
          .FindChild(this.gameObject, "Main/Warning")
          .SetActive(true);
      SoundManager.Instance.StopBGM();
    }
  }

  public bool isComplete {
    get { return this.is_complete; }
  }

  /// <summary>
  /// Only the Main tween is reset; the Tex tween keeps its state.
  /// </summary>
  public void Reset() {
    this.animTweenAlpha.Reset();
  }

  public void Play(bool forward = true) {
    StartCoroutine(this._Play(forward));
  }

  /// <summary>
  /// Waits one frame before turning the object on, then another frame before playing, so the
  /// callbacks and delays are in place before either tween starts.
  /// </summary>
  private IEnumerator _Play(bool forward = true) {
    yield return null;
    this.gameObject.SetActive(true);
    if (forward) {
      EventDelegate eventDel =
          new EventDelegate(new EventDelegate.Callback(
              this.CallbackToPlayback));
      this.animTweenAlpha.SetCallback(eventDel);
    } else {
      EventDelegate eventDel =
          new EventDelegate(new EventDelegate.Callback(
              this.CallbackToReversePlayback));
      this.animTweenAlpha2.SetCallback(eventDel);
      this.animTweenAlpha2.SetDelay(this.animTweenAlpha.GetDelay());
      this.animTweenAlpha.SetDelay(0.0f);
      this.animTweenAlpha.ResetCallback();
    }
    yield return null;
    this.animTweenAlpha.Play(forward);
    this.animTweenAlpha2.Play(forward);
  }

  private void CallbackToPlayback() {
    this.is_complete = true;
  }

  private void CallbackToReversePlayback() {
    StartCoroutine(this.EndDelete());
  }

  /// <summary>
  /// The destroy waits until the next frame instead of running inside the tween's own end callback.
  /// </summary>
  private IEnumerator EndDelete() {
    yield return null;
    GameObject.Destroy(this.gameObject);
  }
}
