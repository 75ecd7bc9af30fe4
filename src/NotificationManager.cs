/*
 * Creates notices and stacks them in the upper right of the screen. Static fields copy the prefab,
 * icons and bell assigned in the inspector, so the static NewNotify overloads can be called from
 * anywhere. Every overload funnels into the six-argument one, which builds the notice and adds it
 * to notes. A coroutine ticks about every half second: it plays each new notice's sound once,
 * lowers its life and slides it into its slot. Each pass removes at most one expired notice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotificationManager : MonoBehaviour {
	
	public static Texture2D[] notifyTex;
	public Texture2D[] notifyTex_;
	public static GameObject notePrefab;
	public GameObject notePrefab_;
	public static List<Notification> notes = new List<Notification>();
	
	public static AudioSource bellSound;
	public AudioSource bellSound_;
	public AudioClip fbiSound;
	
	/// <summary>
	/// notes is static and would otherwise carry notices over from the previous scene, so each
	/// level load starts a fresh list.
	/// </summary>
	void OnLevelWasLoaded () {
		notes = new List<Notification>();
	}
	
	void Start () {
		StartCoroutine("UpdateStack");
		// The static copies are only set here, so NewNotify depends on this Start having run.
		notePrefab = notePrefab_;
		notifyTex = notifyTex_;
		
		bellSound = bellSound_;
	}
	
	public static void NewNotify (NotifyIcon icon, string msg, Transform toFocus) {
		bool isFBI = icon == NotifyIcon.FBI || icon == NotifyIcon.FBILvlUp;
		
		// The enum value indexes notifyTex directly, so the array order must match NotifyIcon.
		NewNotify(notifyTex[(int)icon], msg, 15, toFocus, isFBI, false);
	}
	
	public static void NewNotify (NotifyIcon icon, string msg, int time = 15, Transform toFocus = null) {
		bool isFBI = icon == NotifyIcon.FBI || icon == NotifyIcon.FBILvlUp;
		
		NewNotify(notifyTex[(int)icon], msg, time, toFocus, isFBI, false);
	}
	
	public static void NewNotify (NotifyIcon icon, string msg, int time, Transform toFocus, bool toFlash) {
		bool isFBI = icon == NotifyIcon.FBI || icon == NotifyIcon.FBILvlUp;
		
		NewNotify(notifyTex[(int)icon], msg, time, toFocus, isFBI, toFlash);
	}
	
	public static void NewNotify (Texture2D icon, string msg, Transform toFocus, bool toFlash) {
		NewNotify(icon, msg, 15, toFocus, false, toFlash);
	}
	
	public static void NewNotify (Texture2D icon, string msg, int time, Transform toFocus, bool isFBI, bool toFlash) {
		Debug.Log(msg);
		GameObject newNote = Instantiate(notePrefab) as GameObject;
		
		Notification n = newNote.GetComponent<Notification>();
		n.icon.texture = icon;
		// Wraps the message at 36 characters per line.
		n.message.text = SplitString(msg, 36);
		n.life = time;
		n.ToFocus = toFocus;
		n.isFBI = isFBI;
		if (toFlash) n.StartCoroutine("Flash");
		
		// During the endgame, only notices with a lifetime of 31, 61 or 91 join the stack; the
		// others are created but never laid out or removed by the stack.
		if (!Endgame.endgameActive) {
			notes.Add(n);
		} else {
			if (time == 31 || time == 61 || time == 91)
				notes.Add(n);
		}
	}
	
	public static void ClearStack () {
		foreach (Notification n in notes)
			Destroy(n.gameObject);
		notes.Clear();
	}
	
	IEnumerator UpdateStack () {
		while (true) {
			if (notes.Count > 0) {
				int noteToDestroy = -1;
				for (int i = 0; i < notes.Count; i++) {
					Notification n = notes[i];
					// life counts passes of this loop, each at least half a second apart, so the
					// default 15 lasts roughly seven and a half seconds.
					if (n.life > 0) {
						if (n.playSound) {
							if (n.isFBI) {
								bellSound.PlayOneShot(fbiSound);
							} else {
								bellSound.Play();
							}
							n.playSound = false;
						}
						
						n.transform.parent = transform;
						n.life--;
						
						// Each slot sits 0.11 below the one above it: the first notice is at y
						// 0.80 and the third at 0.58.
						Vector3 dest = new Vector3(0.85f, 0.80f - i * 0.11f, 3.0f);
						n.SlideNow(dest);
						yield return 0;
					} else {
						noteToDestroy = i;
						// Expired notices slide up off screen; only the last expired index found
						// is destroyed this pass, and the rest go on later passes.
						Vector3 dest = new Vector3(0.85f, 2.0f, 0);
						n.SlideNow(dest);
					}
				}
				
				// The count check covers the list shrinking during the frame yields above, for
				// example through ClearStack.
				if (noteToDestroy > -1 && notes.Count > noteToDestroy) {
					Destroy(notes[noteToDestroy].gameObject);
					notes.RemoveAt(noteToDestroy);
				}
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Greedy word wrap where charsSoFar counts the current line plus one space per word: with a
	/// limit of 10, "aaaa bbbb cccc" reaches 4, then 9, then 14, so "cccc" starts a new line.
	/// </summary>
	static string SplitString (string toSplit, int maxChars) {
		string[] words = toSplit.Split(" ".ToCharArray());
		int i = 1;
		int charsSoFar = words[0].Length;
		string outputString = words[0];
		
		for (; i < words.Length; i++) {
			string s = words[i];
			charsSoFar += s.Length + 1;
			if (charsSoFar > maxChars) {
				outputString += "\n" + s;
				charsSoFar = s.Length;
			} else {
				outputString += " " + s;
			}
		}
		
		return outputString;
	}
}
