/*
 * Defines notification icon kinds and the select/deselect pair that PlayerInput calls on objects
 * clicked in the world.
 */
using UnityEngine;

public enum NotifyIcon {Advisor, Danger, Van, FBI, FBILvlUp}

public interface ISelectable {
	void Select();
	void Deselect();
}
