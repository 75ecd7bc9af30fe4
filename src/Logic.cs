/*
 * Holds the game economy in static fields and advances it each frame. Buildings add cash and
 * Kool-Aid, followers earn income and drink Kool-Aid, and FBI interest rises and rolls over into
 * levels. Followers fill building jobs through two lists: vacantBldgs holds buildings with open
 * slots and staffedBuildings holds full ones. AddFollowers, AddBuilding and RemoveFollower keep
 * these lists and the unemployed count in step. Awake resets the statics and Start creates the
 * lists, so the static methods need both to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Logic : MonoBehaviour
{
    public static string playerName = "United Blisstonians";
    float initCash = 952f;
    float initKool = 100f;
    int initFollowerSpace = 5;

    public static int followerSpace = 5;
    public static float cash = 20000;
    public static float incomePerFollower = 1f;
    public static float koolAid = 10000f;
    public static float koolAidPerFoll = 1f;
    float initFBIRate;
    public static float fbiRate;
    public static int fbiLevel;
    static float fbiInterest;
    public static float FBIInterest
    {
        get { return fbiInterest; }
        set 
        { 
            fbiInterest = value;
            // Only one level is gained per set. A value of 2.5 becomes one more level and 1.5
            // interest, and the next set rolls that over again.
            if(fbiInterest >= 1f)
            {
                FBILevelUp();
                fbiInterest -= 1f;
            }
        }
    }

    public static int followers;
    public float minFollowerLoseTime = 5;
    bool justEscaped = false;
    public static int unemployed;

    static List<Follower> millers;

    public static List<Building> vacantBldgs;
    public static List<Building> staffedBuildings;

    public Follower followerPrefab;
    public static Follower statFollowerPrefab;
    public Transform spawnPos;
    static Vector3 zonePos;

    public static List<Transform> citizens;
    public static float CashRate
    {
        get { return incomePerFollower * followers + otherIncome; }
    }

    public static float otherIncome;
    public static float koolAidRate;
    static AudioSource audioS;

	// Use this for initialization
    void Start()
    {
        Debug.Log("Started");
        statFollowerPrefab = followerPrefab;
        staffedBuildings = new List<Building>();
        vacantBldgs = new List<Building>();
        millers = new List<Follower>();
        zonePos = spawnPos.position;
    }

    void Awake()
    {
        Debug.Log("Awoken");
        cash = initCash;
        fbiRate = initFBIRate;
        followerSpace = initFollowerSpace;
        koolAid = initKool;
        fbiLevel = 0;
        FBIInterest = 0;
        unemployed = 0;
        followers = 0;
        justEscaped = false;
        monolithCount = 0;

        citizens = new List<Transform>();
        foreach(GameObject g in GameObject.FindGameObjectsWithTag("Citizen"))
        {
            citizens.Add(g.transform);
        }

        audioS = audio;
    }
	
	// Update is called once per frame
	void Update ()
    {
        koolAidRate = 0;
        otherIncome = 0;
        // The rates are rebuilt from zero every frame, so each building's Cash and KoolAid are
        // re-read rather than summed over time.
        foreach(Building b in staffedBuildings)
        {
            otherIncome += b.Cash;
            koolAidRate += b.KoolAid;
        }

        foreach(Building b in vacantBldgs)
        {
            otherIncome += b.Cash;
            koolAidRate += b.KoolAid;
        }

        FBIInterest += fbiRate * Time.deltaTime;
        cash += CashRate * Time.deltaTime;
        if(!IntroTutorial.vanGameplayOnly)
        {
            koolAidRate += 2f;
        }
        koolAid += koolAidRate * Time.deltaTime;
        // Consumption is followers times koolAidPerFoll per second. For example, 5 followers at 1
        // each drain 5 L/s, against the buildings' rate plus 2 once the tutorial is over.
        koolAid -= followers * koolAidPerFoll * Time.deltaTime;

        if(koolAid < 0)
        {
            koolAid = 0;
            // justEscaped stays true for minFollowerLoseTime after an escape, so only one follower
            // leaves per interval while the supply is empty. Restocking stops the wait and clears
            // the flag.
            if(!justEscaped)
            {
                StartCoroutine("EscapeFollower");
            }
        }
        else
        {
            StopCoroutine("EscapeFollower");
            justEscaped = false;
        }
	}

    static void FBILevelUp()
    {
        fbiLevel++;
    }

    IEnumerator EscapeFollower()
    {
        NotificationManager.NewNotify(NotifyIcon.Advisor, 
            "Father! We are out of Kool-Aid, and a follower is leaving to spread lies to the FBI. Build a Robert to catch them",
            10, null, true);
        justEscaped = true;
        millers[0].Escape();
        RemoveFollower();
        yield return new WaitForSeconds(minFollowerLoseTime);
        justEscaped = false;
    }

    public static void RemoveFollower()
    {
        if(followers < 1)
        {
            Debug.LogError("No followers to remove");
        }
        millers.RemoveAt(0);
        --followers;

        // The lost job comes first from the unemployed count, then from a partly staffed building,
        // and only then from a full one, which rejoins the vacancy list.
        if(unemployed > 0)
        {
            --unemployed;
        }
        else if(vacantBldgs.Exists(b => b.Employees > 0))
        {
            foreach(Building b in vacantBldgs)
            {
                if(b.Employees > 0)
                {
                    --b.Employees;
                    vacantBldgs.Remove(b);
                    Debug.Log("Removed from " + b.name + " Now employs " + b.Employees);
                    MakeVacant(b);
                    break;
                }
            }
        }
        else
        {
            foreach(Building b in staffedBuildings)
            {
                if(b.Employees > 0)
                {
                    --b.Employees;
                    staffedBuildings.Remove(b);
                    Debug.Log("Removed from " + b.name + " Now employs " + b.Employees);
                    MakeVacant(b);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns rejected followers (people who do not fit into our space)
    /// </summary>
    /// <param name="numAdding"></param>
    public static int AddFollowers(int numAdding)
    {
        
        audioS.Play();
        // Rejects whatever would exceed followerSpace. For example, space 5 with 3 followers and 4
        // arriving gives a reject of 2, so 2 are added.
        int reject = (numAdding - followerSpace) + followers;
        reject = Mathf.Max(0, reject);

        numAdding -= reject;
        followers += numAdding;
        unemployed += numAdding;

        FindJobs();

        for(int i = 0; i < numAdding; ++i)
        {
            millers.Add((Follower)Instantiate(statFollowerPrefab, zonePos, Quaternion.identity));
        }

        return reject;
    }

    //should be new construction
    public static void AddBuilding(Building building)
    {
        cash -= building.cashCost;
        koolAid -= building.koolCost;

        // Buildings with no jobs only charge their cost. Otherwise all jobs are reassigned from
        // scratch: every building is emptied and made vacant, and all followers become unemployed
        // before FindJobs refills them.
        if(building.employeeSpace == 0)
        {
            return;
        }

        MakeVacant(building);

        foreach(Building b in staffedBuildings)
        {
            MakeVacant(b);
        }
        staffedBuildings.Clear();

        foreach(Building b in vacantBldgs)
        {
            b.Employees = 0;
        }

        unemployed = followers;
        FindJobs();
    }

    static void MakeVacant(Building building)
    {
        // A KoolAidFactory goes to the front of the vacancy list, so FindJobs staffs it before
        // other buildings.
        if(building is KoolAidFactory) //tertiary priority for FBI attention
        {
            vacantBldgs.Insert(0, building);
        }
        else
        {
            vacantBldgs.Add(building);
        }
    }

    static void FindJobs()
    {
        if(vacantBldgs.Count == 0)
        {
            return;
        }

        int i = 0;

        // Each pass gives one job to the front building. A building that is not yet full is
        // re-queued, at the back unless it is a KoolAidFactory. For example, with buildings A and
        // B of space 2 and 3 unemployed: A gets 1, then B gets 1, then A gets 2 and moves to
        // staffedBuildings.
        for(; i < unemployed; ++i)
        {
            if(vacantBldgs.Count == 0)
            {
                break;
            }
            Building b = vacantBldgs[0];
            ++b.Employees;
            vacantBldgs.RemoveAt(0);

            if(b.Employees < b.employeeSpace)
            {
                MakeVacant(b);
            }
            else
            {
                staffedBuildings.Add(b);
            }
        }
        // i counts only the jobs actually given, so followers left over when vacancies run out
        // stay unemployed.
        unemployed -= i;
    }

    public static int monolithCount;
    public ScenarioScript scenario;
}
