/*
 * Runs the title menu and the transitions out of it. Start hides every HUD element under LogicGUI
 * and the player camera, then pauses the game after 0.1 s. When the pause is lifted, StartGame
 * blends the menu camera into the player camera, enables play and starts the tutorial.
 * StartScenario later restores the HUD and starts the scenario. BeginEndgame hides the HUD again
 * and hands the van back for the final drive.
 */
using UnityEngine;
using System.Collections;

public class MenuStart : MonoBehaviour
{
    public GUITexture[] hudTextures;
    public GUIText[] hudTexts;
    public GameObject menuCam;
    public Transform menuLogo;
    public Camera playerCam;
    public TiltShift playerTiltshift;
    public Transform music;
    bool gameStarted;
    public GUIText credit1, credit2;
    public ScenarioScript scenario;
    public IntroTutorial tutorial;
    public MonolithClimax climax;
    public Camera finalCam;
    public Light envLight;
	void Start ()
    {
        menuLogo.guiTexture.enabled = true;
        hudTextures = GameObject.Find("LogicGUI").GetComponentsInChildren<GUITexture>();
        hudTexts = GameObject.Find("LogicGUI").GetComponentsInChildren<GUIText>();
        foreach(GUITexture g in hudTextures)
        {
            g.enabled = false;
        }
        foreach(GUIText g in hudTexts)
        {
            g.enabled = false;
        }

        StartCoroutine(StartPause());

        playerCam.enabled = false;
        playerTiltshift.enabled = false;
	}
	
	// Update is called once per frame
    void Update()
    {
        if(PlayerInput.isPaused)
        {
            // The logo bobs and the menu camera sways using Time.realtimeSinceStartup, which
            // Time.timeScale does not affect.
            menuLogo.transform.position = new Vector3(0.5f, 0.8f + Mathf.Sin(Time.realtimeSinceStartup * 3) * 0.01f, 100);
            menuCam.transform.position = new Vector3(29 + Mathf.Sin(Time.realtimeSinceStartup / 10) * 30, 13.5f , 55);
        }

        // StartPause sets gameStarted after the first pause. StartGame clears it before its first
        // yield, so each unpause starts only one transition.
        if(!PlayerInput.isPaused && gameStarted)
        {
            audio.Play();
            StartCoroutine(StartGame());
        }
    }

    IEnumerator StartPause()
    {
        yield return new WaitForSeconds(0.1f);
        PlayerInput.TogglePause();
        gameStarted = true;
    }

    IEnumerator StartGame()
    {
        gameStarted = false;
        
        float t = 0;
        menuLogo.guiTexture.enabled = false;


        if(tutorial.skipTutorial)
        {
            // When skipping the tutorial, the player camera is first moved near HQ at its current
            // height, so the fly-in ends there.
            playerCam.transform.position = GameObject.Find("HQ").transform.position + Vector3.forward *25 + Vector3.right*10 + Vector3.up * playerCam.transform.position.y;
        }

        Vector3 menuPos = menuCam.transform.position;
        Quaternion menuRot = menuCam.transform.rotation;
        float menuFov = menuCam.camera.fov;

        yield return 0;
        credit1.enabled = false;
        credit2.enabled = false;
        while(t < 1)
        {
            
            yield return null;
            // Dividing by 2 makes t reach 1 after about two seconds of game time.
            t += Time.deltaTime/2;
            menuCam.transform.position = Vector3.Lerp(menuPos, playerCam.transform.position, t);
            menuCam.transform.rotation = Quaternion.Slerp(menuRot, playerCam.transform.rotation, t);
            menuCam.camera.fov = Mathf.Lerp(menuFov, playerCam.camera.fov, t);
        }
        menuCam.transform.position = playerCam.transform.position;
        menuCam.transform.rotation = playerCam.transform.rotation;
        yield return 0;
        music.audio.volume = 0.2f;
        menuCam.camera.enabled = false;
        playerCam.enabled = true;
        playerTiltshift.enabled = true;
        InfoGUI.vanButton.gameObject.active = true;
        InfoGUI.vanButton.enabled = true;

        tutorial.StartCoroutine("BeginTutorial");

    }

    /// <summary>
    /// Called from IntroTutorial's EndTutorial. It re-enables the HUD elements collected in Start.
    /// </summary>
    public void StartScenario()
    {
        playerCam.camera.fov = 65;
        foreach(GUITexture g in hudTextures)
        {
            g.enabled = true;
        }
        foreach(GUIText g in hudTexts)
        {
            g.enabled = true;
        }
        scenario.StartCoroutine("BeginScenario");
    }

    IEnumerator BeginEndgame()
    {
        playerCam.camera.fov = 75;
        IntroTutorial.vanGameplayOnly = true;
        foreach(GUITexture g in hudTextures)
        {
            g.enabled = false;
            // Yielding after each element switches the HUD off one piece per frame.
            yield return 0;
        }
        foreach(GUIText g in hudTexts)
        {
            g.enabled = false;
            yield return 0;
        }
        InfoGUI.vanButton.gameObject.active = true;
        InfoGUI.vanButton.enabled = true;
        tutorial.StartCoroutine("EndgameHelper");
    }

    public void TalkToTutorial()
    {
        tutorial.EndgameDrive();
    }
}
