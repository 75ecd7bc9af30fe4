/*
 * Builds the navigation graph from its children, each of which is either a NodeZone grid or a
 * single node, and links the nodes that are within range. A path query adds temporary start and
 * end nodes to the shared sources list, runs AStarHelper over it, removes them again and returns
 * positions. The class also tracks active PathFinder movers so NodesChanged can have each one
 * re-check its route.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathMaster : MonoBehaviour {
	
	public PathNode nodePrefab;
	static PathNode nodePrefabS;
	
	public bool drawWaypoints;
	
	public int[] gridDimensions = new int[] {20, 20};
	public float gridSpacing = 50;
	
	static List<PathNode> sources = null;
	
	static public List<PathNode> solvedPath = new List<PathNode>();
	
	static float maxDistFromNode;
	
	static List<PathFinder> currentMovers;
	
	void Awake() {
	}
	
	void Start () {
		Debug.Log("pathing");
		drawWaypoints = false;
		
		// Starts as a plain distance of 15 for NodeZone spacing and becomes 225 when squared
		// below; every later use treats it as a squared distance.
		maxDistFromNode = 15.0f;
		sources = new List<PathNode>();
		
		foreach (Transform t in transform) {
			Debug.Log(t.name);
			NodeZone nz = t.GetComponent<NodeZone>();
			if (nz != null) {
				sources.AddRange(nz.GetNodes(maxDistFromNode));
			} else {
				sources.Add(t.gameObject.AddComponent<PathNode>());
			}
		}
		
		// ConnectPoints and AddNode triple this again, so nodes link when closer than the square
		// root of 675, about 26 units.
		maxDistFromNode *= maxDistFromNode;
		
		AStarHelper.layerMaskBdg = 1 << LayerMask.NameToLayer("Buildings");
		CalcPaths();
		
		nodePrefabS = nodePrefab;
		currentMovers = new List<PathFinder>();
	}
	
	void OnDrawGizmos () {
	}
	
	public void Draw (int startPoint, int endPoint, Color inColor) {
		Debug.DrawLine(sources[startPoint].Position, sources[endPoint].Position, inColor);
	}
	
	
	static int Closest (List<PathNode> inNodes, Vector3 toPoint) {
		int closestIndex = -1;
		float minDistance = float.MaxValue;
		for (int i = 0; i < inNodes.Count; i++) {
			if (AStarHelper.Invalid<PathNode>(inNodes[i])) {
				continue;
			}
			float distance = (inNodes[i].Position - toPoint).magnitude;
			// Ties go to the later node, and a node at distance zero is always taken.
			if (distance != 0 && distance > minDistance) continue;
			
			minDistance = distance;
			closestIndex = i;
		}
		return closestIndex;
	}
	
	static public List<Vector3> GetPathFrom (Vector3 start, Vector3 end) {
		return GetPathFrom(start, end, 0);
	}
	
	static public List<Vector3> GetPathFrom (Vector3 start, Vector3 end, float castRadius) {
		end = MakeValidPoint(end);
		// Temporary start and end nodes join the graph for this search and leave it right after.
		PathNode startNode = (PathNode) Instantiate(nodePrefabS, start, Quaternion.identity);
		PathNode endNode = (PathNode) Instantiate(nodePrefabS, end, Quaternion.identity);
		
		sources = PathNode.AddNode(sources, startNode, maxDistFromNode);
		sources = PathNode.AddNode(sources, endNode, maxDistFromNode);
		
		int closestToStartIndex = sources.IndexOf(startNode);
		int closestToEndIndex = sources.IndexOf(endNode);
		
		if (closestToStartIndex == -1 || closestToEndIndex == -1) {
			return null;
		}
		
		// solvedPath is static and shared, so each query overwrites the previous result.
		solvedPath.Clear();
		solvedPath = AStarHelper.Calculate<PathNode>(sources[closestToStartIndex], sources[closestToEndIndex], castRadius);
		// The temporary nodes are removed before the null check, so they leave the graph even when
		// no path is found.
		PathNode.RemoveNode(sources, startNode);
		PathNode.RemoveNode(sources, endNode);
		if (solvedPath == null) {
			solvedPath = new List<PathNode>();
			return null;
		}
		
		List<Vector3> path = new List<Vector3>();
		
		Vector3 last = Vector3.zero;
		foreach (PathNode n in solvedPath) {
			// Draws the path in the scene view for 10 s; the zero check skips the segment into the
			// first point.
			if (last != Vector3.zero) {
				Debug.DrawLine(last, n.Position, Color.black, 10);
			}
			last = n.Position;
			path.Add(n.Position);
		}
		
		return path;
	}
	
	/// <summary>
	/// Returns pos unchanged if it is in range of any valid node; otherwise it moves pos to range
	/// distance from the nearest valid node along the same direction. Example: with the nearest
	/// node at the origin, pos at (30,0,0) and a range of 15, the result is (15,0,0).
	/// </summary>
	static Vector3 MakeValidPoint (Vector3 pos) {
		Vector3 diff = Vector3.zero;
		Vector3 best = Vector3.zero;
		float dist = float.PositiveInfinity;
		
		foreach (PathNode pn in sources) {
			if (pn.Invalid) continue;
			
			Vector3 nDiff = pos - pn.Position;
			float nDist = nDiff.sqrMagnitude;
			
			//still usable?
			if (nDist < maxDistFromNode)
				return pos;
			
			if (nDist < dist) {
				dist = nDist;
				best = pn.Position;
				diff = nDiff;
			}
		}
		
		return best + diff.normalized * Mathf.Sqrt(maxDistFromNode);
	}
	
	public static void RemoveMover (PathFinder mover) {
		currentMovers.Remove(mover);
	}
	
	public static void AddMover (PathFinder mover) {
		currentMovers.Add(mover);
	}
	
	/// <summary>
	/// UpdatePath may restart a mover's walk. Movers that cannot be rerouted are stopped
	/// afterwards, outside the loop, because StopWalk removes them from currentMovers.
	/// </summary>
	public static void NodesChanged () {
		List<PathFinder> toRemove = new List<PathFinder>();
		foreach (PathFinder mover in currentMovers) {
			if (mover == null) continue;
			if (mover.UpdatePath()) {
				toRemove.Add(mover);
			}
		}
		
		foreach (PathFinder mover in toRemove) {
			if (mover != null)
				mover.StopWalk();
		}
	}
	
	void CalcPaths () {
		PathNode.ConnectPoints(sources, maxDistFromNode);
	}
	
}
