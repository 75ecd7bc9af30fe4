using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Routes mouse and keyboard input through a two-mode state machine, selecting or placing, and
/// draws the HUD, build buttons and pause menu with immediate-mode GUI. A build button in OnGUI
/// calls StartPlacing, which sets the static placing target and sizes the blueprint. LateUpdate
/// then keeps the blueprint on the terrain point under the cursor and calls Place on a left click.
/// Most state is static so other classes can call TogglePause, StartPlacing and StopPlacing, but
/// those rely on the blueprint, pause panel and tilt-shift references that Awake stores.
/// </summary>
public class PlayerInput : MonoBehaviour {
	
	private enum InputType {
		menu,		// waiting for menu input (currently never happens)
		selecting,	// player clicking on things
		placing		// player placing a building blueprint
	}
	
	private Camera cam;
	private ISelectable curSelected;
	/// <summary>
	/// Placement target; StartPlacing and StopPlacing set it together with inputType, so it is
	/// non-null exactly while inputType is placing.
	/// </summary>
	public static IPlaceable placing;
	private static Blueprint blueprint;
	public List<Building> buttons;
	/// <summary>
	/// Static, so a scene reload keeps the old mode until OnLevelWasLoaded calls StopPlacing.
	/// </summary>
	private static InputType inputType = InputType.selecting;
	public LayerMask ignoreLayers;
	private int layermask;
	private int terrainLayermask;
	private bool inputBlocked;
	public static bool isPaused;
	private static int pauseToggledFrame;
	public PauseStuff pauser;
	private static GameObject pausePanel;
	private static TiltShift tiltshift;
	private bool gfxToggle = true;
	private bool musicToggle = true;
	public Texture vanPic;
	public Texture hqPic;
	public GUISkin myGUIskin;
	private Transform infoGUI;
	public AudioSource musicAudio;
	
	/// <summary>
	/// Clears placement and the pause flag on scene load, since both are static and would otherwise
	/// survive the reload.
	/// </summary>
	void OnLevelWasLoaded() {
		StopPlacing();
		isPaused = false;
	}
	
	/// <summary>
	/// Assumes a child named Blueprint and an object at LogicGUI/HudInfoPanel exist; Find returns
	/// null otherwise and the chained call throws.
	/// </summary>
	void Awake() {
		cam = Camera.main;
		blueprint = transform.Find("Blueprint").GetComponent<Blueprint>();
		pausePanel = pauser.gameObject;
		tiltshift = GetComponent<TiltShift>();
		infoGUI = GameObject.Find("LogicGUI/HudInfoPanel").transform;
	}
	
	void Start () {
		layermask = ~ignoreLayers.value;		// by default everything should be raycast-able unless explicitly ignored
		// Only layer 11: 1 << 11 = 2048, so CursorPosInWorld hits nothing on any other layer.
		terrainLayermask = 1 << 11;
	}
	
