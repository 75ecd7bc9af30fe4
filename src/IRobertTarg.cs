/*
 * Contract for a target that exposes a flag, a position, an owning object and a callback for being
 * caught.
 */
using UnityEngine;

public interface IRobertTarg {
	bool IsRobertTarg { get; }
	Vector3 Position { get; }
	GameObject Owner { get; }
	void Caught();
}
