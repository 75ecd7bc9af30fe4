// Stand-in for the Unity engine: a pinhole Camera over a 1024 x 768 Screen, and the TiltShift image effect.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1024 by 768 in this stub, unlike Unity, which reports the actual
        /// screen or window size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static bool showCursor = true;
    }

    public class Camera : Behaviour
    {
        public float fov = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.scene)
                    if (g.active && g.tag == "MainCamera")
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fov * Mathf.Deg2Rad / 2); } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = TanHalf, a = (float)Screen.width / Screen.height;
            Vector3 d = new Vector3((2 * p.x / Screen.width - 1) * h * a, (2 * p.y / Screen.height - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * d);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = TanHalf, a = (float)Screen.width / Screen.height;
            return new Vector3((v.x / (v.z * h * a) + 1) * Screen.width / 2, (v.y / (v.z * h) + 1) * Screen.height / 2, v.z);
        }
    }
}

/// <summary>Stand-in for the Standard Assets tilt-shift image effect: keeps its focal point.</summary>
public class TiltShift : UnityEngine.MonoBehaviour
{
    public float focalPoint = 40;
}
