/*
 * Each test rebuilds the game's statics and scene through Start or Play, then drives it with typed
 * commands passed to Do, advances time with wait or Until, and asserts on Logic statics, scene
 * objects, the Log text and Screen output. Start or Play must come first in every test, because
 * they reset the statics and replace Log with a new writer. Screen returns only the text appended
 * after its own call, so each check sees the current frame.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>One test for each job of JOBS.md, played through the level as the player plays it.</summary>
public class JobTests
{
    [Fact]
    public void Job01_TitleMenu()
    {
        Start();
        // The title menu that Start leaves up keeps the game paused, with time frozen at a scale
        // of 0.
        Assert.True(PlayerInput.isPaused);
        Assert.Equal(0, Time.timeScale);
        string s = Screen();
        // Screen prints each label inside double quotes. The leading space in " MUSIC?" and " HQ
        // GFX?" is part of the label text.
        foreach (string c in new[] { "\"United Blisstonians\"", "\" MUSIC?\"", "\" HQ GFX?\"", "\"www.studio.example\"", "\"PLAY GAME >>\"", "\"[X] QUIT GAME\"" })
            Assert.Contains(c, s);
        // The typed text begins with a space and is appended to the name. The expected value is
        // the first 26 characters of "United Blisstonians of the Thirty Golden Suns", so the
        // stored name stops at "of the".
        Do("click United", "type  of the Thirty Golden Suns");
        Assert.Equal("United Blisstonians of the", Logic.playerName);
        Do("click  MUSIC?");
        Assert.False(Get<AudioSource>("_MENU/Music").enabled);
        Do("click www");
        // Clicking the link writes an OpenURL line to the log.
        Assert.Contains("OpenURL http://www.studio.example", Log.ToString());
        // The 2.5 s wait lets the switch from menu to play finish. After it the main camera is on
        // and the menu camera is off.
        Do("click PLAY GAME", "wait 2.5");
        Assert.False(PlayerInput.isPaused);
        Assert.True(Camera.main.enabled);
        Assert.False(Get<Camera>("_MENU/MenuCam").enabled);
        Assert.Contains("... Exile is not forever", Log.ToString());
    }

    [Fact]
    public void Job02_PauseDuringPlay()
    {
        Play();
        // Escape pressed while a Dorm is being placed both pauses the game and drops the
        // placement.
        Do("click Dorm", "key Escape");
        Assert.True(PlayerInput.isPaused);
        Assert.Null(PlayerInput.placing);
        // A second spent paused must leave koolAid unchanged. After resuming, the same second must
        // raise it.
        float kool = Logic.koolAid;
        Do("wait 1");
        Assert.Equal(kool, Logic.koolAid);
        Do("click PLAY GAME", "wait 1");
        Assert.False(PlayerInput.isPaused);
        Assert.True(Logic.koolAid > kool);
        Do("key Escape");
        Assert.True(PlayerInput.isPaused);
        Do("key Escape");
        Assert.False(PlayerInput.isPaused);
    }

    [Fact]
    public void Job03_Tutorial()
    {
        Start();
        Do("click PLAY GAME", "wait 2.5");
        // The HUD has no Cash label until the van reaches the tutorial trigger.
        Assert.DoesNotContain("guitext Cash", Screen());
        Assert.True(Van.transform.position.z > -58);
        Assert.Contains("Exile is not forever", Log.ToString());
        // The click at (15, -38) drives the van into the trigger. The HUD appears one frame after
        // vanGameplayOnly clears, hence the extra wait 0.1.
        Do("point 15 -38", "click");
        Assert.True(Until(() => !IntroTutorial.vanGameplayOnly, 5));
        Do("wait 0.1");
        Assert.Contains("guitext Cash", Screen());
        Assert.Contains("At last, a promised land for the United Blisstonians!", Log.ToString());
        Assert.True(Until(() => Near(Van, 0, -10), 8));
    }

    [Fact]
    public void Job04_VanControl()
    {
        Play();
        // A right click with nothing selected leaves placing null.
        Do("rclick");
        Assert.Null(PlayerInput.placing);
        Do("click SELECT VAN");
        Assert.Same(Van, PlayerInput.placing);
        // The plain click sets (-15, 15) as the destination, and the shift-click adds (15, 15) as
        // a following waypoint. The van is therefore expected at each point in turn.
        Do("wait 0.1", "point -15 15", "click", "hold LeftShift", "point 15 15", "click", "release LeftShift");
        Assert.True(Until(() => Near(Van, -15, 15, 2.5f), 8));
        Assert.True(Until(() => Near(Van, 15, 15), 8));
        Do("click RETURN TO HQ");
        Assert.True(Until(() => Near(Van, 0, -10), 8));
        // The right click cancels the van selection, so the later left click at (15, 15) must not
        // move the van. The 1 s wait and the position check confirm this.
        Do("point 15 15", "rclick", "wait 0.1", "click");
        Assert.Null(PlayerInput.placing);
        Do("wait 1");
        Assert.True(Near(Van, 0, -10));
    }

    [Fact]
    public void Job05_Recruiting()
    {
        Play();
        // Clicking the town at (-40, 40) sends the van to recruit until it holds 3 passengers, and
        // the town spawner is left with no citizens.
        Do("point -40 40", "click");
        Assert.True(Until(() => Van.passengers == 3, 15));
        Assert.Equal(0, GameObject.Find("Town/TownSpawner").transform.childCount);
        // Adding level and interest measures the total rise, whether or not interest has rolled
        // over into a new level.
        Close(1.02f, Logic.fbiLevel + Logic.FBIInterest);
        // With room for only 2 followers, the third recruit stays in the van, which the check
        // passengers == 1 confirms.
        Logic.followerSpace = 2;
        Do("click RETURN TO HQ");
        Assert.True(Until(() => Logic.followers > 0, 15));
        Assert.Equal(2, Logic.followers);
        Assert.Equal(1, Van.passengers);
        Assert.Equal(2, All<Follower>().Length);
    }

    [Fact]
    public void Job06_EconomyAndHud()
    {
        Play();
        Build("Craft Corner", -12, 16);
        Logic.AddFollowers(5);
        // Interest 0.9 plus 0.2 gained in one second gives 1.1. That raises fbiLevel to 1 and
        // leaves interest near 0.1.
        Logic.FBIInterest = 0.9f;
        Logic.fbiRate = 0.2f;
        Do("mouse 737 730");
        float cash = Logic.cash, kool = Logic.koolAid;
        Do("wait 1");
        // One second with 5 followers and a staffed Craft Corner brings in $20 and uses 3
        // Kool-Aid, matching the "+ $ 20" cash-flow label.
        Close(cash + 20, Logic.cash, 0.1f);
        Close(kool - 3, Logic.koolAid, 0.1f);
        Assert.Equal(1, Logic.fbiLevel);
        Close(0.1f, Logic.FBIInterest, 0.03f);
        string s = Screen();
        // The Cash label has a two-character prefix before the number, which Substring(2) strips
        // off.
        Close(Logic.cash, float.Parse(Get<GUIText>("LogicGUI/Cash").text.Substring(2)), 1);
        Assert.Contains("guitext CashFlow 0.87 0.93 \"+ $ 20\"", s);
        Assert.Contains("guitext Followers 0.72 0.97 \"5/5\"", s);
        Assert.Contains("guitext FBILevel 0.03 0.97 \"1\"", s);
        // The Craft Corner employs 3 of the 5 followers, leaving 2 idle.
        Assert.Contains("Capacity: 5/5\\n > Idle acolytes: 2\"", s);
        Close(0.36f * Logic.FBIInterest, GameObject.Find("LogicGUI/FBIMeter").transform.localScale.x, 0.001f);
    }

    [Fact]
    public void Job07_OutOfKoolAid()
    {
        Play();
        Logic.AddFollowers(5);
        // With no Kool-Aid, one follower leaves within a frame (5 becomes 4) and becomes the
        // single follower marked IsRobertTarg.
        Logic.koolAid = 0;
        Do("wait 0.1");
        Assert.Equal(4, Logic.followers);
        Assert.Contains("We are out of Kool-Aid", Log.ToString());
        Follower runaway = All<Follower>().Single(f => f.IsRobertTarg);
        // The next departure comes between 4.5 s and 5.1 s after the first.
        Do("wait 4.5");
        Assert.Equal(4, Logic.followers);
        Do("wait 0.6");
        Assert.Equal(3, Logic.followers);
        float interest = Logic.FBIInterest;
        // The runaway walks to the town at (-40, 40) and is destroyed there. Its arrival adds 0.34
        // to FBIInterest.
        Assert.True(Until(() => runaway == null, 25));
        Assert.True(Near(runaway, -40, 40, 2));
        Close(interest + 0.34f, Logic.FBIInterest);
    }

    [Fact]
    public void Job08_Building()
    {
        Play();
        string s = Screen();
        // At the start the Dorm button carries a $100 tooltip, and no Garage button is offered.
        Assert.Contains("gui Button 32 696 96 48 \"\" tooltip \"Dorm\\n$100", s);
        Assert.DoesNotContain("Garage", s);
        Logic.cash = 120;
        Do("wait 0.1");
        s = Screen();
        // After one frame with $120, the Craft Corner button shows its $150 price as button text.
        Assert.Contains("\"$150\\n\" tooltip \"Craft Corner", s);
        Do("click Dorm", "wait 0.1", "point 12 16");
        Blueprint bp = GameObject.Find("Camera/Blueprint").GetComponent<Blueprint>();
        // The blueprint follows the pointed ground spot to within 0.2.
        Assert.True(Near(bp, 12, 16, 0.2f));
        Assert.True(bp.IsValid);
        Do("click");
        // The Dorm costs $100, so cash goes from 120 to 20.
        Assert.Equal(20, Logic.cash, 1);
        Assert.True(Near(One<Dorm>(), 12, 16, 0.2f));
        // The base room for 5 followers plus the Dorm's 10 beds gives 15.
        Assert.Equal(15, Logic.followerSpace);
        Assert.Contains("You built a Dorm!", Log.ToString());
        Assert.Null(PlayerInput.placing);
    }

    [Fact]
    public void Job09_Staffing()
    {
        Play();
        Build("Craft Corner", -12, 16);
        Logic.AddFollowers(3);
        Factory craft = One<Factory>();
        // With only a Craft Corner standing, all 3 followers work there.
        Assert.Equal(3, craft.Employees);
        // Building a Kool-Aid Factory moves all 3 workers into it and leaves the Craft Corner
        // empty.
        Build("Kool-Aid Factory", 0, 18);
        Assert.Equal(3, One<KoolAidFactory>().Employees);
        Assert.Equal(0, craft.Employees);
        Build("Craft Corner", 12, 16);
        Build("Craft Corner", -16, 2);
        // Four buildings of 3 places each give 12 places, and 3 are filled, so 9 stay empty. The
        // advisor message can take up to 50 s.
        Assert.True(Until(() => Log.ToString().Contains("Father, we have 9 empty positions"), 50));
    }

    [Fact]
    public void Job10_BuildingEffects()
    {
        Play();
        Logic.cash = 5000;
        Logic.koolAid = 1000;
        Logic.fbiLevel = 3;
        Build("Dorm", -18, 16);
        Build("Craft Corner", -6, 16);
        Build("Kool-Aid Factory", 6, 16);
        Build("Garage", 18, 16);
        Build("Robert Sentry", -18, -2);
        Build("Monolith", 18, -2);
        // The base room of 5 plus the Dorm's 10 gives 15.
        Assert.Equal(15, Logic.followerSpace);
        Rover robert = One<Rover>();
        // The Robert Sentry places a Rover at its own spot, and no RobertHut object remains in the
        // scene.
        Assert.True(Near(robert, -18, -2, 0.2f));
        Assert.Empty(All<RobertHut>());
        Close(0.01f, Logic.fbiRate, 0.0001f);
        Assert.Equal(1, Logic.monolithCount);
        Logic.AddFollowers(7);
        Do("wait 0.1");
        Assert.Equal(15, Logic.otherIncome);
        Assert.Equal(17, Logic.koolAidRate);
        Abductor van = Van;
        Assert.Equal(4, van.capacity);
        Close(12, van.speed);
        Close(12, van.GetComponent<PathFinder>().speed);
        Close(2, van.checkpointWaitTime);
        // A second Craft Corner draws workers, yet the garage keeps 1 employee and the van's
        // capacity stays at 4.
        Build("Craft Corner", 12, 26);
        Assert.Equal(1, One<RecruitmentGarage>().Employees);
        Assert.Equal(4, van.capacity);
    }

    [Fact]
    public void Job11_SelectingABuilding()
    {
        Play();
        Build("Dorm", 6, 16);
        Renderer model = One<Dorm>().transform.Find("Model").renderer;
        Transform card = GameObject.Find("LogicGUI/HudInfoPanel").transform;
        // Clicking the built Dorm selects it. Over 1.5 s the info card rises into view, and the
        // model's outline becomes opaque.
        Do("wait 0.3", "point 6 16", "click", "wait 1.5");
        Assert.True(card.position.y > 0.2f);
        Assert.Equal("Dorm", Get<GUIText>("LogicGUI/HudInfoPanel/Title").text);
        Assert.Equal("Beds for 10 more acolytes.\nBeds: 10", Get<GUIText>("LogicGUI/HudInfoPanel/Desc").text);
        Assert.Equal(1, model.material.GetColor("_OutlineColor").a);
        // Clicking empty ground deselects the Dorm: the card drops out of view and the outline
        // alpha returns to 0.
        Do("point -15 20", "click", "wait 1.5");
        Assert.True(card.position.y < -0.5f);
        Assert.Equal(0, model.material.GetColor("_OutlineColor").a);
        // A right click deselects in the same way as a click on empty ground.
        Do("point 6 16", "click", "wait 1.5", "rclick", "wait 1.5");
        Assert.True(card.position.y < -0.5f);
        Assert.Equal(0, model.material.GetColor("_OutlineColor").a);
    }

    [Fact]
    public void Job12_FbiEscalation()
    {
        Play();
        ScenarioScript scenario = GameObject.Find("LogicGUI").GetComponent<ScenarioScript>();
        // Level 2 posts an "[FBI Lvl 2]" note, puts 11 town agents in the scene and enables every
        // truck spawner.
        Logic.fbiLevel = 2;
        Do("wait 0.2");
        Assert.Contains("[FBI Lvl 2]", Log.ToString());
        FBITown[] agents = All<FBITown>();
        Assert.Equal(11, agents.Length);
        Assert.All(scenario.fbiTownTrucksSpawn, r => Assert.True(r.enabled));
        Vector3 at = agents[0].transform.position;
        Do("wait 6.1");
        Assert.NotEqual(at, agents[0].transform.position);
        Logic.fbiLevel = 3;
        Do("wait 0.2");
        // Level 3 sets the shared Citizen.isAlarmed flag.
        Assert.True(Citizen.isAlarmed);
        Do("wait 6.1");
        Logic.fbiLevel = 5;
        Do("wait 0.2");
        // Level 5 spawns 4 checkpoint trucks, and each road's checkpoint node must get a truck
        // within 8 s.
        Assert.Equal(4, All<FBITruck>().Count(t => t.type == FBIToSpawn.Checkpoint));
        foreach (VehiclePath road in scenario.fbiSpawnPos)
            Assert.True(Until(() => All<FBITruck>().Any(t => Near(t, road.checkPointNode.position.x, road.checkPointNode.position.z)), 8), road.name);
        // Level 9 brings one helicopter and one truck of type Truck.
        Logic.fbiLevel = 9;
        Assert.True(Until(() => All<FBIHelicopter>().Length == 1, 12));
        Assert.Single(All<FBITruck>(), t => t.type == FBIToSpawn.Truck);
    }

    [Fact]
    public void Job13_FbiAtTheBarn()
    {
        Play();
        TextMesh gauge = GameObject.Find("HQ/LifeGauge").GetComponent<TextMesh>();
        Logic.fbiLevel = 4;
        // "P" formats 0.9 as a percentage in the current culture, the same way the gauge shows it.
        Assert.True(Until(() => gauge.text == 0.9f.ToString("P"), 20));
        Assert.Contains("An FBI agent reached our barn!", Log.ToString());
        Do("wait 0.1");
        Assert.Empty(All<FBITruck>());
        // investigationProgress is private, so it is set through reflection. With it at 0.1 and
        // level 6, the endgame is expected to start within 20 s.
        typeof(HQ).GetField("investigationProgress", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(One<HQ>(), 0.1f);
        Logic.fbiLevel = 6;
        Assert.True(Until(() => Endgame.endgameActive, 20));
        Do("wait 0.1");
        Assert.Contains("Quickly, Father! We must escape!", Log.ToString());
    }

    [Fact]
    public void Job14_Bribing()
    {
        FBITruck agent = Bribed();
        // The bribe particles follow the agent returned by Bribed.
        Assert.Same(agent.transform, One<ParticleFollow>().toFollow);
        float cash = Logic.cash;
        Do("wait 0.5");
        // Half a second of bribing lowers cash and brings the agent's Suspicion below 1.
        Assert.True(Logic.cash < cash);
        Assert.True(agent.Suspicion < 1);
        Assert.True(Until(() => agent.isLeaving, 2));
        Do("wait 0.1");
        Assert.Empty(All<ParticleFollow>());
        Assert.True(Until(() => agent == null, 20));
        // The gauge still reads 100 % because the bribed agent left without investigating the
        // barn.
        Assert.Equal("100 %", GameObject.Find("HQ/LifeGauge").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void Job15_RobertSentries()
    {
        Play();
        Logic.cash = 5000;
        Logic.fbiLevel = 3;
        Do("wait 0.1");
        Build("Robert Sentry", -22, -2);
        Logic.AddFollowers(5);
        // One frame without Kool-Aid starts a single escape, and refilling afterwards stops any
        // more from leaving.
        Logic.koolAid = 0;
        Do("wait 0.1");
        Logic.koolAid = 1000;
        Follower runaway = All<Follower>().Single(f => f.IsRobertTarg);
        Assert.Equal(4, Logic.followers);
        Assert.True(Until(() => runaway == null, 10));
        // The sentry catches the runaway, so the follower returns (back to 5) and no interest is
        // added.
        Assert.Equal(5, Logic.followers);
        Assert.Equal(0, Logic.FBIInterest);
        Logic.fbiLevel = 5;
        // Level 5 spawns 4 trucks, and the sentry removes one. None of the remaining trucks is
        // west of x = -20, near the sentry.
        Assert.True(Until(() => All<FBITruck>().Length == 4, 8));
        Assert.True(Until(() => All<FBITruck>().Length == 3, 10));
        Assert.DoesNotContain(All<FBITruck>(), t => t.transform.position.x < -20);
    }

    [Fact]
    public void Job16_MonolithClimax()
    {
        Play();
        Logic.cash = 5000;
        Logic.koolAid = 1000;
        GameObject.Find("Intro").GetComponent<IntroTutorial>().skipTutorial = true;
        Light sun = Get<Light>("Sun");
        Build("Monolith", -14, 16);
        Build("Monolith", 0, 18);
        // Two monoliths do not start the climax. The third starts it within 1.1 s.
        Assert.False(MonolithClimax.climaxing);
        Build("Monolith", 14, 16);
        Assert.Equal(3, Logic.monolithCount);
        Assert.True(Until(() => MonolithClimax.climaxing, 1.1f));
        Assert.Contains("BLESSED is Our Family!", Log.ToString());
        // During the climax Wonder.isValid is false and 7 helicopters are present.
        Assert.False(Wonder.isValid);
        Assert.Equal(7, All<FBIHelicopter>().Length);
        float camX = Camera.main.transform.position.x;
        Do("wait 1.2");
        Assert.NotEqual(camX, Camera.main.transform.position.x);
        Assert.True(sun.intensity < 0.9f);
        Close(0.88f, GameObject.Find("MonolithClimax/VictoryTimer").transform.position.y);
        // The pattern accepts a clock reading under five minutes, from 00:00:00 to 00:04:59.
        Assert.Matches("^00:0[0-4]:\\d\\d$", Get<GUIText>("MonolithClimax/VictoryTimer/Clock").text);
        Assert.All(GameObject.FindGameObjectsWithTag("MonolithBeam"), b => Assert.True(b.renderer.enabled));
        Assert.False(Endgame.endgameActive);
        Assert.True(Until(() => Endgame.endgameActive, 4));
        Do("wait 0.1");
        Assert.Contains("Come on Father, let's leave these chumps", Log.ToString());
    }

    [Fact]
    public void Job17_Endings()
    {
        Play();
        Build("Craft Corner", -12, 16);
        // Building positions are read before the ending starts, covering both vacant and staffed
        // buildings.
        Vector3[] bldgs = Logic.vacantBldgs.Concat(Logic.staffedBuildings).Select(b => b.transform.position).ToArray();
        GameObject.FindWithTag("End").GetComponent<Endgame>().BeginEnding(false);
        Do("wait 0.5");
        Assert.Contains("Quickly, Father!", Log.ToString());
        Assert.NotEmpty(bldgs);
        // Each building gets one Fire clone at its position, listed in the same order as bldgs.
        Assert.Equal(bldgs, All<ParticleEmitter>().Where(p => p.name == "Fire(Clone)").Select(p => p.transform.position));
        Assert.DoesNotContain("guitext Cash", Screen());
        Do("wait 29");
        Assert.True(Near(Van, 0, -10));
        Assert.Empty(All<FBITruck>());
        Assert.True(Until(() => All<FBITruck>().Length == 2, 10));
        // The white-balance material starts with red at 0 and climbs past 0.99 while the van
        // drives to (-64, -35).
        Material white = Camera.main.GetComponent<MenuWhiteBal>().whiteBal;
        Assert.Equal(0, white.color.r);
        Assert.True(Until(() => white.color.r > 0.99f, 20));
        Assert.True(Near(Van, -64, -35, 3));
        // The ending returns to the paused title menu.
        Assert.True(Until(() => PlayerInput.isPaused, 40));
        Assert.Contains("For there is only one true end in this life", Log.ToString());
        Assert.Contains("\"PLAY GAME >>\"", Screen());
        Assert.Equal(952, Logic.cash);
    }

    [Fact]
    public void Job18_Notifications()
    {
        Play();
        Build("Dorm", 12, 16);
        Dorm dorm = One<Dorm>();
        Notification note = All<Notification>().Single(n => n.message.text == "You built a Dorm!");
        Assert.Equal("Dorm", note.icon.texture.name);
        // Holding the left arrow for 0.5 s pans the camera until the Dorm shows right of x = 600.
        Do("hold LeftArrow", "wait 0.5", "release LeftArrow", "wait 0.5");
        Assert.True(Camera.main.WorldToScreenPoint(dorm.transform.position).x > 600);
        Vector3 p = note.transform.position;
        // The note's position is in viewport units, so it is scaled to a 1024 by 768 screen.
        // Clicking it centres the camera on the Dorm, at (512, 384), without starting a placement.
        Do("mouse " + (int)(p.x * 1024) + " " + (int)(p.y * 768), "click", "wait 1.5");
        Vector3 seen = Camera.main.WorldToScreenPoint(dorm.transform.position);
        Close(512, seen.x, 2);
        Close(384, seen.y, 2);
        Assert.Null(PlayerInput.placing);
        // notes[0] is placed higher on screen than notes[1].
        Assert.True(NotificationManager.notes[0].transform.position.y > NotificationManager.notes[1].transform.position.y);
        Assert.True(Until(() => note == null, 5));
        Logic.fbiLevel = 1;
        Do("wait 0.2");
        // The FBI note starts fully transparent and fades in during the next half second.
        Notification fbi = All<Notification>().Single(n => n.message.text.StartsWith("[FBI Lvl 1]"));
        Assert.True(fbi.isFBI);
        Assert.Equal(0, fbi.guiTexture.color.a);
        Do("wait 0.5");
        Assert.NotEqual(0, fbi.guiTexture.color.a);
    }

    [Fact]
    public void Job19_Cursor()
    {
        Play();
        Do("rclick", "point 20 10");
        string s = Screen();
        // Each cursor state draws a 48 by 48 texture with its own name, and ClickTip shows the
        // hint for that state, empty when nothing is hovered or selected.
        Assert.Contains("48 48 \"cursorNormal\"", s);
        Assert.Contains("guitext ClickTip 0.5 0.04 \"\"", s);
        Do("point 0 0");
        s = Screen();
        Assert.Contains("48 48 \"cursorHover\"", s);
        Assert.Contains("\"[LEFT-CLICK] to select.\"", s);
        Do("click SELECT VAN", "wait 0.2");
        s = Screen();
        Assert.Contains("48 48 \"cursorSelected\"", s);
        Assert.Contains("\"[LEFT-CLICK] to place, [SHIFT-CLICK] to set waypoints, [RIGHT-CLICK] to cancel.\"", s);
        Do("click Dorm", "wait 0.1");
        Assert.Contains("\"[LEFT-CLICK] to place, [RIGHT-CLICK] to cancel.\"", Screen());
    }

    [Fact]
    public void Job20_Citizens()
    {
        Play();
        Transform town = GameObject.Find("Town/TownSpawner").transform;
        Do("point -40 40", "click");
        // Recruiting empties the town spawner. Three citizens come back within 31 s, at (-40, 40),
        // and the count stays at 3 for 10 s more.
        Assert.True(Until(() => town.childCount == 0, 15));
        Assert.True(Until(() => town.childCount == 3, 31));
        Do("wait 10");
        Assert.Equal(3, town.childCount);
        Assert.All(town.GetComponentsInChildren<Citizen>(), c => Assert.True(Near(c, -40, 40, 0.1f)));
    }

    [Fact]
    public void Job21_Pathfinding()
    {
        Play();
        int nodes = All<PathNode>().Length;
        Do("point 0 20", "click");
        bool inBarn = false;
        Assert.True(Until(() =>
        {
            Vector3 p = Van.transform.position;
            // Every frame checked while the van drives to (0, 20) records whether it was inside
            // the barn's square of |x| and |z| below 6.
            inBarn |= System.Math.Abs(p.x) < 6 && System.Math.Abs(p.z) < 6;
            return Near(Van, 0, 20);
        }, 15));
        Assert.False(inBarn);
        // The node count is the same before and after the trip, so pathfinding added no nodes.
        Assert.Equal(nodes, All<PathNode>().Length);
    }
}
