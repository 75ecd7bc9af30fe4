using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the FBI units: tells the buildings it touches, leaves once bribed down to no suspicion
/// (back to where it started, then gone), and is a Robert target while not leaving.
/// </summary>
public class FBI : MonoBehaviour, IRobertTarg {
	
	public float Suspicion = 1;
	public bool isLeaving;
	public List<FBIBriber> bribers = new List<FBIBriber>();
	
	protected Vector3 home;
	List<Building> touched = new List<Building>();
	
	public bool IsRobertTarg {
		get { return !isLeaving; }
	}
	
	public Vector3 Position {
		get { return transform.position; }
	}
	
	public GameObject Owner {
		get { return gameObject; }
	}
	
	protected virtual void Start () {
		home = transform.position;
	}
	
	protected virtual void Update () {
		if (Suspicion <= 0 && !isLeaving)
			Leave();
	}
	
	void Leave () {
		isLeaving = true;
		LeaveBribers();
		PathFinder pf = GetComponent<PathFinder>();
		if (pf != null)
			pf.GoTo(home);
	}
	
	void LeaveBribers () {
		foreach (FBIBriber b in bribers)
			if (b != null)
				b.RemoveFBI(this);
		bribers.Clear();
	}
	
	public void Caught () {
		Remove();
	}
	
	public void Remove () {
		LeaveBribers();
		foreach (Building b in touched)
			if (b != null)
				b.UnFBId(this);
		touched.Clear();
		Destroy(gameObject);
	}
	
	static Building BuildingOf (Transform t) {
		for (; t != null; t = t.parent) {
			Building b = t.GetComponent<Building>();
			if (b != null)
				return b;
		}
		return null;
	}
	
	protected void OnTriggerEnter (Collider other) {
		Building b = BuildingOf(other.transform);
		if (b != null && !isLeaving && !touched.Contains(b))
			Touch(b);
	}
	
	protected void OnTriggerExit (Collider other) {
		Building b = BuildingOf(other.transform);
		if (b != null && touched.Remove(b))
			b.UnFBId(this);
	}
	
	/// <summary>
	/// Tells the building of the contact; the helicopter goes through the building's side instead.
	/// </summary>
	protected virtual void Touch (Building b) {
		Investigate(b);
	}
	
	protected void Investigate (Building b) {
		touched.Add(b);
		b.FBId(this);
	}
	
	protected void OnFinishedPath () {
		if (isLeaving)
			Remove();
	}
}