	void OnGUI() {
		GUI.skin = myGUIskin;
		// Lower GUI.depth draws on top, so -100 puts this GUI over GUIs with higher depth values.
		GUI.depth = -100;
		
		if (!IntroTutorial.vanGameplayOnly) 
		{ // if not in intro
			
			// status windows:
			if (!MonolithClimax.climaxing) 
			{	// if not endgame
				// The box's visible text is empty and its text is a tooltip, so it only appears
				// through the tooltip label further down while the cursor hovers the box.
				GUI.Box(new Rect(Screen.width*0.025f, 0, Screen.width*0.42f, Screen.height*0.1f), 
					new GUIContent(string.Empty, 
							"The FBI dispatches agents to violate our religious freedom and investigate the Barn.\n > FBI suspicion level: "+Mathf.Round(Logic.FBIInterest*100)+"%\n > Current FBI strength: "+Logic.fbiLevel ) );	// FBI status
				
			} 
			else 
			{
				GUI.Box(new Rect(Screen.width*0.025f, 0, Screen.width*0.42f, Screen.height*0.1f), 
					new GUIContent(string.Empty, 
							"VICTORY COUNTDOWN\nAll three monoliths have been activated! Protect the barn from the FBI at all costs!" ) );	// FBI status
			}
						
			GUI.Box(new Rect(Screen.width*0.66f, 0, Screen.width*0.12f, Screen.height*0.1f), 
				new GUIContent(string.Empty, 
						"FOLLOWERS\nSend the Van to farms or towns to recruit more.\n > Capacity: "+Logic.followers
						+"/"+Logic.followerSpace+"\n > Idle acolytes: "+Logic.unemployed ) );	// followers
			
			GUI.Box(new Rect(Screen.width*0.505f, 0, Screen.width*0.12f, Screen.height*0.1f), 
				new GUIContent(string.Empty, 
						"KOOL AID\nBrew Kool Aid to keep acolytes enlightened.\n > Brewed: +"+Logic.koolAidRate
						+" L\n > Upkeep consumed: -"+Logic.koolAidPerFoll*Logic.followers+" L" ) );	// kool aid
						
			GUI.Box(new Rect(Screen.width*0.81f, 0, Screen.width*0.12f, Screen.height*0.1f), 
				new GUIContent(string.Empty, 
						"CASH\nGet acolytes or build Craft Corners to earn cash.\n > Tithes from acolytes: +$"
						+Logic.followers*Logic.incomePerFollower
						+"\n > Profit from exports: +$"
						+Logic.otherIncome ) );	// money
			
		} 
		
		// hide the button row if the narrator's telling us about the panel!
		if (!isPaused) {
			Vector3 infoPos = infoGUI.position;
			// The button row is drawn only while the info panel's world y is below -0.2; once the
			// panel rises above that, no build or van buttons appear.
			if (infoPos.y < -0.2f) {
				// show building buttons
				if (!IntroTutorial.vanGameplayOnly) 
				{
					for (int i = 0; i < buttons.Count; i++) {
						string btnText = buttons[i].ButtonLabel
											+"\n$"+buttons[i].cashCost;
						if (buttons[i].koolCost > 0)
							btnText += " & "+buttons[i].koolCost+"L Kool-Aid";
						btnText += "\n"+buttons[i].buttonTooltip;
						
						// Three cases: IsValid and unlocked gives a clickable button, unlocked but
						// not IsValid gives an inert box showing the cost, and an FBI level below
						// prereqFBILevel draws nothing.
						if ( buttons[i].IsValid && buttons[i].prereqFBILevel <= Logic.fbiLevel ) {
							// Buttons sit in one row 96 px apart from x = 32, so button 2 starts
							// at 32 + 2*96 = 224, and 72 px above the bottom edge.
							if (GUI.Button( new Rect(32+i*96, Screen.height - 72, 96, 48), new GUIContent(buttons[i].buttonIcon , btnText) )) 
							{
								if (!isPaused) 
								{
									StartPlacing(buttons[i]);
								}
								// Suspends LateUpdate's selecting and placing branch for 0.1 s
								// after this press.
								StartCoroutine("BlockInput");
							}
						} 
						else if ( buttons[i].prereqFBILevel <= Logic.fbiLevel ) 
						{
							string boxText = "$"+buttons[i].cashCost+"\n";
							if (buttons[i].koolCost > 0)
								boxText += buttons[i].koolCost+"L";
							// The inert box is 72 px tall, against 48 px for a clickable button,
							// to fit the cost lines.
							GUI.Box(new Rect(32+i*96, Screen.height - 72, 96, 72), 
								new GUIContent(boxText, buttons[i].buttonIcon , btnText) );
						}
					}
				}
				
				// show "return to hq" button if van is currently placing stuff
				if (placing!=null && placing.KeepPlacing && !IntroTutorial.vanGameplayOnly ) { 
					InfoGUI.ChangeVanPic(hqPic);
					if (GUI.Button(new Rect(Screen.width*0.02f, Screen.height*(0.16f), Screen.width*(0.15f), Screen.height*(0.1f)), 
						new GUIContent(string.Empty, "RETURN TO HQ\nClick to send your Enlightenment Van to HQ." ) )) {
						Abductor a = GameObject.FindWithTag("Recruiter").GetComponent<Abductor>();
						a.GoHome();
						// The Abductor becomes curSelected without Select being called on it,
						// unlike the select-van branch below.
						curSelected = a;
						StartCoroutine("BlockInput");
					}
				} 
				else 
				{ // show "select van" button otherwise
					InfoGUI.ChangeVanPic(vanPic);
					if (GUI.Button(new Rect(Screen.width*0.02f, Screen.height*(0.16f), Screen.width*(0.15f), Screen.height*(0.1f)), 
						new GUIContent(string.Empty, "SELECT VAN\nClick to select your Enlightenment Van." ) )) {
						if (curSelected!=null)
							curSelected.Deselect();
						Abductor a = GameObject.FindWithTag("Recruiter").GetComponent<Abductor>();
						a.Select();
						curSelected = a;
						// Moves the camera to the Abductor's transform as well as selecting it.
						GetComponent<CamControls>().GoToTrans(a.transform);
						StartCoroutine("BlockInput");
					}
				}
			}
		}
		
		// tooltip
		if (GUI.tooltip!=string.Empty && !isPaused)
		{
			float vertPos, horzPos;
			// GUI y counts down from the top and Input.mousePosition y counts up from the bottom,
			// so Screen.height - y converts; at height 600 and mouse y 100, vertPos = 372 and the
			// 128 px label ends just above the cursor.
			if (Input.mousePosition.y < Screen.height/2)
				vertPos = Screen.height-Input.mousePosition.y-128;
			else
				vertPos = Screen.height-Input.mousePosition.y+32;
			// The 256 px label goes right of the cursor in the left half of the screen and left of
			// it in the right half, so it stays on screen.
			if (Input.mousePosition.x < Screen.width/2)
				horzPos = Input.mousePosition.x+32;
			else
				horzPos = Input.mousePosition.x-256;
			GUI.Label(new Rect(horzPos, vertPos, 256, 128), GUI.tooltip);
		}
		
		if (isPaused) {
			
			// The name field edits Logic.playerName directly and caps it at 26 characters.
			Logic.playerName = GUI.TextField(new Rect(Screen.width/2-128, Screen.height*(.77f) - 105, 256, 32),Logic.playerName, 26);
			
			// toggle music
			bool newMusicToggle = GUI.Toggle(new Rect(Screen.width*.51f, Screen.height*.77f - 64, 96, 16), musicToggle, " MUSIC?");
				
			// Acts only when the toggle changes; the source is enabled before Play and stopped
			// before being disabled.
			if (newMusicToggle != musicToggle) 
			{
				musicToggle = newMusicToggle;
				if (musicToggle) 
				{
					musicAudio.enabled = true;
					musicAudio.Play();
				} 
				else 
				{
					musicAudio.Stop();
					musicAudio.enabled = false;
				}
			}
				
			// gfx toggle
			bool newGfxToggle = GUI.Toggle(new Rect(Screen.width*.51f+96, Screen.height*.77f - 64, 96, 16), gfxToggle, " HQ GFX?");
			
			// The graphics toggle switches both the quality level and the tilt-shift effect
			// together.
			if (newGfxToggle != gfxToggle) 
			{
				gfxToggle = newGfxToggle;
				if (gfxToggle) 
				{
					QualitySettings.currentLevel = QualityLevel.Good;
					tiltshift.enabled = true;
				} 
				else 
				{
					QualitySettings.currentLevel = QualityLevel.Simple;
					tiltshift.enabled = false;
				}
			}
				
			// open website
			if (GUI.Button(new Rect(Screen.width/2f-128, Screen.height*.93f, 256, 32), "www.studio.example"))
				Application.OpenURL("http://www.studio.example");
			// go to game
			if (GUI.Button(new Rect(Screen.width/2 + 32, Screen.height*.77f - 56, 192, 64), "PLAY GAME >>"))
				TogglePause();
			// quit
			if (Application.isWebPlayer == false)
				if (GUI.Button(new Rect(Screen.width/2 - 224, Screen.height*.77f - 56, 192, 64), "[X] QUIT GAME"))
					Application.Quit();
		}
	}
	
	
	
