/*
 * A building that adds its beds to Logic.followerSpace when placed. It can be placed only while
 * its flag is set, cash and Kool Aid cover both costs, and the FBI level meets the prerequisite.
 */
using UnityEngine;

public class Dorm : Building
{
    public int beds = 10;
    public bool isLarge;

    private bool isValid = true;

    #region Child Overrides

    public override bool IsValid
    {
        get
        {
            return isValid
                && Logic.cash >= base.cashCost
                && Logic.koolAid >= base.koolCost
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
            return buttonTooltip + "\nBeds: " + beds;
        }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
    }

    #region Child Overridables
    protected override void AddToLogic()
    {
        // Place calls this on the instance it ran on, so that instance's beds value is the one
        // added.
        Logic.followerSpace += beds;
    }
    #endregion



}
