/*
 * Draws each rendered camera image through the distortion material onto the screen.
 */
using UnityEngine;

public class CameraPostProcess : MonoBehaviour {
	public Material m_distortion;

	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit (source, null as RenderTexture, m_distortion);
	}
}
