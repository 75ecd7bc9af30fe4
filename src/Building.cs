/// <summary>
/// Base class for buildings placed around the HQ
/// </summary>

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for placeable buildings. Subclasses supply IsValid and InfoCard, and react to staffing and
/// agent contact through the virtual hooks below.
/// </summary>
public abstract class Building : MonoBehaviour, ISelectable, IPlaceable
{
    public Building prefab;

    /// <summary>
    /// This is shown when building is selected.
    /// </summary>
    protected TextMesh infoCard;

    /// <summary>
    /// How long FBI staff in this building will be inactive (paid off)
    /// </summary>
    public float fbiInactiveTime = 10;

    /// <summary>
    /// The Renderer component whose material shows the outline.
    /// </summary>
    private Renderer rend;

    /// <summary>
    /// How much space we need in the path for this building
    /// </summary>
    public Vector3 boundsSize;

    /// <summary>
    /// Some buildings can't be built until a certain FBI level is reached
    /// </summary>
    public int prereqFBILevel;

    /// <summary>
    /// The HQ's position PathMaster uses for pathblocking detection.
    /// </summary>
    protected static Vector3 hqPos;

    /// <summary>
    /// The paths position PathMaster uses for pathblocking detection.
    /// </summary>
    protected static Vector3[] pathPos;

    #region ISelectable things
    public string ButtonLabel;
    public Texture2D buttonIcon;
    public string buttonTooltip;

    public bool KeepPlacing
    {
        get { return false; }
    }
    #endregion

    #region Placing Things
    public float cashCost;
    public float koolCost;
    #endregion

    #region Follower Things
    public float suspicionChange;
    public int employeeSpace;
    protected int employees;
    public int Employees
    {
        get { return employees; }
        set
        {
            // OnStaffed runs before the new count is stored, so overrides still see the old
            // employees value. Only an increase triggers it.
            if (value > employees)
                OnStaffed();

            employees = value;
            // Stored count is kept within 0..employeeSpace. For example, 12 with space 10 stores
            // 10, but OnStaffed has already run.
            employees = Mathf.Clamp(value, 0, employeeSpace);
        }
    }
    /// <summary>
    /// Determines how many FBI are near this building.
    /// </summary>
    private int fbis = 0;
    public bool isFBId
    {
        get
        {
            return fbis > 0;
        }
    }
    public virtual float Cash
    {
        get { return 0f; }
    }
    public virtual float KoolAid
    {
        get { return 0f; }
    }
    #endregion

    public Vector3 BlueprintSize
    {
        get
        {
            // Falls back to a child named "Model" when the root has no renderer. Awake uses the
            // same rule to find the outline renderer.
            if (renderer != null)
                return renderer.bounds.size;
            else
                return transform.Find("Model").renderer.bounds.size;
        }
    }

    protected virtual void Awake()
    {
        // The selection outline is drawn through this renderer's material.
        rend = renderer != null ? renderer : transform.Find("Model").renderer;
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Enable this Building's outline, to highlight it.
    /// </summary>
    public void Select()
    {
        InfoGUI.ShowCard(ButtonLabel, buttonIcon, buttonTooltip, InfoCard);

        // Only the outline alpha changes, so the tint set on the material is kept between select
        // and deselect.
        Color c = rend.material.GetColor("_OutlineColor");
        c.a = 1;
        rend.material.SetColor("_OutlineColor", c);
    }

    /// <summary>
    /// Disable this Building's outline.
    /// </summary>
    public void Deselect()
    {
        Color c = rend.material.GetColor("_OutlineColor");
        c.a = 0;
        rend.material.SetColor("_OutlineColor", c);
    }

    public void Place(Vector3 pos)
    {
        // Nothing is created when cash or Kool Aid falls short, or when the spot would cut a
        // route. Height is forced to 0 before the path check.
        if (Logic.cash < cashCost || Logic.koolAid < koolCost)
        {
            return;
        }

        pos.y = 0;
        if (CheckIfPathIsBlocked(pos))
        {
            return;
        }

        Building b = (Building)Instantiate(prefab, pos, Quaternion.identity);
        Logic.AddBuilding(b);
        NotificationManager.NewNotify(buttonIcon, "You built a " + ButtonLabel + "!", 5, b.transform, false, false);
        // AddToLogic runs on the instance Place was called on, so that instance's field values are
        // the ones added.
        this.AddToLogic();
        // Path nodes are refreshed only after the new building exists.
        PathMaster.NodesChanged();
    }

    protected virtual bool CheckIfPathIsBlocked(Vector3 pos)
    {
        // A temporary box collider on the Buildings layer marks the footprint so PathMaster routes
        // around it before anything is built.
        GameObject testBlock = new GameObject();
        testBlock.layer = LayerMask.NameToLayer("Buildings");
        testBlock.transform.position = pos;
        testBlock.AddComponent<BoxCollider>();
        testBlock.GetComponent<BoxCollider>().size = boundsSize;

        // Relies on HQ.Awake having filled hqPos and pathPos. With no gates the spot never counts
        // as blocked.
        foreach (Vector3 gatePos in Building.pathPos)
        {
            List<Vector3> path = PathMaster.GetPathFrom(Building.hqPos, gatePos, 1.1f);
            // Blocked means some gate has no path from the HQ spawn point, or its path exceeds 50
            // nodes. The test block is destroyed on both returns.
            if (path == null || path.Count > 50)
            {
                Destroy(testBlock);
                return true;
            }
        }
        Destroy(testBlock);
        return false;
    }

    /// <summary>
    /// Called by the FBI agent.
    /// Tells this building that an agent has come in contact.
    /// </summary>
    /// <param name="fbi"></param>
    public void FBId(FBI fbi)
    {
        OnFBI(fbi);
    }

    /// <summary>
    /// Called by the FBI agent.
    /// Tells this building that an agent has left contact.
    /// </summary>
    /// <param name="fbi"></param>
    public void UnFBId(FBI fbi)
    {
        OnUnFBI(fbi);
    }


    #region Child Overridables

    /// <summary>
    /// Called when a building is placed, to add to Logic's building getter
    /// </summary>
    protected virtual void AddToLogic()
    {

    }

    /// <summary>
    /// Called when employees are added to the building.
    /// Mostly makes the kool-aid factory and money press start working.
    /// </summary>
    public virtual void OnStaffed()
    {
    }

    /// <summary>
    /// Called when an FBI agent comes in contact with this building.
    /// </summary>
    protected virtual void OnFBI(FBI fbi)
    {
    }

    /// <summary>
    /// Called when an FBI agent leaves contact with this building.
    /// </summary>
    protected virtual void OnUnFBI(FBI fbi)
    {
    }

    #endregion
    #region Child Overrides

    /// <summary>
    /// Whether or not this building can be placed
    /// </summary>
    public abstract bool IsValid { get; set; }

    /// <summary>
    /// The buildings info text to be shown in the menu
    /// </summary>
    protected abstract string InfoCard { get; }
    #endregion

    /// <summary>
    /// A helicopter entering this trigger starts investigating this building.
    /// </summary>
    protected void OnTriggerEntered(Transform other)
    {
        FBIHelicopter copter = other.GetComponent<FBIHelicopter>();
        if (copter != null)
            copter.InvestigateBuilding(this);
    }

}
