using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps a target in view at the camera's own height and angle ("Follow", started by name), and
/// pans with the arrow keys, which ends the following.
/// </summary>
public class CamControls : MonoBehaviour {
	
	public float panSpeed = 30;
	public float followSpeed = 5;
	
	public void GoToTrans (Transform target) {
		StopCoroutine("Follow");
		StartCoroutine("Follow", target);
	}
	
	IEnumerator Follow (Transform target) {
		while (target != null) {
			Vector3 fwd = transform.forward;
			Vector3 dest = target.position - fwd * ((target.position.y - transform.position.y) / fwd.y);
			transform.position = Vector3.Lerp(transform.position, dest, Mathf.Min(1, followSpeed * Time.deltaTime));
			yield return 0;
		}
	}
	
	void Update () {
		Vector3 fwd = transform.forward;
		fwd.y = 0;
		Vector3 pan = Vector3.zero;
		if (Input.GetKey(KeyCode.LeftArrow)) pan -= transform.right;
		if (Input.GetKey(KeyCode.RightArrow)) pan += transform.right;
		if (Input.GetKey(KeyCode.UpArrow)) pan += fwd.normalized;
		if (Input.GetKey(KeyCode.DownArrow)) pan -= fwd.normalized;
		if (pan != Vector3.zero) {
			StopCoroutine("Follow");
			transform.Translate(pan * panSpeed * Time.deltaTime, Space.World);
		}
	}
}