	/// <summary>
	/// Only the first part runs while paused; selection clicks and placement are skipped entirely
	/// then.
	/// </summary>
	void LateUpdate() {
		
		// Pausing is disabled during the endgame. An Escape that PauseStuff, on the pause panel, already
		// took this frame is not taken again, or unpausing would pause at once.
		if (Input.GetKeyDown(KeyCode.Escape) && !Endgame.endgameActive && pauseToggledFrame != Time.frameCount)
			TogglePause();
		
		if (!isPaused) {
			
			// deselect on non-ui click
			if (Input.GetMouseButtonDown(0)){
				// Any left click hides the info card; the current selection is kept while
				// something is being placed.
				InfoGUI.HideCard();
				if (curSelected!=null && placing==null)
					curSelected.Deselect();
			}
			
			// cancel on right click
			if (Input.GetMouseButtonDown(1) && !IntroTutorial.vanGameplayOnly) {
				InfoGUI.HideCard();
				StopPlacing();
				if (curSelected!=null)
					curSelected.Deselect();
			}
			
			// don't handle input if ignoring it
			if (!inputBlocked) {
				
				// info to use later
				ISelectable cursorSel = GetSelectableAtCursor();
				bool hasSelectable = cursorSel != null;
				
				switch (inputType) {
					
					case InputType.selecting:
						// show the right cursor depending on if hovering over something selectable
						if (hasSelectable)
							CursorGUI.ModeChange(CursorGUI.cursorMode.Hover);
						else
							CursorGUI.ModeChange(CursorGUI.cursorMode.Normal);
						
						// clicking to select something
						if (hasSelectable && Input.GetMouseButtonDown(0) && !IntroTutorial.vanGameplayOnly){
							// don't let buttons behind the UI go through
							if (Input.mousePosition.y > Screen.height*.2f) {
								// disable old stuff
								if (curSelected!=null)
									curSelected.Deselect();
								cursorSel.Select();
								curSelected = cursorSel;
							}
						}
						break;
						
					case InputType.placing:
						// Vector3.zero on a terrain miss, so the blueprint then jumps to the
						// origin and the check below refuses to place.
						Vector3 buildPos = CursorPosInWorld();
						blueprint.transform.position = buildPos;
						// Tells the blueprint whether the cursor is also over a selectable object.
						blueprint.overSelection = hasSelectable;
						CursorGUI.ModeChange(CursorGUI.cursorMode.Selected);
						
						// clicking to place building
						if (Input.GetMouseButtonDown(0)) {
							// During the intro, clicks in the bottom band also place.
							if (IntroTutorial.vanGameplayOnly || Input.mousePosition.y > Screen.height*.2f) {
								if (buildPos!=Vector3.zero && blueprint.IsValid) {
									placing.Place(buildPos);
									// The placement sound plays only for blueprints wider than 2
									// units.
									if (blueprint.transform.localScale.x > 2)
										blueprint.audio.Play(); // ka-thump!
									// KeepPlacing targets stay in placing mode, so each further
									// click places again.
									if (!placing.KeepPlacing)
										StopPlacing();
								}
							}
						}
						break;
				}
				
			} 
			
			
		}
	}
	
