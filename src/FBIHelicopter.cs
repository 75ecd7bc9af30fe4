using UnityEngine;

/// <summary>
/// Flies straight to the barn, over the roads; buildings it touches investigate it through their
/// OnTriggerEntered.
/// </summary>
public class FBIHelicopter : FBI {
	
	public float speed = 10;
	Vector3 barn;
	
	protected override void Start () {
		base.Start();
		barn = GameObject.Find("HQ").transform.position;
	}
	
	protected override void Update () {
		base.Update();
		Vector3 dest = isLeaving ? home : barn;
		transform.position = Vector3.MoveTowards(transform.position, dest, speed * Time.deltaTime);
		if (isLeaving && transform.position == dest)
			Remove();
	}
	
	protected override void Touch (Building b) {
		b.SendMessage("OnTriggerEntered", transform);
	}
	
	public void InvestigateBuilding (Building b) {
		Investigate(b);
	}
}
