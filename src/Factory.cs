/// <summary>
/// The factory produces income for each acolyte working in it.
/// </summary>

using UnityEngine;

/// <summary>
/// Reports incomePerEmployee × Employees as Cash. The particle emitters under Model show whether
/// the factory is working: they are off on Awake, on when staffed, off while an FBI agent is in
/// contact, and on again when contact ends if anyone still works there.
/// </summary>
public class Factory : Building
{
    public float incomePerEmployee = 5f;

    private ParticleEmitter[] particles;

    private bool isValid = true;

    #region Child Overrides

    public override bool IsValid
    {
        get
        {
            // Unlike Dorm, cash must be strictly above cashCost, not equal to it.
            return isValid && Logic.cash > cashCost;
        }
        set
        {
            isValid = value;
        }
    }

    public override float Cash
    {
        get
        {
            // For example, 3 employees at 5 each give 15.
            return incomePerEmployee * Employees;
        }
    }

    protected override string InfoCard
    {
        get
        {
            return buttonTooltip + "\nAcolytes working: " + Employees + "/" + employeeSpace + "\nIncome: " + Cash;
        }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        particles = transform.Find("Model").GetComponentsInChildren<ParticleEmitter>();
        foreach (ParticleEmitter p in particles)
            p.emit = false;
    }

    public override void OnStaffed()
    {
        base.OnStaffed();

        foreach (ParticleEmitter p in particles)
            p.emit = true;
    }

    protected override void OnFBI(FBI fbi)
    {
        base.OnFBI(fbi);

        foreach (ParticleEmitter p in particles)
            p.emit = false;
    }

    protected override void OnUnFBI(FBI fbi)
    {
        base.OnUnFBI(fbi);

        if (employees > 0)
            foreach (ParticleEmitter p in particles)
                p.emit = true;
    }
}
