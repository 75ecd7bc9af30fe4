/*
 * Moves its object along routes from PathMaster. An endless FollowWaypoints loop takes queued
 * waypoints and asks PathMaster for a path to each one. It walks each path with WalkPath and
 * registers as a mover while busy, so PathMaster can call UpdatePath when buildings change.
 * WalkPath starts at the nearest path point, steps toward each point in 0.02 s increments, turns
 * over half a second and waits out any pause. OnFinishedPath is sent once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathFinder : MonoBehaviour {
	
	bool isWalkingPath;
	bool isCircular;
	Vector3[] pathPos;
	
	public float speed;
	float turnTime = 0.5f;
	float pathRad;
	int curPath;
	
	bool isPaused;
	
	int blockLayers;
	
	Queue<Vector3> waypoints;
	
	Vector3 curDest;
	
	void Awake () {
		// Bit mask of the Buildings layer, used by the raycasts in UpdatePath.
		blockLayers = 1 << LayerMask.NameToLayer("Buildings");
		
		waypoints = new Queue<Vector3>();
		StartCoroutine("FollowWaypoints");
	}
	
	public void Init (Vector3[] nWaypoints, bool nIsCircular, float nSpeed, float rad) {
		Init(nWaypoints, nIsCircular, nSpeed, rad, 0);
	}
	
	public void Init (Vector3[] nWaypoints, bool nIsCircular, float nSpeed, float rad, int nCurPath) {
		isCircular = nIsCircular;
		pathPos = nWaypoints;
		
		speed = nSpeed;
		pathRad = rad;
		curPath = nCurPath;
	}
	
	/// <summary>
	/// Walks the path set by Init, starting from whichever point is nearest.
	/// </summary>
	public void StartWalk (bool isReversed) {
		if (!isWalkingPath)
			StartCoroutine("WalkPath");
	}
	
	public void StopWalk () {
		if (isWalkingPath) {
			isWalkingPath = false;
			PathMaster.RemoveMover(this);
			StopCoroutine("WalkPath");
		}
	}
	
	public void PauseFor (float seconds) {
		if (seconds == 0)
			return;
		
		StartCoroutine(Pause(seconds));
	}
	
	IEnumerator Pause (float seconds) {
		isPaused = true;
		yield return new WaitForSeconds(seconds);
		isPaused = false;
	}
	
	public void GoTo (Vector3 dest) {
		// Both coroutines are stopped by name before the queue is reset, so the new destination
		// replaces any route in progress.
		StopCoroutine("WalkPath");
		StopCoroutine("FollowWaypoints");
		
		waypoints.Clear();
		waypoints.Enqueue(dest);
		StartCoroutine("FollowWaypoints");
	}
	
	public void AddWaypoint (Vector3 waypoint) {
		waypoints.Enqueue(waypoint);
	}
	
	IEnumerator FollowWaypoints () {
		while (true) {
			// Polls every 0.1 s until a waypoint arrives.
			if (waypoints.Count == 0) {
				while (waypoints.Count == 0) {
					yield return new WaitForSeconds(0.1f);
				}
			}
			
			PathMaster.AddMover(this);
			
			while (waypoints.Count > 0) {
				curDest = waypoints.Dequeue();
			
				List<Vector3> newPath = PathMaster.GetPathFrom(transform.position, curDest, pathRad);
			
				// A destination with no path is skipped, and the next waypoint is tried.
				if (newPath == null)
					continue;
				
				pathPos = newPath.ToArray();
				
				isCircular = false;
				curPath = 0;
			
				// Yielding the nested coroutine waits for WalkPath to finish, which for these
				// non-circular paths happens after the last point.
				yield return StartCoroutine("WalkPath");
			}
			
			PathMaster.RemoveMover(this);
			SendMessage("OnFinishedPath");
		}
	}
	
	IEnumerator WalkPath () {
		isWalkingPath = true;
		
		if (pathPos.Length == 0) yield break;
		
		// Starting from the closest point rather than index 0 avoids walking back to the start;
		// this overrides any curPath given to Init.
		float dist = float.PositiveInfinity;
		for (int i=0; i < pathPos.Length; i++) {
			float nDist = (pathPos[i] - transform.position).sqrMagnitude;
			if (nDist < dist) {
				dist = nDist;
				curPath = i;
			}
		}
		
		while (true) {			
			Vector3 toNext = pathPos[curPath] - transform.position;
			StartCoroutine(TurnTo(toNext));
			
			// A point counts as reached within about 1.41 units, since the squared threshold is 2.
			while (toNext.sqrMagnitude > 2f) {
				while (isPaused) yield return new WaitForSeconds(0.1f);
				
				toNext.y = 0;
				// Each step moves speed * 0.02 units every 0.02 s, roughly speed units per second,
				// along the direction flattened to the ground plane.
				transform.Translate(toNext.normalized * speed * 0.02f, Space.World);
				
				toNext = pathPos[curPath] - transform.position;
				
				yield return new WaitForSeconds(0.02f);
			}
			
			curPath++;
			if (curPath >= pathPos.Length) {
				if (isCircular)
					curPath = 0;
				else
					yield break;
			}
		}
		
	}
	
	public bool UpdatePath () {
		// Tests each remaining segment from the current point onward against buildings; a blocked
		// segment triggers a new path to curDest from the current position.
		for (int i=curPath; i < pathPos.Length-1; i++) {
			float dist = (pathPos[i + 1] - pathPos[i]).magnitude;
			Ray dir = new Ray(pathPos[i], pathPos[i + 1] - pathPos[i]);
			
			if (Physics.Raycast(dir, dist, blockLayers)) {
				StopCoroutine("WalkPath");
				
				List<Vector3> newPath = PathMaster.GetPathFrom(transform.position, curDest);
				
				// Returning true tells NodesChanged that no path exists, so it stops this mover.
				if (newPath == null)
					return true;
				
				pathPos = newPath.ToArray();
				StartCoroutine("WalkPath");
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Interpolates between the rotation and target captured at the start, updating every 0.03 s,
	/// so it can end slightly short of targ.
	/// </summary>
	IEnumerator TurnTo (Vector3 dir) {
		dir.y = 0;
		float startTime = Time.time;
		Quaternion init = transform.rotation;
		Quaternion targ = Quaternion.LookRotation(dir);
		while (Time.time - startTime < turnTime) {
			transform.rotation = Quaternion.Slerp(init, targ, (Time.time - startTime) / turnTime);
			yield return new WaitForSeconds(0.03f);
		}
	}
}
