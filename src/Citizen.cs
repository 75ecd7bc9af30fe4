using UnityEngine;

/// <summary>
/// A townsperson or farmer the van can take aboard; each one taken raises FBI interest.
/// </summary>
public class Citizen : MonoBehaviour
{
    public static bool isAlarmed;

    public float interestRise = 0.05f;
    public float alarmedInterestRise = 0.1f;
    public float witnessedInterestRise = 0.2f;
    public float witnessRange = 30;

    void OnLevelWasLoaded()
    {
        isAlarmed = false;
    }

    /// <summary>
    /// Called by the Recruiter that takes this citizen aboard.
    /// </summary>
    public void Abducted()
    {
        float rise = isAlarmed ? alarmedInterestRise : interestRise;
        if (ScenarioScript.townAgents != null)
        {
            foreach (FBITown agent in ScenarioScript.townAgents)
            {
                if (agent != null && (agent.transform.position - transform.position).magnitude < witnessRange)
                    rise = witnessedInterestRise;
            }
        }
        Logic.FBIInterest += rise;
        Destroy(gameObject);
    }
}
