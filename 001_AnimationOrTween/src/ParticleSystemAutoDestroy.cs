/*
 * Destroys its GameObject after one duration when the attached particle system does not loop.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemAutoDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var ps = GetComponent<ParticleSystem>();
		if( !ps.loop ){
			Destroy(gameObject, ps.duration);
		}
	}
}
