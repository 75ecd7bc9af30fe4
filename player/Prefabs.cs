/*
 * Creates each prefab the level hands out, once, when Level.Build calls Prefabs before it wires
 * the scene. Each prefab is assembled like a scene object, tuned, and then registered through
 * Host.Prefab. Units come from Unit, which adds a trigger box and a Rigidbody only for FBI units
 * and a PathFinder only when given a speed above 0. Buildings come from Bldg, which sets their
 * costs, button text and bounds. The static fields keep the results for Level.Build, and the
 * buildings array fixes the order of the button row.
 */
using UnityEngine;

/// <summary>
/// The level's prefabs (assets out of the scene): units, the path node, the note, the fire and
/// the eight buildings of the button row, with their tuning.
/// </summary>
public static partial class Level
{
    static PathNode node;
    static Follower follower;
    static Citizen citizen;
    static FBITruck truck;
    static FBITown townAgent;
    static FBIHelicopter heli;
    static GameObject note, fire;
    static Building[] buildings;

    static void Prefabs()
    {
        // This bare PathNode has no shape and is handed to PathMaster and NodeZone as nodePrefab.
        node = Prefab(new GameObject("PathNode").AddComponent<PathNode>());

        follower = Unit("Follower", 1, 2, 1, false, 4).AddComponent<Follower>();
        follower.escapeInterestRise = 0.34f;
        Prefab(follower);

        // A speed of 0 means citizens get no PathFinder.
        GameObject c = Unit("Citizen", 1, 2, 1, false, 0);
        c.tag = "Citizen";
        Box(c, 2, true);   // "Ignore Raycast": not clickable, and the blueprint passes over it
        citizen = c.AddComponent<Citizen>();
        // These values replace Citizen's defaults of 0.05, 0.1 and 0.2: Abducted adds 0.34
        // normally, 0.4 once alarmed, and 0.5 whenever a town agent is within 30 units, even if
        // alarmed.
        citizen.interestRise = 0.34f;
        citizen.alarmedInterestRise = 0.4f;
        citizen.witnessedInterestRise = 0.5f;
        Prefab(citizen);

        truck = Prefab(Unit("FBITruck", 4, 2, 4, true, 6).AddComponent<FBITruck>());
        townAgent = Unit("FBITown", 1, 2, 1, true, 3).AddComponent<FBITown>();
        // With the default 6 patrol points, the agent walks a hexagon of points 8 units from its
        // spawn, one every 60 degrees.
        townAgent.patrolRadius = 8;
        Prefab(townAgent);
        // A speed of 0 skips the PathFinder, because the helicopter moves itself in Update at its
        // own speed of 8.
        heli = Unit("FBIHelicopter", 4, 2, 4, true, 0).AddComponent<FBIHelicopter>();
        heli.speed = 8;
        Prefab(heli);
        Rover rover = Unit("Rover", 2, 2, 2, false, 0).AddComponent<Rover>();
        rover.range = 20;
        Prefab(rover);

        // A y of 1.2 puts the note above the top of the screen.
        GUITexture n = Pic("Note", null, 0.85f, 1.2f, 0.28f, 0.1f, Tex("note"));
        Notification nt = n.gameObject.AddComponent<Notification>();
        nt.icon = Pic("Icon", n.transform, 0.74f, 1.2f, 0.05f, 0.07f, null);
        nt.message = Text("Message", n.transform, 0.87f, 1.2f, "");
        note = Host.Prefab(n.gameObject);

        fire = Solid("Fire", null, 0, 1, 0, 2, 2, 2);
        fire.AddComponent<ParticleEmitter>();
        Host.Prefab(fire);
        GameObject sign = Obj("MoneySign", null, 0, 0, 0);
        sign.AddComponent<TextMesh>().text = "$";
        Host.Prefab(sign);
        GameObject money = Obj("MoneyParticle", null, 0, 0, 0);
        ParticleEmitter pe = money.AddComponent<ParticleEmitter>();
        pe.localVelocity = new Vector3(0, 0, 10);
        pe.minEmission = 10;
        pe.maxEmission = 20;
        ParticleFollow mp = Prefab(money.AddComponent<ParticleFollow>());

        // Bldg takes the label, cash cost, Kool-Aid cost, employee slots and required FBI level;
        // only the Monolith costs Kool-Aid (50).
        Dorm dorm = Bldg<Dorm>("Dorm", 100, 0, 0, 0, "Beds for 10 more acolytes.");
        dorm.beds = 10;
        Factory craft = Bldg<Factory>("Craft Corner", 150, 0, 3, 0, "Acolytes craft trinkets for cash.");
        craft.incomePerEmployee = 5;
        Smoke(craft);
        KoolAidFactory kool = Bldg<KoolAidFactory>("Kool-Aid Factory", 150, 0, 3, 0, "Acolytes brew Kool-Aid.");
        kool.koolAidPerEmployee = 5;
        Smoke(kool);
        RecruitmentGarage garage = Bldg<RecruitmentGarage>("Garage", 200, 0, 1, 1, "A faster van with one more seat.");
        Zone("DropOff", garage.transform, 0, 1, 0, 10, 4, 10, "Recruiter");
        Dorm large = Bldg<Dorm>("Large Dorm", 300, 0, 0, 2, "Beds for 30 more acolytes.");
        large.beds = 30;
        RobertHut hut = Bldg<RobertHut>("Robert Sentry", 200, 0, 0, 3, "Robert catches runaways and FBI.");
        hut.robertPrefab = rover;
        FBIBriber pr = Bldg<FBIBriber>("PR Agency", 300, 0, 0, 4, "Bribes FBI units in its range.");
        pr.closeFbiSuspDecTime = 2;
        pr.moneySignPrefab = sign.transform;
        pr.moneyParticlePrefab = mp;
        Zone("Range", pr.transform, 0, 1, 0, 50, 40, 50, "");
        Wonder mono = Bldg<Wonder>("Monolith", 300, 50, 0, 0, "Three Monoliths bring the Ascension.");
        // This order becomes the button row's order. Each building is registered as a prefab only
        // after its extra children, such as the DropOff and Range zones, are in place.
        buildings = new Building[] { dorm, craft, kool, garage, large, hut, pr, mono };
        foreach (Building b in buildings)
            Host.Prefab(b.gameObject);
    }

    /// <summary>A building with its box on the Buildings layer and a "Model" child.</summary>
    static T Bldg<T>(string label, float cash, float kool, int slots, int fbiLevel, string tip) where T : Building
    {
        GameObject g = Obj(label, null, 0, 0, 0);
        Box(g, Buildings, false).size = new Vector3(6, 4, 6);
        Solid("Model", g.transform, 0, 0, 0, 6, 4, 6);
        T b = g.AddComponent<T>();
        // Each building refers to itself as its own prefab.
        b.prefab = b;
        b.ButtonLabel = label;
        b.buttonIcon = Tex(label);
        b.buttonTooltip = tip;
        b.cashCost = cash;
        b.koolCost = kool;
        b.employeeSpace = slots;
        b.prereqFBILevel = fbiLevel;
        // The bounds are 7 x 7, one unit wider than the 6 x 6 collider.
        b.boundsSize = new Vector3(7, 4, 7);
        return b;
    }

    static void Smoke(Building b)
    {
        // Smoke looks for the Model child that Bldg creates, so it only works on buildings made by
        // Bldg.
        Obj("Smoke", b.transform.Find("Model"), 0, 3, 0).AddComponent<ParticleEmitter>();
    }
}
