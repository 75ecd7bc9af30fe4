/*
 * Runs the end of a game. BeginEnding disables the Logic component, sets the static endgameActive
 * flag that HQ checks, shows the blockers and clears notifications. It then starts MuteEverything,
 * which silences other audio and shows two timed dialogs 15 seconds apart. After a further 15
 * seconds it stops player input and chains into TrueEnding or LosingEnding, and both end by
 * reloading scene 0. A losing ending also sets the buildings on fire. EndScreen runs separately
 * and fades the MenuWhiteBal material from black to white.
 */
using System.Collections;
using UnityEngine;

public class Endgame : MonoBehaviour
{
    public static bool endgameActive = false;

    private MenuStart menuStart;

    public Object firePrefab;
    public Texture2D[] motherHUD;
    public GameObject endgameBlockers;



    /// <summary>
    /// endgameActive is static, so it would outlive a scene reload; clearing it on every level load
    /// lets HQ react to FBI agents again in a new game.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        endgameActive = false;
    }

	void Start()
	{
        // Start must have run before BeginEnding, because BeginEnding uses menuStart.
        menuStart = GameObject.Find("_MENU").GetComponent<MenuStart>();
	}

    public void BeginEnding(bool isGood)
    {
        GameObject.Find("LogicGUI").GetComponent<Logic>().enabled = false;
        endgameActive = true;
        endgameBlockers.SetActiveRecursively(true);
        NotificationManager.ClearStack();

        StartCoroutine(MuteEverything(isGood));
        // Only the losing ending burns the compound.
        if (!isGood)
            StartCoroutine(SetOnFire());
        // MenuStart runs its BeginEndgame coroutine, started by name, alongside the coroutines
        // started here.
        menuStart.StartCoroutine("BeginEndgame");
    }

    IEnumerator SetOnFire()
    {
        // Spawns one fire per frame, first at the vacant buildings and then at the staffed ones,
        // so a large compound catches fire over several frames.
        foreach (Building b in Logic.vacantBldgs)
        {
            Instantiate(firePrefab, b.transform.position, Quaternion.identity);
            yield return 0;
        }

        foreach (Building b in Logic.staffedBuildings)
        {
            Instantiate(firePrefab, b.transform.position, Quaternion.identity);
            yield return 0;
        }
    }

    IEnumerator MuteEverything(bool isGood)
    {
        // The list is taken before the one-frame wait, so sources created later are not muted. The
        // null check skips sources destroyed during that frame.
        AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        yield return 0;
        foreach (AudioSource a in audios)
        {
            if (a != null)
                a.mute = true;
        }

        // The loop also muted this object's own source, so it is unmuted here and played as the
        // only audio left.
        audio.mute = false;
        audio.Play();

        if (isGood)
            Dialog(0, "Come on Father, let's leave these chumps to their funeral. They're all goners anyway.", 31);
        else
            Dialog(0, "Quickly, Father! We must escape! Drive west, quickly! Flee, flee!", 31);

        yield return new WaitForSeconds(15f);

        if (isGood)
            Dialog(0, "Those fucking FBI almost got us, eh? I just wish we could've kept that joint going a little longer.", 31);
        else
            Dialog(0, "Blast the FBI! We had such a beautiful dream, Father. We were to Ascend!... What happened, Father?", 31);

        yield return new WaitForSeconds(15f);

        // Placement and camera input are stopped before the final monologue, so nothing can be
        // built while it plays.
        PlayerInput.StopPlacing();
        Camera.main.GetComponent<PlayerInput>().enabled = false;
        menuStart.TalkToTutorial();

        if (isGood)
            StartCoroutine(TrueEnding());
        else
            StartCoroutine(LosingEnding());

    }

    IEnumerator TrueEnding()
    {
        Dialog(1, "Oh well, no matter...", 61);
        yield return new WaitForSeconds(4f);

        Dialog(2, "... you have done well, Father...", 61);
        yield return new WaitForSeconds(4f);

        Dialog(3, "... now give Mother all " + Logic.cash.ToString("C") + " of her winnings. Ah yes, a most tidy sum.", 61);
        yield return new WaitForSeconds(6f);

        Dialog(3, "For you see, Father, in the end... mysticism is just a red herring.", 91);
        yield return new WaitForSeconds(6f);

        Dialog(3, "As for the Kool Aid, personally I can't stand the shit, so you can keep all " + Mathf.RoundToInt(Logic.koolAid).ToString("d") + " L as a gift.", 91);
        yield return new WaitForSeconds(8f);

        Dialog(3, "Hmm, Father, you don't look so good. You look thirsty. Here, take a nice deep sip of Kool Aid. I insist...", 91);
        yield return new WaitForSeconds(8f);

        StartCoroutine(EndCredits());
    }

    IEnumerator LosingEnding()
    {
        Dialog(0, "Land of the free? Hypocrites, all of them! President Palin, the FBI... I hate them so, Father!", 61);
        yield return new WaitForSeconds(10f);

        Dialog(0, "We have lost the compound... Our Family is now a martyr to our cause. Let us honor their memory.", 61);
        yield return new WaitForSeconds(10f);

        Dialog(0, "... Exile is not forever, Father. We shall overcome, stronger than ever, in spite of the FBI's oppression.", 61);
        yield return new WaitForSeconds(10f);

        Dialog(0, "For there is only one true end in this life, dear Father, and this is not yet our time...", 61);
        yield return new WaitForSeconds(10f);

        StartCoroutine(EndCredits());
    }

    /// <summary>
    /// Waits one frame, then reloads scene 0.
    /// </summary>
    IEnumerator EndCredits()
    {
        yield return 0;
        Application.LoadLevel(0);
    }

    /// <summary>
    /// pic indexes motherHUD, so TrueEnding's use of indices 0 to 3 needs at least four textures.
    /// </summary>
    private void Dialog(int pic, string msg, int time)
    {
        NotificationManager.NewNotify(motherHUD[pic], msg, time, null, false, false);
    }

    public IEnumerator EndScreen()
    {
        float t = 0f;
        Material white = Camera.main.GetComponent<MenuWhiteBal>().whiteBal;
        // Turns off both the van button's object and its component before the fade.
        InfoGUI.vanButton.gameObject.active = false;
        InfoGUI.vanButton.enabled = false;

        // t grows by 0.01 every 0.03 seconds, so the fade takes about 100 steps, roughly 3
        // seconds, and ends at full white.
        while (t <= 1f)
        {
            float amount = Mathf.Lerp(0, 1, t);
            white.color = new Color(amount, amount, amount, 1f);
            Debug.Log(white.color);
            t += .01f;
            yield return new WaitForSeconds(.03f);
        }
    }
}
