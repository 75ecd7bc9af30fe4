/*
 * Contract for a graph node: its world position, neighbouring nodes of type T, and an invalid
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IPathNode<T>
{
	List<T> Connections { get; }
	Vector3 Position { get; }
	bool Invalid { get; }
}
