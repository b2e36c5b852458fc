/*
 * On each left-click or tap, spawns the tap effect prefab at the pointer's position expressed in
 * the panel's local space and destroys it when its scale tween ends.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour
{
  public string TapEffectPath = "Tap/TapEffect";
  public bool IsPlayTapEffect = true;
  [SerializeField]
  public Camera tapCamera;
  public GameObject panel;
  private GameObject prefab;

  private void Start()
  {
    this.prefab = Resources.Load<GameObject>("UI/Tap/TapEffect");
  }

  private void Update()
  {
    // Nothing is spawned until Init or the inspector supplies both the camera and the panel.
    if (!this.IsPlayTapEffect || (Object) this.tapCamera == (Object) null || (Object) this.panel == (Object) null || !Input.GetMouseButtonDown(0))
      return;
    Vector3 screenPoint = this.tapCamera.ScreenToWorldPoint(Input.mousePosition);
    Vector3 localPosition = this.panel.transform.InverseTransformPoint(screenPoint);
    GameObject gameObject = GameView.Copy(this.prefab, GameCore.instance.Front);
    gameObject.name = this.prefab.name;
    gameObject.transform.localPosition = localPosition;
    // The prefab must carry a TweenScale, whose duration sets how long the copy lives.
    float duration = gameObject.GetComponent<TweenScale>().duration;
    Object.Destroy((Object) gameObject, duration);
  }

  public void Init(Camera c, GameObject p)
  {
    this.tapCamera = c;
    this.panel = p;
  }

  public void onFinishedTweenScale()
  {
  }
}
