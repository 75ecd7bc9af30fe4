/*
 * Drives the player's van: selecting it outlines it and makes it the placing target, and each
 * placement sends it to that point, or queues the point as a waypoint while Shift is held.
 * Checkpoint trucks hold it for checkpointWaitTime seconds.
 */
using UnityEngine;

/// <summary>
/// The player's van: selecting it makes it the placing target, and each placement drives it there
/// (with Shift held, adds a waypoint).
/// </summary>
public class Abductor : Recruiter, ISelectable, IPlaceable {
	
	public float speed = 10;
	public float checkpointWaitTime = 5;
	PathFinder pathFinder;
	
	void Awake () {
		pathFinder = GetComponent<PathFinder>();
	}
	
	/// <summary>
	/// Speed is copied here rather than in Awake, so a value set right after AddComponent, as
	/// Level.Build does, still applies.
	/// </summary>
	void Start () {
		pathFinder.speed = speed;
	}
	
	public Vector3 BlueprintSize {
		get { return Vector3.one; }
	}
	
	public bool KeepPlacing {
		get { return true; }
	}
	
	public void Select () {
		PlayerInput.StartPlacing(this);
		Outline(1);
	}
	
	public void Deselect () {
		Outline(0);
	}
	
	void Outline (float alpha) {
		Color c = renderer.material.GetColor("_OutlineColor");
		c.a = alpha;
		renderer.material.SetColor("_OutlineColor", c);
	}
	
	public void Place (Vector3 pos) {
		if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			pathFinder.AddWaypoint(pos);
		else
			pathFinder.GoTo(pos);
	}
	
	public void ScriptedGoTo (Vector3 pos) {
		pathFinder.GoTo(pos);
	}
	
	public void GoHome () {
		pathFinder.GoTo(GameObject.Find("HQ").GetComponent<HQ>().spawnPos.position);
	}
	
	protected override void OnTriggerEnter (Collider other) {
		base.OnTriggerEnter(other);
		FBITruck truck = other.GetComponent<FBITruck>();
		// Only trucks of type Checkpoint pause the van; other trucks do not stop it.
		if (truck != null && truck.type == FBIToSpawn.Checkpoint)
			pathFinder.PauseFor(checkpointWaitTime);
	}
	
	void OnFinishedPath () {
	}
}
