/*
 * Scripts the opening and closing van sequences: it moves the camera, drives the van to scripted
 * points, gives it to the player and queues advisor dialog. MenuStart starts BeginTutorial and
 * EndgameHelper by name. vanGameplayOnly is a shared static flag. Logic reads it to withhold the
 * base Kool-Aid income, and EndTutorial clears it before handing off to the scenario. Start looks
 * up its objects by scene path, so it must run before any of these coroutines.
 */
using UnityEngine;
using System.Collections;

public class IntroTutorial: MonoBehaviour
{
    public bool skipTutorial;
    public Transform introVanDriveTo;
    public Transform endVanDriveTo;
    private GameObject introObjs;
    private GameObject introPost;
    public static bool vanGameplayOnly = true;

    public Transform van;
    public CamControls camControls;
    public HQ hq;
    MenuStart menuStart;

    void Start()
    {
        van = GameObject.Find("Abductor/TutorialFollow").transform;
        camControls = GameObject.Find("Camera").GetComponent<CamControls>();
        hq = GameObject.Find("HQ").GetComponent<HQ>();
        menuStart = GameObject.Find("_MENU").GetComponent<MenuStart>();
        introObjs = transform.Find("IntroObjs").gameObject;
        introPost = transform.Find("IntroPost").gameObject;
    }

    void TutorialNotify(string msg)
    {
        NotificationManager.NewNotify(NotifyIcon.Advisor, msg);
    }

    void TutorialDialog(string msg, int time)
    {
        NotificationManager.NewNotify(NotifyIcon.Advisor, msg, time);
    }

    IEnumerator BeginTutorial()
    {
        if(skipTutorial)
        {
            // When skipping, this places the van's parent just in front of HQ, 10 units forward
            // and 1 up, and ends with no dialog.
            van.parent.position = hq.transform.position + Vector3.forward * 10 + Vector3.up;
        }
        else
        {    

            introPost.SetActiveRecursively(false);

            yield return 0;
            camControls.GoToTrans(van);

            Abductor abductor = this.van.parent.GetComponent<Abductor>();
            abductor.ScriptedGoTo(introVanDriveTo.position);
            PlayerInput.StopPlacing();
            PlayerInput.StartPlacing(abductor);
            abductor.Select();
            TutorialDialog("... Exile is not forever, Father. We shall overcome, stronger than ever, in spite of the FBI's oppression.", 20);
            yield return new WaitForSeconds(8f);
            TutorialDialog("Look, Father! I see a town up ahead... but not yet. The FBI still hunts us. Turn right.", 15);
            yield return new WaitForSeconds(8f);
            TutorialDialog("Let us seek an open clearing and a brand new home for Our Family to thrive. Westward ho, Father!", 25);
            yield return 0;
        }
    }

    IEnumerator EndTutorial()
    {
        introObjs.SetActiveRecursively(false);

        yield return 0;
        introPost.SetActiveRecursively(true);

        camControls.GoToTrans(hq.transform);

        yield return 0;
        vanGameplayOnly = false;
        menuStart.StartScenario();
        // This local van is the Abductor on the followed object's parent, not the Transform field
        // of the same name.
        Abductor van = this.van.parent.GetComponent<Abductor>();
        van.GoHome();
    }

    IEnumerator EndgameHelper()
    {
        Abductor van = this.van.parent.GetComponent<Abductor>();
        // Puts the van at HQ's spawn point with its height fixed at 1.
        van.transform.position = new Vector3(hq.spawnPos.position.x, 1,  hq.spawnPos.position.z);
        PlayerInput.StopPlacing();
        PlayerInput.StartPlacing(van);
        van.Select();
        yield return 0;
        van.GoHome();
        yield return 0;
        camControls.GoToTrans(this.van);
    }

    public void EndgameDrive()
    {
        Abductor a = this.van.parent.GetComponent<Abductor>();
        a.ScriptedGoTo(endVanDriveTo.position);
    }

    public void StopFollowing()
    {
        // Stops the camera's coroutine by its string name, which in Unity only affects a coroutine
        // that was started by that name.
        camControls.StopCoroutine("Follow");
    }
}
