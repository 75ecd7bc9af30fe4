/*
 * Polls once a second until at least three monoliths are counted, then runs a timed climax
 * sequence: camera shake, dimming the environment light, swapping the music, sliding a countdown
 * clock into view and ticking it down. The countdown raises stage flags at half and at a quarter
 * of its length. The second stage switches on the mothership lights and the monolith beams. When
 * time runs out, control passes to the ending. The static climaxing flag is reset in Start and
 * keeps the sequence from starting twice.
 */
using UnityEngine;
using System.Collections;

public class MonolithClimax : MonoBehaviour {
	
	Transform doomsdayClock;
	public Vector3 end;
	GUIText clock;
	float timeLeft;
	/// <summary>
	/// Countdown length in seconds, and the stage thresholds are fractions of it: 150 puts stage
	/// two at 75 seconds left and stage three at 37.5.
	/// </summary>
	float timeLength = 150;
	bool stage2;
	bool stage3;
	
	public Light envLight;
	public float originalLight;
	
	/// <summary>
	/// Static so other scripts can read whether the climax is running; Start resets it because a
	/// static keeps its value across scene loads.
	/// </summary>
	public static bool climaxing = false;
	
	MonolithMothershipLight mothershipLight;
	Light buildingLight;
	
	public Transform music;
	
	void Start () {
		climaxing = false;
		InvokeRepeating("WaitForMonoliths", 0, 1.0f);
		doomsdayClock = transform.Find("VictoryTimer");
		clock = transform.Find("VictoryTimer/Clock").guiText;
		mothershipLight = transform.Find("MothershipLight").GetComponent<MonolithMothershipLight>();
		buildingLight = transform.Find("MothershipLight/BuildingLight").light;
	}
	
	void WaitForMonoliths () {
		// InvokeRepeating keeps calling this every second, so the climaxing check is what makes
		// the body run only once.
		if (Logic.monolithCount >= 3 && !climaxing) {
			NotificationManager.NewNotify(NotifyIcon.Advisor, "BLESSED is Our Family! The Monoliths laugh with us! Now we must simply protect the Barn, Father!", mothershipLight.targets[0].transform);
			Wonder.isValid = false;
			climaxing = true;
			Climax();
		}
	}
	
	void Climax () {
		// timeLeft holds an absolute end time rather than a duration; Timer subtracts Time.time
		// from it to get the seconds remaining.
		timeLeft = Time.time + timeLength;
		
		if (GameObject.Find("Intro").GetComponent<IntroTutorial>().skipTutorial) {
			// With the tutorial skipped the countdown lasts 5 seconds, so on the first tick both
			// the 75 and 37.5 thresholds are already passed and both stages fire in the same
			// frame.
			timeLeft = Time.time + 5;
		}
		GameObject.Find("LogicGUI").GetComponent<ScenarioScript>().Climax();
		
		music.audio.Stop();
		audio.Play();
		
		StartCoroutine("ClimaxShake");
		StartCoroutine(MoodLighting());
		
		StartCoroutine(Timer());
		StartCoroutine(SlideItOut());
	}
	
	/// <summary>
	/// Nudges the main camera sideways by a sine of time every 0.05 s with no end; each offset is
	/// added to the current position rather than to a fixed origin.
	/// </summary>
	IEnumerator ClimaxShake () {
		while (true) {
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + Mathf.Sin(Time.time * 500.0f) * 0.5f, Camera.main.transform.position.y, Camera.main.transform.position.z);
			
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	IEnumerator Timer () {
		yield return 0;
		
		while (Time.time < timeLeft) {
			float t = timeLeft - Time.time;
			
			if (t < timeLength/2 && !stage2) {
				doomsdayClock.audio.Play();
				stage2 = true;
			}
			if (t < timeLength/4 && !stage3) {
				clock.audio.Play();
				mothershipLight.light.enabled = true;
				buildingLight.enabled = true;
				TurnOnMonolithBeams();
				stage3 = true;
			}
			
			int minutes = Mathf.FloorToInt(t / 60.0f);
			int seconds = Mathf.FloorToInt(t % 60.0f);
			// Worked example: t = 83.456 gives minutes 1, seconds 23 and fraction 45 (hundredths),
			// shown as 01:23:45.
			int fraction = Mathf.FloorToInt((t * 100) % 100);
			clock.text = minutes.ToString("d2") + ":" + seconds.ToString("d2") + ":" + fraction.ToString("d2");
			yield return 0;
		}
		
		// After the countdown ends, the clock moves up two units and the ending starts with true.
		doomsdayClock.transform.Translate(0, 2, 0);
		
		GameObject.FindWithTag("End").GetComponent<Endgame>().BeginEnding(true);
	}
	
	void TurnOnMonolithBeams () {
		GameObject[] mothershipMonoliths = GameObject.FindGameObjectsWithTag("MonolithBeam");
		foreach (GameObject o in mothershipMonoliths) {
			WonderBeamScroll wbs = o.GetComponent<WonderBeamScroll>();
			wbs.renderer.enabled = true;
		}
		// The mothership light draws its next random target from these beams on its 15-second
		// cycle.
		mothershipLight.targets = mothershipMonoliths;
	}
	
	IEnumerator SlideItOut () {
		float t = 0;
		Vector3 start = doomsdayClock.transform.position;
		
		while (t < 1) {
			yield return 0;
			t += Time.deltaTime;
			doomsdayClock.transform.position = Vector3.Lerp(start, end, t);
		}
	}
	
	IEnumerator MoodLighting () {
		float t = 0;
		// Saves the starting intensity in originalLight so MoodLightingOff can return to it; t
		// grows by deltaTime/4, so the fade to 0.2 takes about four seconds.
		float start = envLight.intensity;
		originalLight = start;
		
		while (t < 1) {
			yield return 0;
			t += Time.deltaTime / 4;
			envLight.intensity = Mathf.Lerp(start, 0.2f, t);
		}
	}
	
	/// <summary>
	/// Mirrors MoodLighting over about four seconds, fading from the current intensity back to the
	/// saved originalLight.
	/// </summary>
	IEnumerator MoodLightingOff () {
		float t = 0;
		float start = envLight.intensity;
		
		while (t < 1) {
			yield return 0;
			t += Time.deltaTime / 4;
			envLight.intensity = Mathf.Lerp(start, originalLight, t);
		}
	}
}
