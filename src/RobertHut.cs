/*
 * Never stays in the scene: on Awake it spawns a Rover at its own x and z at height 4, then
 * destroys itself, so buying one yields a Rover. It skips the path-blocking test because nothing
 * is left standing to block the path.
 */
using UnityEngine;

public class RobertHut : Building
{
    public Rover robertPrefab;

    public bool isValid = true;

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
            return buttonTooltip;
        }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();

        Instantiate(robertPrefab, new Vector3(transform.position.x, 4, transform.position.z), Quaternion.identity);
        Destroy(gameObject);
    }

    protected override bool CheckIfPathIsBlocked(Vector3 pos)
    {
        return false;
    }

}
