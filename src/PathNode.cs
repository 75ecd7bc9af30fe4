/*
 * A graph node for pathfinding, placed by its transform. Each node keeps connections to reachable
 * neighbours and a cantSee list of nodes found out of range. ConnectPoints uses cantSee to skip
 * pairs already tested, and AddNode and RemoveNode use both lists to splice temporary nodes in and
 * out. A node is invalid while isBlocked is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathNode : MonoBehaviour, IPathNode<PathNode> {

	static int pnIndex;
	
	List<PathNode> connections;
	
	[System.NonSerialized]
	public List<PathNode> cantSee;
	
	public bool isBlocked;
	
	public bool Invalid {
		get {
			return isBlocked;
		}
	}
	
	public List<PathNode> Connections {
		get {
			return connections;
		}
	}
	
	public Vector3 Position {
		get {
			return transform.position;
		}
	}

	
	void OnDrawGizmos () {
	}
	
	public void Awake () {
		// Removes the renderer so nodes are not drawn during play.
		Destroy(renderer);
		
		if (connections == null) {
			connections = new List<PathNode>();
		}
		
		cantSee = new List<PathNode>();
	}
    
	public static PathNode Spawn (Vector3 inPosition) {
        // pnIndex gives each spawned node a distinct name.
        GameObject go = new GameObject("pn " + pnIndex);
        go.transform.position = inPosition;
        ++pnIndex;
        PathNode pn = go.AddComponent<PathNode>();
        return pn;
    }

    /// <summary>
    /// Lays out a grid centred on center and parents each node to the object tagged Path: with 4
    /// nodes at spacing 10, x starts at center.x - 15.
    /// </summary>
    public static List<PathNode> CreateGrid (Vector3 center, Vector3 spacing, int[] dim) {
		GameObject pathRoot = GameObject.FindWithTag("Path");
		
        int nodeCountX = dim[0];
        int nodeCountZ = dim[1];
        float width = spacing.x * nodeCountX;
        float length = spacing.z * nodeCountZ;
        float x = center.x - width / 2 + spacing.x / 2;
        float z = center.z - length / 2 + spacing.z / 2;
        List<PathNode> newNodes = new List<PathNode>();
        for (int i         = 0; i < nodeCountX; ++i) {
            float newX     = i * spacing.x + x;
            for (int j = 0; j < nodeCountZ; ++j) {
                float newZ = j * spacing.z + z;
                PathNode pn = Spawn(new Vector3(newX, 0, newZ));
                newNodes.Add(pn);
				pn.transform.parent = pathRoot.transform;
            }
        }
        return newNodes;
    }
	
	public static void ConnectPoints (List<PathNode> nodes, float maxSqDistFromNode) {
		// Tripling the squared range widens the link distance by about 1.73.
		maxSqDistFromNode *= 3;
		
		foreach (PathNode n in nodes) {
			
			foreach (PathNode m in nodes) {
				if (m == n)
					continue;
				
				//m already has n in its connections
				if (m.connections.Contains(n)) {
					// Links stay symmetric: if m already linked to n on its own pass, n mirrors
					// the link without measuring.
					n.connections.Add(m);
					continue;
				}
				
				// A pair already found out of range from m's side is skipped, so each pair is
				// measured once.
				if (m.cantSee.Contains(n)) {
					continue;
				}
				
				if ((m.Position - n.Position).sqrMagnitude < maxSqDistFromNode) {
					n.connections.Add(m);
				} else {
					n.cantSee.Add(m);
				}
			}
		}
	}
	
	public static List<PathNode> AddNode (List<PathNode> nodes, PathNode nodeToAdd, float maxSqDistFromNode) {
		// Links the new node in both directions with every node in range and records out-of-range
		// pairs in both cantSee lists, which RemoveNode later undoes.
		maxSqDistFromNode *= 3;
		foreach (PathNode n in nodes) {
			if ((n.Position - nodeToAdd.Position).sqrMagnitude < maxSqDistFromNode) {
				nodeToAdd.connections.Add(n);
				n.connections.Add(nodeToAdd);
			} else {
				nodeToAdd.cantSee.Add(n);
				n.cantSee.Add(nodeToAdd);
			}
		}
		
		nodes.Add(nodeToAdd);
		return nodes;
	}
	
	/// <summary>
	/// Unlinks a node that AddNode added from every node in the list, takes it out and destroys it.
	/// </summary>
	public static void RemoveNode (List<PathNode> nodes, PathNode nodeToRemove) {
		nodes.Remove(nodeToRemove);
		foreach (PathNode n in nodes) {
			n.connections.Remove(nodeToRemove);
			n.cantSee.Remove(nodeToRemove);
		}
		Destroy(nodeToRemove.gameObject);
	}

}
