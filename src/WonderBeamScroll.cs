/*
 * While the renderer is enabled, shifts the texture offset vertically by -0.5 per second of game
 * time, scrolling the beam.
 */
using UnityEngine;

public class WonderBeamScroll : MonoBehaviour
{
    private void Update()
    {
        if(renderer.enabled)
            renderer.material.mainTextureOffset = new Vector2(0, Time.time * -.5f);
    }
}
