/*
 * Path with end and checkpoint nodes; reading CheckPoint marks the path checkpointed, reading
 * EndPos does not.
 */
using UnityEngine;

public class VehiclePath : MonoBehaviour
{
	
	public Transform endNode;
	public Transform checkPointNode;
	public bool isCheckPointed;
	
	public Vector3 EndPos { get { return endNode.position; } }
	public Vector3 CheckPoint { 
		get { 
			isCheckPointed = true;
			return checkPointNode.position; 
		}
	}
}
