/*
 * Turns toward a target that is picked at random from targets every 15 seconds, and eases its
 * rotation toward it each frame.
 */
using UnityEngine;

public class MonolithMothershipLight : MonoBehaviour {
	
	public GameObject[] targets;
	public GameObject target;
	
	void Awake () {
		InvokeRepeating("ChooseTarget", 0, 15);
	}
	
	void Update () {
		if (target) {
			Quaternion rot = Quaternion.LookRotation(target.transform.position - transform.position);
			// A factor of deltaTime*15 covers a share of the remaining angle each frame, so the
			// turn slows as it closes in.
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 15);
		}
	}
	
	void ChooseTarget () {
		target = targets[Random.Range(0, targets.Length)];
	}
}
