/*
 * Contract for objects PlayerInput places: blueprint size, whether placing continues after a drop,
 * and the placement action.
 */
using UnityEngine;

public interface IPlaceable {
	
	Vector3 BlueprintSize { get; }
	bool KeepPlacing { get; }
	void Place(Vector3 pos);
}
