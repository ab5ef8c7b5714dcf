using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One drawn stroke (on DrawLineMouseSE's line prefab, tagged "Line"). Its points are shown by the
/// LineRenderer and are also the waypoints the plane follows: the list joins
/// FollowWaypointsScript.GrandList when the line is created, so line k is column k there.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class DrawingLine : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private List<Vector3> waypoints;

    /// <summary>
    /// Drawn length in world units; the line's texture tiles once per unit.
    /// </summary>
    private float length;

    /// <summary>
    /// Part of the line already flown by the plane, 0..1.
    /// </summary>
    private float progress;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = 0;

        waypoints = new List<Vector3>();
        FollowWaypointsScript.Instance.GrandList.Add(waypoints);
    }

    public void AddMousePos(Vector3 position)
    {
        lineRenderer.positionCount++;
        lineRenderer.SetPosition(lineRenderer.positionCount - 1, position);

        waypoints.Add(position);
    }

    public void AddDistance(float distance)
    {
        length += distance;
        lineRenderer.material.mainTextureScale = new Vector2(length, 1);
    }

    public void SetProgress(float value)
    {
        // The flown start of the line fades out as the plane goes along it.
        progress = value;
        Color color = lineRenderer.startColor;
        color.a = 1f - progress;
        lineRenderer.startColor = color;
    }
}
