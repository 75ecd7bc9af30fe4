using UnityEngine;

/// <summary>
/// Carries up to capacity citizens and hands them to Logic at a drop-off.
/// </summary>
public class Recruiter : MonoBehaviour {
	
	public int capacity = 3;
	public int passengers;
	
	protected virtual void OnTriggerEnter (Collider other) {
		if (passengers < capacity && other.CompareTag("Citizen")) {
			passengers++;
			other.GetComponent<Citizen>().Abducted();
		}
	}
	
	/// <summary>
	/// Those Logic has no beds for stay aboard.
	/// </summary>
	public void DropOff () {
		if (passengers > 0)
			passengers = Logic.AddFollowers(passengers);
	}
}
