// Stand-in for Unity Standard Assets: UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration.
// No rendering: it holds its intensity and the cameras it applies to (AddCamera is the game's own
// addition to the effect).
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        /// <summary>Strength of the vignette; 0 turns it off.</summary>
        public float intensity = 0.036f;

        /// <summary>The cameras the effect is drawn on.</summary>
        public List<Camera> cameras = new List<Camera>();

        /// <summary>Applies the effect to camera too (once).</summary>
        public void AddCamera(Camera camera)
        {
            if (camera != null && !cameras.Contains(camera))
                cameras.Add(camera);
        }
    }
}
