using UnityEngine;

/// <summary>
/// A plain-clothes agent walking a circle round its spawn point in the town.
/// </summary>
public class FBITown : FBI {
	
	public float patrolRadius = 10;
	public int patrolPoints = 6;
	
	protected override void Start () {
		base.Start();
		Vector3[] route = new Vector3[patrolPoints];
		for (int i = 0; i < patrolPoints; i++) {
			float a = i * 2 * Mathf.PI / patrolPoints;
			route[i] = home + new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * patrolRadius;
		}
		PathFinder pf = GetComponent<PathFinder>();
		pf.Init(route, true, pf.speed, 0);
		pf.StartWalk(false);
	}
}
