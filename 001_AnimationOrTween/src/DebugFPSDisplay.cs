/*
 * Measures frame rate and memory use and draws both as green text near the bottom-left corner, in
 * play mode and, when showEditer is set, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugFPSDisplay : MonoBehaviour {
  public bool show = true;
  public bool showEditer;
  private int frameCount = 0;
  private float prevTime = 0f;
  private float fpsCount = 0;
  private uint usedMemory = 0;

  void Start() {
    frameCount = 0;
    prevTime = 0.0f;
    fpsCount = 0;
  }

  void Update() {
    if(isNotShow()) {
        return;
    }
      
    ++frameCount;

    // Averages over windows of at least half a second of real time: 30 frames in 0.5 s gives 60
    // FPS. Memory is sampled only at these points.
    var time = Time.realtimeSinceStartup - prevTime;
    if (time >= 0.5f) {
      fpsCount = frameCount / time;
      frameCount = 0;
      prevTime = Time.realtimeSinceStartup;
      usedMemory = (uint)UsedMemorySize.GetUsedMemorySizeMB ();
    }
  }

  void OnGUI () {
    if(isNotShow()) {
        return;
    }

    int fontSizeBase = (int)(Screen.height * 0.032f) - 1;
    Rect rect = new Rect(10, Screen.height - (fontSizeBase * 2 + 5), Screen.width, Screen.height);

    GUIStyle style = new GUIStyle();
    style.fontSize = fontSizeBase;
    style.fontStyle = FontStyle.BoldAndItalic;
    style.normal.textColor = Color.green;
    string text = string.Format ("{0:f2}FPS\n{1} MB", fpsCount, usedMemory);
    GUI.Label (rect, text, style);
  }
  
  private bool isNotShow() {
      // && binds tighter than ||, so the display is hidden when show is off, or outside play mode
      // unless showEditer is set.
      return !this.show || !Application.isPlaying && !this.showEditer;
  }
}
