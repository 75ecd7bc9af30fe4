/*
 * A single on-screen notice that pairs an icon with a message. The manager slides it into place
 * and decrements its life each pass. It can flash, and when it is given a focus transform, a click
 * on it moves the camera there. playSound and isFBI decide which sound the manager plays for it
 * once.
 */
using UnityEngine;
using System.Collections;

public class Notification : MonoBehaviour {
	
	private bool isFocusable;
	private CamControls cam;
	private Transform toFocus;
	public GUITexture icon;
	public GUIText message;
	public int life = 8;
	public bool playSound = true;
	
	private PlayerInput player;
	public bool isFBI;
	
	/// <summary>
	/// Write-only; a null value is ignored, so the notice stays unclickable unless it gets a real
	/// transform.
	/// </summary>
	public Transform ToFocus {
		set {
			if (value != null) {
				toFocus = value;
				isFocusable = true;
			}
		}
	}
	
	void Awake () {
		cam = Camera.main.GetComponent<CamControls>();
		player = Camera.main.GetComponent<PlayerInput>();
	}
	
	public void SlideNow (Vector3 destination) {
		StartCoroutine(Slide(destination));
	}
	
	public IEnumerator Slide (Vector3 destination) {
		
		
		float t = 0;
		Vector3 tp = transform.position;
		
		while (t < 1) {
			yield return null;
			// Dividing deltaTime by 0.5 makes the slide take half a second.
			t += Time.deltaTime / 0.5f;
			transform.position = Vector3.Lerp(tp, destination, t);
		}
		
		transform.position = destination;
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0) && isFocusable) {
			// A hit on either the background texture or the icon counts as a click on the notice.
			if (guiTexture.HitTest(Input.mousePosition) || icon.HitTest(Input.mousePosition)) {
				player.StartCoroutine("BlockInput");
				cam.GoToTrans(toFocus);
			}
		}
	}
	
	/// <summary>
	/// Blinks the background four times, hiding it and then restoring it for half a second each,
	/// for about four seconds in total, and ends on the original colour.
	/// </summary>
	public IEnumerator Flash () {
		Color initCol = guiTexture.color;
		guiTexture.color = new Color(0,0,0,0);
		yield return new WaitForSeconds(0.5f);
		guiTexture.color = initCol;
		yield return new WaitForSeconds(0.5f);
		guiTexture.color = new Color(0,0,0,0);
		yield return new WaitForSeconds(0.5f);
		guiTexture.color = initCol;
		yield return new WaitForSeconds(0.5f);
		guiTexture.color = new Color(0,0,0,0);
		yield return new WaitForSeconds(0.5f);
		guiTexture.color = initCol;
		yield return new WaitForSeconds(0.5f);
		guiTexture.color = new Color(0,0,0,0);
		yield return new WaitForSeconds(0.5f);
		guiTexture.color = initCol;
	}
}
