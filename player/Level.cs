/*
 * Builds the whole level in code from the single call Build. It names the four layers, sets which
 * layer pairs never collide, fills the static prefab fields through Prefabs, and then creates and
 * wires the scene objects to those prefabs and to each other. Several objects are later found by
 * name or tag, such as "HQ", "Town" and "Recruiter", so those strings tie this file to the game
 * scripts. Place and Road make the repeated pieces: a settlement with its first citizens, and an
 * FBI road with its checkpoint and end.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level, built in code (no scene file): a 150 x 150 ground with the HQ barn at its centre in
/// a 60 x 60 build zone, a farm to the east, a town to the north-west, four FBI roads to the barn,
/// the intro road in the south-east and the escape road to the west. Pass to Host.Load or Host.Run.
/// </summary>
public static partial class Level
{
    public static void Build()
    {
        Host.NameLayer(Buildings, "Buildings");
        Host.NameLayer(Blueprints, "Blueprint");
        Host.NameLayer(Triggers, "Triggers");
        Host.NameLayer(Ground, "Ground");
        // The blueprint and trigger zones never touch the ground; the blueprint also passes over
        // trigger zones and citizens (layer 2), so the van can be sent onto them.
        Physics.IgnoreLayerCollision(Blueprints, Ground);
        Physics.IgnoreLayerCollision(Triggers, Ground);
        Physics.IgnoreLayerCollision(Blueprints, Triggers);
        Physics.IgnoreLayerCollision(Blueprints, 2);
        // Prefabs fills the static fields read below (buildings, follower, truck, node and the
        // rest), so it must run before any of them is used; called later, those reads would hand
        // out null.
        Prefabs();

        // The player camera comes first, so Camera.main finds it.
        GameObject cam = Obj("Camera", null, 0, 60, -34.6f);
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(60, 0, 0);
        cam.AddComponent<Camera>().fov = 65;
        PlayerInput input = cam.AddComponent<PlayerInput>();
        TiltShift tilt = cam.AddComponent<TiltShift>();
        cam.AddComponent<CamControls>();
        cam.AddComponent<MenuWhiteBal>().whiteBal = new Material();
        // The blueprint starts 200 units above the map, and as a child of the camera it moves with
        // it.
        GameObject bp = Solid("Blueprint", cam.transform, 0, 200, 0, 1, 1, 1);
        bp.AddComponent<Blueprint>();
        bp.AddComponent<AudioSource>();
        Box(bp, Blueprints, true);
        // Unity reports trigger contacts only when one of the two colliders has a Rigidbody, so
        // this lets the blueprint's trigger box register the static colliders it passes.
        bp.AddComponent<Rigidbody>();
        // The button row is a copy of the eight building prefabs, kept in the order Prefabs gives
        // them.
        input.buttons = new List<Building>(buildings);
        // Bit mask of layer 2 and Ground: 1 << 2 | 1 << 11 = 4 + 2048 = 2052.
        input.ignoreLayers = 1 << 2 | 1 << Ground;
        input.vanPic = Tex("van");
        input.hqPic = Tex("hq");
        input.myGUIskin = new GUISkin();

        // HUD
        GameObject gui = Obj("LogicGUI", null, 0, 0, 0);
        Logic logic = gui.AddComponent<Logic>();
        gui.AddComponent<InfoGUI>();
        ScenarioScript scenario = gui.AddComponent<ScenarioScript>();
        gui.AddComponent<AudioSource>();
        Transform g = gui.transform;
        // GUIText and GUITexture positions are viewport fractions from 0 to 1, measured from the
        // bottom-left, so y = 0.97 is near the top edge.
        Text("FBILevel", g, 0.03f, 0.97f, "");
        Pic("FBIMeter", g, 0.25f, 0.955f, 0.36f, 0.02f, Tex("meter"));
        Text("KoolAde", g, 0.565f, 0.97f, "");
        Text("Followers", g, 0.72f, 0.97f, "");
        Text("Cash", g, 0.87f, 0.97f, "");
        Text("CashFlow", g, 0.87f, 0.93f, "");
        // A y of -1 puts the panel a full screen height below the view; its title, description and
        // icon at -0.89 to -0.95 sit inside it.
        Transform panel = Pic("HudInfoPanel", g, 0.22f, -1, 0.4f, 0.3f, Tex("panel")).transform;
        Text("Title", panel, 0.12f, -0.89f, "");
        Text("Desc", panel, 0.12f, -0.95f, "");
        Pic("Icon", panel, 0.06f, -0.92f, 0.06f, 0.08f, null);
        Pic("Van", g, 0.095f, 0.79f, 0.15f, 0.1f, null);
        logic.followerPrefab = follower;
        logic.spawnPos = Obj("FollowerSpawn", null, -12, 1, -20).transform;

        // Title menu
        GameObject menu = Obj("_MENU", null, 0, 0, 0);
        MenuStart ms = menu.AddComponent<MenuStart>();
        menu.AddComponent<AudioSource>();
        // The menu camera stands north of the barn at (29, 13.5, 55), turned 180 degrees to face
        // south and tilted 20 degrees down.
        GameObject menuCam = Obj("MenuCam", menu.transform, 29, 13.5f, 55);
        menuCam.transform.rotation = Quaternion.Euler(20, 180, 0);
        menuCam.AddComponent<Camera>();
        ms.menuCam = menuCam;
        ms.menuLogo = Pic("Logo", menu.transform, 0.5f, 0.8f, 0.5f, 0.2f, Tex("logo")).transform;
        ms.playerCam = cam.camera;
        ms.playerTiltshift = tilt;
        GameObject music = Obj("Music", menu.transform, 0, 0, 0);
        input.musicAudio = music.AddComponent<AudioSource>();
        input.musicAudio.Play();
        ms.music = music.transform;
        ms.credit1 = Text("Credit1", menu.transform, 0.5f, 0.1f, "A game by the studio");
        ms.credit2 = Text("Credit2", menu.transform, 0.5f, 0.06f, "Music by the band");
        ms.scenario = scenario;
        ms.envLight = Obj("Sun", null, 0, 50, 0).AddComponent<Light>();

        // Ground, build zone and the HQ barn; its yard opens south, where the van drops off.
        Block("Ground", null, 0, -0.6f, 0, 150, 1, 150, Ground);
        Block("BuildZone", null, 0, -0.5f, 0, 60, 1, 60, Ground).tag = "BuildingZone";
        // This object must stay named HQ, because Abductor.GoHome and FBIHelicopter.Start look it
        // up with GameObject.Find("HQ").
        GameObject hqObj = Obj("HQ", null, 0, 0, 0);
        Box(hqObj, Buildings, false).size = new Vector3(12, 6, 12);
        Solid("Model", hqObj.transform, 0, 0, 0, 12, 6, 12);
        hqObj.AddComponent<AudioSource>();
        HQ hq = hqObj.AddComponent<HQ>();
        hq.ButtonLabel = "The Barn";
        hq.buttonIcon = Tex("barn");
        hq.buttonTooltip = "Our HQ. The van drops recruits off in its yard.";
        Obj("LifeGauge", hqObj.transform, 0, 8, 0).AddComponent<TextMesh>().text = "100 %";
        // Walls centred at x = -4 and 4, each 2 wide, leave a gap from -3 to 3, and the 5-wide
        // DropOff zone at z = -10 fits inside it; its Trigger reacts to objects tagged Recruiter,
        // such as the van.
        Zone("DropOff", hqObj.transform, 0, 1, -10, 5, 4, 6, "Recruiter");
        Block("WallW", hqObj.transform, -4, 0, -10, 2, 6, 8, Buildings);
        Block("WallE", hqObj.transform, 4, 0, -10, 2, 6, 8, Buildings);
        // Spawn shares the DropOff point (0, -10); Abductor.GoHome drives the van there, and a
        // single path node is placed there below.
        hq.spawnPos = Obj("Spawn", hqObj.transform, 0, 0, -10).transform;
        // The gates stand 29 units north, east, south and west, just inside the build zone's edge
        // at 30.
        hq.gatePos = new Transform[] {
            Obj("Gate", hqObj.transform, 0, 0, 29).transform, Obj("Gate", hqObj.transform, 29, 0, 0).transform,
            Obj("Gate", hqObj.transform, 0, 0, -29).transform, Obj("Gate", hqObj.transform, -29, 0, 0).transform };

        // The van starts on the intro road.
        GameObject van = Block("Abductor", null, 35, 1, -58, 2, 2, 2, 0);
        van.tag = "Recruiter";
        van.AddComponent<Rigidbody>();
        van.AddComponent<PathFinder>();
        // Speed can be set after AddComponent because Abductor copies it to the PathFinder only in
        // Start, which runs after this code; checkpointWaitTime 4 replaces the default of 5.
        Abductor abductor = van.AddComponent<Abductor>();
        abductor.capacity = 3;
        abductor.speed = 10;
        abductor.checkpointWaitTime = 4;
        Obj("TutorialFollow", van.transform, 35, 1, -58);

        GameObject introObj = Obj("Intro", null, 0, 0, 0);
        IntroTutorial intro = introObj.AddComponent<IntroTutorial>();
        intro.introVanDriveTo = Obj("IntroDriveTo", introObj.transform, 35, 0, -45).transform;
        // The end drive target (-64, -35) is the same spot as the last single path node and the
        // EndgameDetect zone.
        intro.endVanDriveTo = Obj("EndDriveTo", introObj.transform, -64, 0, -35).transform;
        GameObject introObjs = Obj("IntroObjs", introObj.transform, 0, 0, 0);
        Zone("IntroTownDetect", introObjs.transform, 15, 1, -38, 10, 6, 10, null).AddComponent<IntroTownDetect>();
        Solid("Sign", Obj("IntroPost", introObj.transform, 0, 0, 0).transform, 0, 1.5f, -17, 1, 3, 0.2f);
        ms.tutorial = intro;

        // Path graph: a zone of nodes 9 apart over the map, and single nodes at the map's edge and in the yard.
        GameObject pm = Obj("PathMaster", null, 0, 0, 0);
        pm.AddComponent<PathMaster>().nodePrefab = node;
        // NodeZone spans 126 x 126, which is 63 on each side of the origin, so the road-start
        // nodes below at 66 lie outside it.
        Obj("NodeZone", pm.transform, 0, 0, 0, 126, 1, 126).AddComponent<NodeZone>().nodePrefab = node;
        // (0, -10) is the yard; (0, 66), (66, -25), (-66, 10) and (10, -66) are the starts of the
        // four FBI roads; (-64, -35) is the end of the escape road.
        foreach (Vector3 p in new[] { new Vector3(0, 0, -10), new Vector3(0, 0, 66), new Vector3(66, 0, -25),
            new Vector3(-66, 0, 10), new Vector3(10, 0, -66), new Vector3(-64, 0, -35) })
            Obj("Node", pm.transform, p);

        Place("Farm", 45, -25, 3);
        // Place names its object Town, which Follower.Escape finds by name and uses as its
        // destination.
        Transform town = Place("Town", -40, 40, 3);
        scenario.fbiTownSpawnPos = new Transform[] {
            Obj("AgentSpawn", town, -34, 1, 34).transform, Obj("AgentSpawn", town, -46, 1, 46).transform };
        // The town trucks exist from the start, but their renderers are switched off here, so they
        // are not drawn.
        scenario.fbiTownTrucksSpawn = new Renderer[] {
            Solid("TownTruck", town, -32, 1, 44, 4, 2, 4).renderer, Solid("TownTruck", town, -48, 1, 36, 4, 2, 4).renderer };
        foreach (Renderer r in scenario.fbiTownTrucksSpawn)
            r.enabled = false;
        scenario.fbiPrefab = truck;
        scenario.fbiTownPrefab = townAgent;
        scenario.heliPrefab = heli;
        // Each road runs from the map edge through a checkpoint to a point 6.5 from the barn
        // centre, half a unit beyond its 12-wide box; the south road instead ends at (0, -10) in
        // the yard.
        scenario.fbiSpawnPos = new VehiclePath[] {
            Road("RoadN", 0, 66, 0, 35, 0, 6.5f), Road("RoadE", 66, -25, 28, -18, 6.5f, 0),
            Road("RoadW", -66, 10, -35, 10, -6.5f, 0), Road("RoadS", 10, -66, 10, -40, 0, -10) };

        GameObject nm = Obj("NotificationManager", null, 0, 0, 0);
        NotificationManager notes = nm.AddComponent<NotificationManager>();
        notes.notifyTex_ = new Texture2D[] { Tex("Advisor"), Tex("Danger"), Tex("Van"), Tex("FBI"), Tex("FBILvlUp") };
        notes.notePrefab_ = note;
        notes.bellSound_ = nm.AddComponent<AudioSource>();
        notes.fbiSound = new AudioClip();

        // Climax: the countdown slides in from above the screen.
        GameObject mc = Obj("MonolithClimax", null, 0, 0, 0);
        MonolithClimax climax = mc.AddComponent<MonolithClimax>();
        mc.AddComponent<AudioSource>();
        climax.end = new Vector3(0.5f, 0.88f, 0);
        climax.envLight = ms.envLight;
        climax.music = music.transform;
        GUITexture timer = Pic("VictoryTimer", mc.transform, 0.5f, 1.2f, 0.2f, 0.06f, Tex("timer"));
        timer.gameObject.AddComponent<AudioSource>();
        Text("Clock", timer.transform, 0.47f, 1.2f, "").gameObject.AddComponent<AudioSource>();
        GameObject ml = Obj("MothershipLight", mc.transform, 0, 50, 0);
        MonolithMothershipLight mml = ml.AddComponent<MonolithMothershipLight>();
        ml.AddComponent<Light>().enabled = false;
        Obj("BuildingLight", ml.transform, 0, 50, 0).AddComponent<Light>().enabled = false;
        // The array length must match the loop count of 3. The beams stand at x = -20, 0 and 20,
        // are 40 tall and are centred at y = 20, so each reaches from the ground up.
        mml.targets = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject beam = Solid("Beam", mc.transform, -20 + 20 * i, 20, 20, 2, 40, 2);
            beam.tag = "MonolithBeam";
            beam.AddComponent<WonderBeamScroll>();
            beam.renderer.enabled = false;
            mml.targets[i] = beam;
        }

        // Endings: the escape road runs west to EndgameDetect, past the endgame checkpoint trucks.
        GameObject eg = Obj("Endgame", null, 0, 0, 0);
        eg.tag = "End";
        Endgame endgame = eg.AddComponent<Endgame>();
        eg.AddComponent<AudioSource>();
        endgame.firePrefab = fire;
        endgame.motherHUD = new Texture2D[] { Tex("advisor"), Tex("mother1"), Tex("mother2"), Tex("mother3") };
        GameObject blockers = Obj("EndgameBlockers", eg.transform, 0, 0, 0);
        // The blockers lie across the north road at z = 50 and the east road at x = 58; the group
        // is built inactive.
        Block("Blocker", blockers.transform, 0, 1, 50, 12, 4, 2, Buildings);
        Block("Blocker", blockers.transform, 58, 1, -25, 2, 4, 12, Buildings);
        blockers.SetActiveRecursively(false);
        endgame.endgameBlockers = blockers;
        Zone("EndgameDetect", null, -64, 1, -35, 6, 6, 12, null).AddComponent<EndgameDetect>();
        // Going west along the escape road, this 40-deep trigger at x = -45 comes first, then the
        // trucks' spots at x = -58, then the EndgameDetect zone at x = -64.
        GameObject tt = Zone("TriggerFBITrucks", null, -45, 1, -35, 4, 6, 40, null);
        TriggerFBITrucks trucks = tt.AddComponent<TriggerFBITrucks>();
        trucks.toSpawn = new FBITruck[2];
        trucks.dests = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            // The truck spots are 6 apart: i = 0 gives z = -32 and i = 1 gives z = -38.
            Vector3 p = new Vector3(-58, 1, -32 - 6 * i);
            // The copies are made now and deactivated, so they are out of play until enabled;
            // toSpawn and dests share indices, and each Dest sits on its truck's spot.
            trucks.toSpawn[i] = (FBITruck)Object.Instantiate(truck, p, Quaternion.identity);
            trucks.toSpawn[i].gameObject.SetActiveRecursively(false);
            trucks.dests[i] = Obj("Dest", tt.transform, p).transform;
        }

        GUITexture cursorPic = Pic("CursorGUI", null, 0.5f, 0.5f, 0.05f, 0.06f, null);
        CursorGUI cursor = cursorPic.gameObject.AddComponent<CursorGUI>();
        cursorPic.gameObject.AddComponent<AudioSource>();
        cursor.cursorNormal = Tex("cursorNormal");
        cursor.cursorHover = Tex("cursorHover");
        cursor.cursorClick = Tex("cursorClick");
        cursor.cursorSelected = Tex("cursorSelected");
        cursor.clickTip_ = Text("ClickTip", cursorPic.transform, 0.5f, 0.04f, "");
        Obj("Advisor", null, 0, 0, 0).AddComponent<Advisor>();

        GUITexture pause = Pic("PauseStuff", null, 0.5f, 0.45f, 0.6f, 0.6f, Tex("pausePanel"));
        // The pause object is handed to the input before it is deactivated, so the input keeps a
        // direct reference to it.
        input.pauser = pause.gameObject.AddComponent<PauseStuff>();
        pause.gameObject.SetActiveRecursively(false);
    }

    /// <summary>A farm or town: a CitizenSpawner with its first citizens as children.</summary>
    static Transform Place(string name, float x, float z, int citizens)
    {
        // The spawner and the citizens share the place's own point.
        Transform place = Obj(name, null, x, 0, z).transform;
        CitizenSpawner spawner = Obj(name + "Spawner", place, x, 1, z).AddComponent<CitizenSpawner>();
        spawner.citPrefab = citizen;
        spawner.numOfCitizens = citizens;
        // Citizens stand 0.4 apart around x: for the farm, with x = 45 and 3 citizens, they stand
        // at 44.6, 45 and 45.4.
        for (int i = 0; i < citizens; i++)
            ((Citizen)Object.Instantiate(citizen, new Vector3(x - 0.4f + 0.4f * i, 1, z), Quaternion.identity)).transform.parent = spawner.transform;
        return place;
    }

    /// <summary>An FBI road from the map's edge: its checkpoint on the way and its end at the barn.</summary>
    static VehiclePath Road(string name, float x, float z, float cx, float cz, float ex, float ez)
    {
        // The VehiclePath object marks the road's start; its checkpoint and end become its
        // children but keep the world positions given.
        GameObject g = Obj(name, null, x, 1, z);
        VehiclePath v = g.AddComponent<VehiclePath>();
        v.checkPointNode = Obj("Checkpoint", g.transform, cx, 1, cz).transform;
        v.endNode = Obj("End", g.transform, ex, 0, ez).transform;
        return v;
    }
}
