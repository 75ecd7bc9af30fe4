/*
 * During the endgame, a Recruiter entering activates each preset truck and sends toSpawn[i] to
 * dests[i].
 */
using UnityEngine;

public class TriggerFBITrucks : MonoBehaviour {
	
	public FBITruck[] toSpawn;
	public Transform[] dests;
	
	void OnTriggerEnter(Collider other) {
		if (Endgame.endgameActive && other.CompareTag("Recruiter")) {
			for(int i=0; i<toSpawn.Length; i++)  {
				toSpawn[i].gameObject.SetActiveRecursively(true);
				toSpawn[i].Init(dests[i].position,FBIToSpawn.Checkpoint);
			}
		}
	}
}
