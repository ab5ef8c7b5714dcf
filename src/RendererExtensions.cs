/*
 * Reports whether a renderer's bounds box intersects the camera frustum, recomputing the planes on
 * each call.
 */
using UnityEngine;

public static class RendererExtensions {
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
