using UnityEngine;

/// <summary>
/// A follower standing at the compound. An escaping one walks to the "Town" object to tell the FBI
/// unless a Robert catches it first.
/// </summary>
public class Follower : MonoBehaviour, IRobertTarg
{
    public float escapeInterestRise = 0.2f;
    bool isEscaping;

    public bool IsRobertTarg
    {
        get { return isEscaping; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public GameObject Owner
    {
        get { return gameObject; }
    }

    public void Escape()
    {
        isEscaping = true;
        GetComponent<PathFinder>().GoTo(GameObject.Find("Town").transform.position);
    }

    public void Caught()
    {
        isEscaping = false;
        Logic.AddFollowers(1);
        Destroy(gameObject);
    }

    void OnFinishedPath()
    {
        if (!isEscaping)
            return;
        isEscaping = false;
        Logic.FBIInterest += escapeInterestRise;
        Destroy(gameObject);
    }
}
