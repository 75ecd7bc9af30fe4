/*
 * Finds a shortest route through a node graph with A*: g holds the best known distance from the
 * start, f adds the straight-line distance to the goal, and the open node with the lowest f is
 * expanded next. A link counts only if no collider on layerMaskBdg lies along it, checked by a ray
 * or by a sphere of castRadius. layerMaskBdg is static and shared by every search.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A* over IPathNode graphs; a link counts only when no collider on layerMaskBdg lies along it.
/// </summary>
public static class AStarHelper {
	
	public static int layerMaskBdg;
	
	public static bool Invalid<T> (T node) where T : IPathNode<T> {
		return node == null || node.Invalid;
	}
	
	static bool Blocked (Vector3 from, Vector3 to, float castRadius) {
		Vector3 dir = to - from;
		Ray ray = new Ray(from, dir);
		if (castRadius > 0)
			return Physics.SphereCast(ray, castRadius, dir.magnitude, layerMaskBdg);
		return Physics.Raycast(ray, dir.magnitude, layerMaskBdg);
	}
	
	/// <summary>
	/// Returns the nodes from start to goal, or null when no way exists.
	/// </summary>
	public static List<T> Calculate<T> (T start, T goal, float castRadius) where T : IPathNode<T> {
		List<T> open = new List<T>();
		HashSet<T> closed = new HashSet<T>();
		Dictionary<T, float> g = new Dictionary<T, float>();
		Dictionary<T, float> f = new Dictionary<T, float>();
		Dictionary<T, T> cameFrom = new Dictionary<T, T>();
		
		open.Add(start);
		g[start] = 0;
		f[start] = Vector3.Distance(start.Position, goal.Position);
		
		while (open.Count > 0) {
			// A linear scan finds the lowest f; on ties, the earliest node in open wins.
			T cur = open[0];
			foreach (T n in open)
				if (f[n] < f[cur])
					cur = n;
			
			if (cur.Equals(goal)) {
				List<T> path = new List<T>();
				path.Add(cur);
				// TryGetValue overwrites cur with its predecessor; the start has none, which ends
				// the walk, so a start equal to the goal yields a one-node list.
				while (cameFrom.TryGetValue(cur, out cur))
					path.Insert(0, cur);
				return path;
			}
			
			open.Remove(cur);
			closed.Add(cur);
			
			foreach (T next in cur.Connections) {
				if (closed.Contains(next) || Invalid<T>(next))
					continue;
				float score = g[cur] + Vector3.Distance(cur.Position, next.Position);
				float old;
				if (g.TryGetValue(next, out old) && score >= old)
					continue;
				// The cast runs only after the score check, so links that cannot improve the route
				// cost no physics query.
				if (Blocked(cur.Position, next.Position, castRadius))
					continue;
				
				cameFrom[next] = cur;
				g[next] = score;
				f[next] = score + Vector3.Distance(next.Position, goal.Position);
				if (!open.Contains(next))
					open.Add(next);
			}
		}
		return null;
	}
}
