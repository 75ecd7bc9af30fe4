/*
 * Keeps a particle emitter aimed at a target and sets particle lifetime to distance divided by
 * forward speed, so particles expire as they reach the target. The object destroys itself once the
 * target is gone.
 */
using UnityEngine;
using System.Collections;

public class ParticleFollow : MonoBehaviour {
	
	float zVel;
	float initMinEmission, initMaxEmission;
	public Transform toFollow;
	
	void Start () {
		zVel = particleEmitter.localVelocity.z;
		initMinEmission = particleEmitter.minEmission;
		initMaxEmission = particleEmitter.maxEmission;
	}
	
	void Update () {
		if (toFollow == null) {
			Destroy(gameObject);
			return;
		}
		transform.LookAt(toFollow);
		
		Vector3 dist = toFollow.position - transform.position;
		// Example: a target 30 units away with a local z velocity of 10 gives particles a 3-second
		// life.
		particleEmitter.minEnergy = dist.magnitude / zVel;
		particleEmitter.maxEnergy = particleEmitter.minEnergy;
	}
	
	public void Thin (bool isThin) {
		// Thinning cuts both emission rates to a third of the values saved in Start.
		particleEmitter.minEmission = isThin ? initMinEmission/3 : initMinEmission;
		particleEmitter.maxEmission = isThin ? initMaxEmission/3 : initMaxEmission;
	}
	
	public IEnumerator Pause () {
		particleEmitter.emit = false;
		yield return new WaitForSeconds(0.5f);
		particleEmitter.emit = true;
	}
}
