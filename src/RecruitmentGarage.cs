/*
 * The first time this building is staffed, it upgrades the van tagged Recruiter: 20% faster
 * movement and pathfinding, half the checkpoint wait and one more seat. The upgraded flag keeps
 * later staffing from stacking the upgrade. Like HQ, it also calls DropOff on whatever enters its
 * trigger.
 */
using UnityEngine;

public class RecruitmentGarage : Building
{
    private bool upgraded = false;

    private bool isValid = true;

    #region Child Overrides

    public override bool IsValid
    {
        get
        {
            return isValid
                && Logic.cash >= base.cashCost
                && Logic.fbiLevel >= prereqFBILevel;
        }
        set
        {
            isValid = value;
        }
    }

    protected override string InfoCard
    {
        get
        {
            // The card is based on the employee count, not the upgraded flag.
            if (employees > 0)
                return buttonTooltip + "\nEnlightenment Van upgraded";
            else
                return buttonTooltip;
        }
    }
    #endregion

    public override void OnStaffed()
    {
        base.OnStaffed();

        if (upgraded)
            return;

        Abductor recruiter = GameObject.FindWithTag("Recruiter").GetComponent<Abductor>();
        NotificationManager.NewNotify(buttonIcon, "Our Enlightenment Van is now faster and is held up for less time at checkpoints", transform, false);

        recruiter.speed *= 1.2f;
        recruiter.GetComponent<PathFinder>().speed *= 1.2f;
        recruiter.checkpointWaitTime *= .5f;
        recruiter.capacity++;
        upgraded = true;
    }

    private void TriggerEntered(Transform other)
    {
        other.GetComponent<Recruiter>().DropOff();
    }
}