	// pause/unpause
	public static void TogglePause() {
		if (isPaused) { // if now unpausing
			tiltshift.focalPoint = 40;
			Time.timeScale = 1;
		} else { // now pausing
			tiltshift.focalPoint = 0.3f;
			Time.timeScale = 0;
		}
		// Outside the intro, pausing or unpausing drops any placement in progress.
		if (!IntroTutorial.vanGameplayOnly) // if no blueprint yet, nil
			StopPlacing();
		// set pause status
		isPaused=!isPaused;
		// Stamped so LateUpdate ignores a second Escape on this frame.
		pauseToggledFrame = Time.frameCount;
		// enable/disable pause GUI
		pausePanel.SetActiveRecursively(isPaused);
	}
	
	IEnumerator StartPause() {
		yield return new WaitForSeconds(0.1f);
		TogglePause();
	}
	
	// prevent input
	public IEnumerator BlockInput() {
		inputBlocked = true;
		yield return new WaitForSeconds(0.1f);
		inputBlocked = false;
	}
	
	// placing buildings
	public static void StartPlacing(IPlaceable toPlace) {
		CursorGUI.ModeChange(CursorGUI.cursorMode.Selected);
		inputType = InputType.placing;
		placing = toPlace;
		blueprint.Init(toPlace.BlueprintSize);
	}
	
	public static void StopPlacing() {
		inputType = InputType.selecting;
		placing = null;
		blueprint.Reset();
	}
	
	// returns a selectable obj under cursor, or null
	ISelectable GetSelectableAtCursor() {
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100, layermask) ) {
			ISelectable target = hit.transform.GetComponent( typeof(ISelectable) ) as ISelectable;
			if (target != null)
				return target;
		}
		return null;
	}
	
	// returns mouse position in the world
	Vector3 CursorPosInWorld() {
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1000, terrainLayermask) ) {
			if (placing == null || (placing != null && !placing.KeepPlacing) )
				blueprint.inZone = hit.collider.CompareTag("BuildingZone");
			return hit.point;
		}
		return Vector3.zero;
	}
}
