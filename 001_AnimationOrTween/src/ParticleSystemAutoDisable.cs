/*
 * Deactivates the particle system's GameObject each frame once the system stops playing or its
 * playback time reaches the start lifetime.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemAutoDisable : MonoBehaviour {

	private ParticleSystem particle;
    // Use this for initialization
	void Start () {
		particle = GetComponent<ParticleSystem>();
	}
	// Update is called once per frame
	void Update () {
		if (particle == null) return;
		if (particle.isPlaying) {
			float lifeTime = particle.startLifetime;
			float playingTime = particle.time;
			// The check compares against the start lifetime, not the duration. With a lifetime of
			// 2, a time of 2.0 deactivates the object.
			if (lifeTime <= playingTime) {
				particle.gameObject.SetActive(false);
			}
		} else {
			particle.gameObject.SetActive(false);
		}
	}
}
