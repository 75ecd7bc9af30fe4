using UnityEngine;

/// <summary>
/// An FBI car or truck on the roads: a Checkpoint stays at its spot and holds the van, the others
/// drive to the barn.
/// </summary>
public class FBITruck : FBI {
	
	public FBIToSpawn type;
	
	public void Init (Vector3 dest, FBIToSpawn nType) {
		type = nType;
		GetComponent<PathFinder>().GoTo(dest);
	}
}
