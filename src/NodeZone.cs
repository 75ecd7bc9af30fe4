/*
 * Fills the zone's scaled area with a centred grid of path nodes and can later delete the nodes
 * covered by a building's bounds. Both methods share the grid origin, spacing and column count, so
 * GetNodes must run before BlockNodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class NodeZone : MonoBehaviour {
	
	public PathNode nodePrefab;
	List<PathNode> nodes;
	float xStart;
	float zStart;
	float distBetween;
	
	int numHorizNodes;
	
	public List<PathNode> GetNodes (float nDistBetween) {
		nodes = new List<PathNode>();
		// Nodes sit at 60% of the given distance: with 15 and an x scale of 100, the spacing is 9
		// and the grid has 11 columns.
		distBetween = nDistBetween * 0.6f;
		numHorizNodes = Mathf.FloorToInt(transform.localScale.x / distBetween);
		int numVertNodes = Mathf.FloorToInt(transform.localScale.z / distBetween);
		
		// Centres the grid on the zone: with 11 columns at spacing 9, the first column sits 45
		// units left of the zone's position.
		xStart = transform.position.x - (numHorizNodes-1) * distBetween/2;
		zStart = transform.position.z - (numVertNodes-1) * distBetween/2;
		
		for (int j=0; j<numVertNodes; j++) {
			for (int i=0; i<numHorizNodes; i++) {
				PathNode newNode = (PathNode) Instantiate(nodePrefab, new Vector3(xStart + i * distBetween, 0, zStart + j * distBetween), Quaternion.identity);
				nodes.Add(newNode);
				newNode.transform.parent = transform;
			}
		}
		
		return nodes;
	}
	
	public void BlockNodes (Bounds newBdg, Vector3 centre) {		
		// Converts the bounds, shifted by centre, into column and row ranges; rounding min up and
		// max down keeps only the nodes inside the bounds.
		int xMin = Mathf.CeilToInt((newBdg.min.x + centre.x - xStart) / distBetween);
		int zMin = Mathf.CeilToInt((newBdg.min.z + centre.z - zStart) / distBetween);
		int xMax = Mathf.FloorToInt((newBdg.max.x + centre.x - xStart) / distBetween);
		int zMax = Mathf.FloorToInt((newBdg.max.z + centre.z - zStart) / distBetween);
		
		Debug.Log(centre);
		for (int j=zMin; j<=zMax; j++) {
			for (int i=xMin; i<=xMax; i++) {
				Debug.Log(i + " " + j);
				// Nodes were added row by row, so column i of row j sits at index numHorizNodes *
				// j + i.
				nodes[numHorizNodes * j + i].isBlocked = true;
				Destroy(nodes[numHorizNodes * j + i].gameObject);
			}
		}
	}
}
