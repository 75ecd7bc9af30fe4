/*
 * After 10 seconds, and every 10 seconds after that, spawns one Citizen as a child of this object
 * until there are numOfCitizens children.
 */
using UnityEngine;

public class CitizenSpawner : MonoBehaviour
{
    public Citizen citPrefab;
    public int numOfCitizens;

	void Start ()
    {
        InvokeRepeating("SpawnCit", 10, 10f);
	}
	
	void SpawnCit ()
    {
        if (transform.childCount < numOfCitizens)
        {
            ((Citizen)Instantiate(citPrefab, transform.position, Quaternion.identity)).transform.parent = transform;
        }
	}
}
