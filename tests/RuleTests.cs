/*
 * The tests set Logic statics directly and call Logic, PathMaster, NotificationManager and InfoGUI
 * methods to check single rules, using the same Game helpers as the job tests. Each test still
 * begins with Play, so the level and the statics are fresh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void StaffingFillsKoolAidFirstAndRemovalTakesIdleThenPartlyStaffed()
    {
        Play();
        Build("Dorm", -18, 16);
        Build("Craft Corner", -6, 16);
        Build("Kool-Aid Factory", 6, 16);
        Factory craft = One<Factory>();
        KoolAidFactory kool = One<KoolAidFactory>();
        // Three followers fill the Kool-Aid Factory. With no one idle, the removal takes from it,
        // leaving 2 and 0.
        Logic.AddFollowers(3);
        Logic.RemoveFollower();
        Assert.Equal(new[] { 2, 0 }, new[] { kool.Employees, craft.Employees });
        // Adding 3 tops the Kool-Aid Factory up to 3 first, then puts 2 in the Craft Corner and
        // leaves none idle.
        Logic.AddFollowers(3);
        Assert.Equal(new[] { 3, 2, 0 }, new[] { kool.Employees, craft.Employees, Logic.unemployed });
        Logic.AddFollowers(3);
        Assert.Equal(new[] { 3, 3, 2 }, new[] { kool.Employees, craft.Employees, Logic.unemployed });
        // Idle followers are removed first, so 2 removals take the 2 unemployed.
        Logic.RemoveFollower();
        Logic.RemoveFollower();
        Assert.Equal(new[] { 3, 3, 0 }, new[] { kool.Employees, craft.Employees, Logic.unemployed });
        // With everyone working, a removal takes from the Kool-Aid Factory, which then drops out
        // of staffedBuildings.
        Logic.RemoveFollower();
        Assert.Equal(new[] { 2, 3 }, new[] { kool.Employees, craft.Employees });
        Assert.DoesNotContain(kool, Logic.staffedBuildings);
        // The partly staffed Kool-Aid Factory loses the next worker before the full Craft Corner
        // does.
        Logic.RemoveFollower();
        Assert.Equal(new[] { 1, 3 }, new[] { kool.Employees, craft.Employees });
        Assert.Equal(4, Logic.followers);
    }

    [Fact]
    public void AddFollowersRejectsWhoDoNotFitTheBeds()
    {
        Play();
        // The return value counts the followers rejected. With room for 5: 3 fit, then 3 more
        // leave 1 out, then 2 more leave 2 out.
        Assert.Equal(0, Logic.AddFollowers(3));
        Assert.Equal(1, Logic.AddFollowers(3));
        Assert.Equal(2, Logic.AddFollowers(2));
        Assert.Equal(5, Logic.followers);
        Assert.Equal(5, Logic.unemployed);
        Assert.Equal(5, All<Follower>().Length);
    }

    [Fact]
    public void EscapesResumeWhenTheKoolAidRunsOutAgain()
    {
        Play();
        Logic.AddFollowers(5);
        Logic.koolAid = 0;
        Do("wait 0.1");
        Logic.koolAid = 100;
        Do("wait 0.1");
        Logic.koolAid = 0;
        Do("wait 0.1");
        // Refilling resets the escape, so the second empty spell again loses a follower at once:
        // 5, then 4, then 3.
        Assert.Equal(3, Logic.followers);
    }

    [Fact]
    public void AbductionsRaiseInterestMoreOnceAlarmedAndMostWithATownAgentNear()
    {
        Play();
        Citizen.isAlarmed = true;
        Do("point 45 -25", "click");
        Assert.True(Until(() => Van.passengers == 3, 15));
        // An abduction of 3 with citizens alarmed brings the total to 1.2, against 1.02 when they
        // are not alarmed (Job05).
        Close(1.2f, Logic.fbiLevel + Logic.FBIInterest);
        Do("click RETURN TO HQ");
        Assert.True(Until(() => Van.passengers == 0, 15));
        Logic.fbiLevel = 2;
        Logic.FBIInterest = 0;
        Do("wait 0.1", "point -40 40", "click");
        Assert.True(Until(() => Van.passengers == 3, 15));
        // At level 2 with a town agent near, the abduction raises the total from 2 to 3.5.
        Close(3.5f, Logic.fbiLevel + Logic.FBIInterest);
    }

    [Fact]
    public void AHelicopterFliesOverTheCompoundAndInvestigatesTheBarn()
    {
        Play();
        Logic.fbiLevel = 9;
        Do("wait 0.1");
        FBIHelicopter heli = One<FBIHelicopter>();
        Assert.True(Until(() => heli == null, 20));
        // The helicopter alone lowers the gauge to 90 % and then leaves. One truck remains.
        Assert.Equal(0.9f.ToString("P"), GameObject.Find("HQ/LifeGauge").GetComponent<TextMesh>().text);
        Assert.Single(All<FBITruck>());
    }

    [Fact]
    public void ABribeeDestroyedInRangeLeavesTheBriber()
    {
        Object.Destroy(Bribed().gameObject);
        Do("wait 0.3", "point 0 18", "click", "wait 1.5");
        // The PR Agency card, read after its bribee is destroyed, reports spending zero. "c0"
        // formats zero as currency in the current culture.
        Assert.EndsWith("Spending " + 0f.ToString("c0") + " per second bribing FBI", Get<GUIText>("LogicGUI/HudInfoPanel/Desc").text.Replace('\n', ' '));
    }

    [Fact]
    public void PlaceRefusesShortCashShortKoolAidAndACutRoute()
    {
        Play();
        Blueprint bp = GameObject.Find("Camera/Blueprint").GetComponent<Blueprint>();
        Do("click Dorm", "wait 0.1", "point 12 16");
        Logic.cash = 50;
        // The blueprint reports valid even though cash is short, yet the click places nothing.
        Assert.True(bp.IsValid);
        Do("click");
        Logic.cash = 2000;
        Do("click Monolith", "wait 0.1", "point 12 16");
        Logic.koolAid = 10;
        Assert.True(bp.IsValid);
        Do("click");
        // A Dorm at (0, -18) is refused too, though the blueprint reports valid.
        Do("click Dorm", "wait 0.1", "point 0 -18");
        Assert.True(bp.IsValid);
        Do("click");
        Assert.DoesNotContain(All<Building>(), b => !(b is HQ));
        // No refusal charges cash or adds beds, and no "You built" message is logged.
        Assert.Equal(2000, Logic.cash, 1);
        Assert.Equal(5, Logic.followerSpace);
        Assert.DoesNotContain("You built", Log.ToString());
    }

    [Fact]
    public void BlueprintIsValidOnlyInTheZoneTouchingNothing()
    {
        Play();
        Blueprint bp = GameObject.Find("Camera/Blueprint").GetComponent<Blueprint>();
        Do("click Dorm", "wait 0.1", "point 12 16", "wait 0.02");
        Assert.True(bp.IsValid);
        // At (-40, 10) the blueprint is outside the zone. At (8, 0) it is inside but still
        // invalid. Clicking at either spot builds nothing and keeps the placement active.
        Do("point -40 10", "wait 0.02");
        Assert.False(bp.inZone);
        Assert.False(bp.IsValid);
        Do("click");
        Do("point 8 0", "wait 0.02");
        Assert.True(bp.inZone);
        Assert.False(bp.IsValid);
        Do("click");
        Assert.Empty(All<Dorm>());
        Assert.NotNull(PlayerInput.placing);
    }

    [Fact]
    public void AStarGoesRoundTheBarnAndFindsNoWayIntoIt()
    {
        Play();
        // The path must end exactly at the target and stay outside the square of |x| and |z| below
        // 7. Each leg is sampled every 5 %.
        List<Vector3> path = PathMaster.GetPathFrom(new Vector3(0, 0, -25), new Vector3(0, 0, 25), 1.1f);
        Assert.NotNull(path);
        Assert.Equal(new Vector3(0, 0, 25), path.Last());
        for (int i = 1; i < path.Count; i++)
            for (float t = 0; t <= 1; t += 0.05f)
            {
                Vector3 p = Vector3.Lerp(path[i - 1], path[i], t);
                Assert.False(System.Math.Abs(p.x) < 7 && System.Math.Abs(p.z) < 7, "leg " + i + " at " + p);
            }
        // A target at the barn's centre has no path and returns null.
        Assert.Null(PathMaster.GetPathFrom(new Vector3(0, 0, -25), Vector3.zero));
    }

    [Fact]
    public void GetPathFromPullsAFarEndPointIntoNodeRange()
    {
        Play();
        Vector3 node = new Vector3(66, 0, -25), far = new Vector3(200, 0, 0);
        Vector3 end = PathMaster.GetPathFrom(new Vector3(50, 0, 0), far).Last();
        // From the node at (66, -25) toward (200, 0) the direction is (134, 25), whose length is
        // about 136.3. The end point is 15 units along it, near (80.75, -22.25). A near target
        // such as (40, 10) is kept as it is.
        Close(15, (end - node).magnitude);
        Close(0, ((end - node).normalized - (far - node).normalized).magnitude);
        Assert.Equal(new Vector3(40, 0, 10), PathMaster.GetPathFrom(new Vector3(50, 0, 0), new Vector3(40, 0, 10)).Last());
    }

    [Fact]
    public void NotificationStackKeepsOnlyDialogNotesInTheEndgame()
    {
        Play();
        Notification[] before = NotificationManager.notes.ToArray();
        Assert.NotEmpty(before);
        GameObject.FindWithTag("End").GetComponent<Endgame>().BeginEnding(false);
        Do("wait 0.1");
        // Starting the ending destroys every earlier note and leaves only the "Quickly, Father!"
        // dialog in the stack.
        Assert.All(before, n => Assert.True(n == null));
        Assert.StartsWith("Quickly, Father!", Assert.Single(NotificationManager.notes).message.text);
        // During the endgame an advisor note stays out of the stack and sits at height 1.2.
        // Fifteen seconds later a second dialog, "Blast the FBI!", joins the stack.
        NotificationManager.NewNotify(NotifyIcon.Advisor, "Father, a hint.");
        Do("wait 1");
        Assert.Single(NotificationManager.notes);
        Close(1.2f, All<Notification>().Single(n => n.message.text == "Father, a hint.").transform.position.y);
        Do("wait 15");
        Assert.Equal(2, NotificationManager.notes.Count);
        Assert.StartsWith("Blast the FBI!", NotificationManager.notes[1].message.text);
    }

    [Fact]
    public void NotesWrapAt36AndTheInfoCardAt35KeepingLongWordsWhole()
    {
        Play();
        const string text = "12345678 12345678 12345678 123456789 x Pneumonoultramicroscopicsilicovolcanoconiosis";
        NotificationManager.NewNotify(NotifyIcon.Advisor, text);
        // "12345678 12345678 12345678 123456789" is 36 characters, so " x" starts a new line. The
        // 45-letter word stays whole on its own line.
        Assert.Equal("12345678 12345678 12345678 123456789\nx\nPneumonoultramicroscopicsilicovolcanoconiosis",
            All<Notification>().Last().message.text);
        InfoGUI.ShowCard("Title", null, "", text);
        Do("wait 1");
        // At 35 characters the fourth word no longer fits, since 26 plus " 123456789" gives 36, so
        // it wraps with "x".
        Assert.Equal("12345678 12345678 12345678\n123456789 x\nPneumonoultramicroscopicsilicovolcanoconiosis",
            Get<GUIText>("LogicGUI/HudInfoPanel/Desc").text);
    }

    [Fact]
    public void CheckpointTruckHoldsTheVan()
    {
        Play();
        Logic.fbiLevel = 5;
        // Level 5 puts a checkpoint truck at (0, 35), which lies on the van's route to (0, 42).
        Assert.True(Until(() => All<FBITruck>().Any(t => Near(t, 0, 35)), 10));
        Do("point 0 42", "click");
        FBITruck truck = All<FBITruck>().Single(t => Near(t, 0, 35));
        Assert.True(Until(() => Near(Van, 0, 35, 3), 10));
        Vector3 held = Van.transform.position;
        Do("wait 3.5");
        // The van stays exactly where it is for 3.5 s, then goes on to (0, 42) within 4 s.
        Assert.Equal(held, Van.transform.position);
        Assert.True(Until(() => Near(Van, 0, 42), 4));
    }

    [Fact]
    public void PlacingABuildingReroutesAMovingVan()
    {
        Play();
        Do("point -20 16", "click");
        Assert.True(Until(() => Near(Van, -20, 16), 10));
        Do("point 20 16", "click", "wait 0.3");
        // The Dorm at (4, 16) is placed across the van's route while the van is moving toward (20,
        // 16).
        Build("Dorm", 4, 16);
        Assert.Single(All<Dorm>());
        bool inDorm = false;
        Assert.True(Until(() =>
        {
            Vector3 p = Van.transform.position;
            inDorm |= System.Math.Abs(p.x - 4) < 3 && System.Math.Abs(p.z - 16) < 3;
            return Near(Van, 20, 16);
        }, 10));
        // The van reaches (20, 16) without entering the 3-unit square around the Dorm, so placing
        // the Dorm changed its route.
        Assert.False(inDorm);
    }
}
