/*
 * Creates a screen-sized render texture, points every other camera in the scene at it, and copies
 * it to this camera's output on each render.
 */
using UnityEngine;

public class CompoundCamera : MonoBehaviour
{
    RenderTexture renderTexture;

    void Start()
    {
        // Its size is fixed at Start, so a later change in screen size is not followed.
        renderTexture = new RenderTexture(Screen.width, Screen.height, 0);

        Camera[] cameras = FindObjectsOfType<Camera>();

        // Its own camera is skipped so that it keeps rendering to the screen.
        for (int i = cameras.Length - 1; i > -1; i--)
        {
            Camera camera = cameras[i];
            if (camera.gameObject == gameObject)
                continue;

            camera.targetTexture = renderTexture;
        }
    }

    void OnDestroy()
    {
        // The texture made in Start goes with the camera.
        Destroy(renderTexture);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(renderTexture, destination);
    }
}
