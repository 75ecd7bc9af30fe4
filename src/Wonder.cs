/*
 * Each monolith adds 0.01 to Logic.fbiRate and raises the shared monolith count on Awake; the info
 * card shows that count out of 3. isValid is static, so setting IsValid on one Wonder applies to
 * all of them, and every level load resets it.
 */
using UnityEngine;

public class Wonder : Building
{
    public static bool isValid = true;

    protected override void Awake()
    {
        base.Awake();

        Logic.fbiRate += .01f;
        Logic.monolithCount++;
    }

    #region Child Overrides

    public override bool IsValid
    {
        get 
        {
            return isValid && Logic.cash >= base.cashCost && Logic.koolAid >= base.koolCost; 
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
            return buttonTooltip + "\n\nTotal Monoliths built: " + Logic.monolithCount + "/3";
        }
    }
    #endregion

    private void OnLevelWasLoaded()
    {
        isValid = true;
    }
}
