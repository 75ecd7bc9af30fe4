/*
 * Drives the HUD. Each frame it copies Logic's static economy values into text fields and sizes an
 * FBI meter bar. Two looping coroutines report the cash gained per second and animate a single
 * info card. ShowCard and HideCard only set static flags and the pending contents. CheckCard polls
 * those flags every 0.05 s, slides the current card down, then fills it and slides it back up.
 * Awake must find the named child objects before Start launches the coroutines.
 */
using UnityEngine;
using System.Collections;

public class InfoGUI : MonoBehaviour
{
    GUIText cash;
    GUIText cashRate;
    GUIText followers;
    GUIText koolade;
    float lastCash;

    GUIText fbiLevel;
    Transform fbiMeter;
    float initFBIPos;
    float initFBIScale;

    public static GUITexture vanButton;

    static Transform infoPanel;
    static GUIText panelTitle;
    static GUIText panelDesc;
    static GUITexture panelIcon;
    static Vector3 panelTop = new Vector3(0.22f, 0.22f, 0);
    static Vector3 panelBottom = new Vector3(0.22f, -1f, 10);

    public static string nextPanelTitle;
    public static string nextPanelDescription;
    public static Texture2D nextPanelIcon;
    static bool showNewPanel;
    static bool hidePanel;


    void Awake()
    {
        cash = transform.Find("Cash").guiText;
        cashRate = transform.Find("CashFlow").guiText;
        followers = transform.Find("Followers").guiText;
        koolade = transform.Find("KoolAde").guiText;
        fbiMeter = transform.Find("FBIMeter");
        initFBIPos = fbiMeter.position.x;
        initFBIScale = fbiMeter.localScale.x;
        fbiLevel = transform.Find("FBILevel").guiText;

        infoPanel = transform.Find("HudInfoPanel");
        panelTitle = infoPanel.Find("Title").guiText;
        panelDesc = infoPanel.Find("Desc").guiText;
        panelIcon = infoPanel.Find("Icon").guiTexture;

        vanButton = transform.Find("Van").guiTexture;
    }

    void Start()
    {
        fbiMeter.localScale = new Vector3(0, fbiMeter.localScale.y, fbiMeter.localScale.z);
        StartCoroutine(CheckCard());
        StartCoroutine(CashRate());
    }

    // Update is called once per frame
	void Update ()
    {
        cash.text = "$ " + Mathf.RoundToInt(Logic.cash);
        followers.text = Logic.followers + "/" + Logic.followerSpace;
        koolade.text = Mathf.RoundToInt(Logic.koolAid) + " L"; 
        fbiLevel.text = Logic.fbiLevel + "";
        Vector3 scl = fbiMeter.localScale;
        scl.x = initFBIScale * Logic.FBIInterest;
        fbiMeter.localScale = scl;

        Vector3 pos = fbiMeter.position;
        // Keeps the meter's left edge fixed while it shrinks from the right. With initFBIScale 2
        // and interest 0.25, the width becomes 0.5 and the centre moves left by 2/2*0.75 = 0.75.
        pos.x = initFBIPos - (initFBIScale / 2 * (1 - Logic.FBIInterest));
        fbiMeter.position = pos;
	}

    IEnumerator CashRate()
    {
        while(true)
        {
            // The cash difference over the 0.5 s wait is doubled to give a rate per second. The
            // first report compares against a lastCash of zero.
            float cashCh = (Logic.cash - lastCash) / .5f;
            cashRate.text = "+ $ " + Mathf.RoundToInt(cashCh);
            lastCash = Logic.cash;
            yield return new WaitForSeconds(.5f);
        }
    }

    public static void ShowCard(string title, Texture2D icon, string tooltip, string desc)
    {
        nextPanelTitle = title;
        nextPanelDescription = desc;
        nextPanelIcon = icon;
        showNewPanel = true;
    }

    public static void HideCard()
    {
        hidePanel = true;
    }

    IEnumerator CheckCard()
    {
        while(true)
        {
            if(showNewPanel || hidePanel)
            {
                // Waits for the hide animation to finish before changing the contents, so new text
                // never appears on a visible card.
                yield return StartCoroutine(HidePanel());
                hidePanel = false;

                if(showNewPanel)
                {
                    panelTitle.text = nextPanelTitle;
                    panelDesc.text = SplitString(nextPanelDescription, 35);
                    panelIcon.texture = nextPanelIcon;

                    // Lerp with factor 0.15 only approaches panelTop gradually, so the loop stops
                    // at 0.2 rather than at the target height of 0.22.
                    while(infoPanel.position.y < 0.2f)
                    {
                        infoPanel.position = Vector3.Lerp(infoPanel.position, panelTop, 0.15f);
                        yield return new WaitForSeconds(.03f);
                    }

                    showNewPanel = false;
                }
            }
            yield return new WaitForSeconds(.05f);
        }
    }

    IEnumerator HidePanel()
    {
        while(infoPanel.position.y > -0.5f)
        {
            infoPanel.position = Vector3.Lerp(infoPanel.position, panelBottom, 0.15f);
            yield return new WaitForSeconds(.03f);
        }
    }

    /// <summary>
    /// Wraps text at spaces so that no line exceeds maxChars unless a single word is longer. For
    /// example, with maxChars 10, "aaaa bbbb cccc" gives "aaaa bbbb" (9 characters), then "cccc" on
    /// a new line.
    /// </summary>
    static string SplitString(string toSplit,int maxChars)
    {
        string[] words = toSplit.Split(" ".ToCharArray());
        int i = 1;
        int charCount = words[0].Length;
        string splitString = words[0];

        for(; i < words.Length; i++)
        {
            string w = words[i];
            charCount += w.Length + 1;
            if(charCount > maxChars)
            {
                splitString += "\n" + w;
                charCount = w.Length;
            }
            else
            {
                splitString += " " + w;
            }
        }

        return splitString;
    }

    public static void ChangeVanPic(Texture newPic)
    {
        InfoGUI.vanButton.texture = newPic;
    }
}
