/*
 * Publishes the spawn and gate positions that Building uses for its path-blocking test, and passes
 * contact from the van to its Recruiter. It also tracks how much of the investigation meter is
 * left: outside the endgame, each FBI agent that reaches it takes 10 percentage points from 100%,
 * and at zero or below the losing ending starts. Every agent that touches it is removed.
 */
using UnityEngine;

public class HQ : Building
{
    public Transform spawnPos;
    public Transform[] gatePos;
    private bool isValid;

    private float investigationProgress = 1;

    private TextMesh health;

    #region Child Overrides

    public override bool IsValid
    {
        get
        {
            return isValid 
                && Logic.cash >= base.cashCost;
        }
        set
        {
            isValid = value;
        }
    }

    public override float KoolAid
    {
        get
        {
            return 1;
        }
    }

    protected override string InfoCard
    {
        get
        {
            return buttonTooltip + "\nMysticism left:" + investigationProgress.ToString("P0");
        }
    }
    #endregion

    #region Supercalled Functions
    protected override void Awake()
    {
        base.Awake();

        // These statics feed CheckIfPathIsBlocked, so this Awake must run before any other
        // building is placed.
        Building.hqPos = spawnPos.position;
        Building.pathPos = new Vector3[gatePos.Length];
        for (int i = 0; i < gatePos.Length; i ++)
            Building.pathPos[i] = gatePos[i].position;

        health = transform.Find("LifeGauge").GetComponent<TextMesh>();
    }

    protected override void Update()
    {
        base.Update();
    }
    #endregion

    private void TriggerEntered(Transform other)
    {
        // Calls DropOff on the Recruiter component of whatever entered the trigger.
        other.GetComponent<Recruiter>().DropOff();
    }

    protected override void OnFBI(FBI fbi)
    {
        base.OnFBI(fbi);

        if (!Endgame.endgameActive)
        {
            NotificationManager.NewNotify(buttonIcon, "An FBI agent reached our barn! Build more PR Agencies or Roberts.", transform, false);
            audio.Play();
            investigationProgress -= .10f;
            health.text = investigationProgress.ToString("P");

            if (investigationProgress <= 0)
                GameObject.FindWithTag("End").GetComponent<Endgame>().BeginEnding(false);
        }

        // The agent is removed even during the endgame, when it no longer costs progress.
        fbi.Remove();
    }
}
