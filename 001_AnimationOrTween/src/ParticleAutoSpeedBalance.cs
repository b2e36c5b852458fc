/*
 * Each frame sets the particle playback speed to the inverse of Time.timeScale (timeScale 0.5
 * gives speed 2). When no ParticleSystem is assigned, it uses one found on the same object.
 */
using UnityEngine;

/**
 * パーティクルのスピードを困らないようにする
 * アタッチした際はscaleを調整
 * @class ParticleAutoSpeedBalance
 */
public class ParticleAutoSpeedBalance : MonoBehaviour {
    public ParticleSystem particleSystem;
    
    void Awake() {
      if(particleSystem == null) {
          particleSystem = gameObject.GetComponent<ParticleSystem>();
      }
    }

    void Update () {
      if(particleSystem == null) {
          return;
      }
      float speed = 1;
      float nowTimeScale = Time.timeScale;
      // A zero time scale keeps speed 1 instead of dividing by zero.
      if(CustomFloat.SafeEquals(nowTimeScale, 0)) {
          speed = 1;
      }
      else {
          speed = 1/nowTimeScale;
      }
      particleSystem.playbackSpeed = speed;
    }
}
