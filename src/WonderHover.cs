using UnityEngine;

public class WonderHover : MonoBehaviour
{
    /// <summary>
    /// Bobs the object between local heights 16 and 22 on a sine wave, one cycle about every 6.3
    /// seconds.
    /// </summary>
    private void Update()
    {
        float sinVar = Mathf.Sin(Time.time) * 3 + 19;
        transform.localPosition = new Vector3(0, sinVar, 0);
    }
}
