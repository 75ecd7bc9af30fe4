/*
 * Post-processes the camera image through the whiteBal material, whose colour Start sets to opaque
 * black.
 */
using UnityEngine;

public class MenuWhiteBal : MonoBehaviour
{
    public Material whiteBal;
	// Use this for initialization
	void Start ()
    {
        whiteBal.color = new Color(0, 0, 0, 1);
	}

    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        Graphics.Blit(source, dest, whiteBal);
    }
}
