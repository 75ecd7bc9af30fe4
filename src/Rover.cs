using UnityEngine;

/// <summary>
/// The Robert sentry: chases the nearest Robert target in range, catches it on reaching it, and
/// otherwise returns to its post.
/// </summary>
public class Rover : MonoBehaviour {
	
	public float range = 40;
	public float speed = 12;
	public float catchDist = 2;
	Vector3 post;
	
	void Start () {
		post = transform.position;
	}
	
	void Update () {
		IRobertTarg targ = null;
		float best = range;
		foreach (MonoBehaviour m in FindObjectsOfType(typeof(MonoBehaviour))) {
			IRobertTarg t = m as IRobertTarg;
			if (t == null || !t.IsRobertTarg)
				continue;
			float dist = Flat(t.Position - transform.position).magnitude;
			if (dist < best) {
				best = dist;
				targ = t;
			}
		}
		
		Vector3 dest = targ != null ? targ.Position : post;
		dest.y = post.y;
		transform.position = Vector3.MoveTowards(transform.position, dest, speed * Time.deltaTime);
		
		if (targ != null && Flat(targ.Position - transform.position).magnitude < catchDist)
			targ.Caught();
	}
	
	static Vector3 Flat (Vector3 v) {
		v.y = 0;
		return v;
	}
}
