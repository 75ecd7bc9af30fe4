/*
 * A building that reports koolAidPerEmployee × Employees as KoolAid. Its single particle emitter
 * turns on when staffed, off while an FBI agent is in contact, and back on after contact only if
 * employees remain.
 */
using UnityEngine;

public class KoolAidFactory : Building
{
    public float koolAidPerEmployee = 5f;

    private ParticleEmitter particles;

    private bool isValid = true;

    #region Child Overrides

    public override bool IsValid
    {
        get
        {
            // Cash must be strictly above cashCost.
            return isValid && Logic.cash > base.cashCost;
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
            // For example, 4 employees at 5 each give 20.
            return koolAidPerEmployee * Employees;
        }
    }

    protected override string InfoCard
    {
        get
        {
            return buttonTooltip + "\nAcolytes working: " + Employees + "/" + employeeSpace + "\nKool Aid Rate: " + Employees * koolAidPerEmployee;
        }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        // Only the first emitter found among the children is switched.
        particles = GetComponentInChildren<ParticleEmitter>();
        particles.emit = false;
    }

    public override void OnStaffed()
    {
        base.OnStaffed();
        particles.emit = true;
    }

    protected override void OnFBI(FBI fbi)
    {
        base.OnFBI(fbi);

        particles.emit = false;
    }

    protected override void OnUnFBI(FBI fbi)
    {
        base.OnUnFBI(fbi);

        if (employees > 0)
            particles.emit = true;
    }
}
