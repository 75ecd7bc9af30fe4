/*
 * Forwards trigger enter and exit upward as TriggerEntered and TriggerLeft messages with the other
 * transform, filtering by tag unless tagToCheck is empty.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {

	public string tagToCheck = string.Empty;
	
	void OnTriggerEnter(Collider other) {
		if (tagToCheck == string.Empty || other.CompareTag(tagToCheck))
			SendMessageUpwards("TriggerEntered", other.transform, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit(Collider other) {
		if (tagToCheck == string.Empty || other.CompareTag(tagToCheck))
			SendMessageUpwards("TriggerLeft", other.transform, SendMessageOptions.DontRequireReceiver);
	}
}
