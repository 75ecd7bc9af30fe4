/*
 * Turns the object every frame to face the main camera, rotating only about the vertical axis.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour
{
    Transform camT;
    void Awake()
    {
        camT = Camera.main.transform;
    }

    void Update()
    {
        Vector3 dir = camT.position - transform.position;
        dir.y = 0;
        transform.forward = dir;
    }
}
