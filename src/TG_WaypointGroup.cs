/*
 * One route from a start targetable to an optional end targetable, through an ordered list of
 * waypoints. It has a direction marker and an optional path line. Selecting it colors its
 * waypoints and marker green; deselecting it colors them white. The line is assigned after the
 * path is drawn, and route tracing turns it on or off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable, so the public fields and m_HashCode show in the inspector.
/// </summary>
[System.Serializable]
public class TG_WaypointGroup
{
    public List<TG_Waypoint> waypointList = new List<TG_Waypoint>();
    public TG_ITargetable startPoint;
    public TG_ITargetable endPoint;
    public GameObject directionMarker;

    private LineRenderer m_WaypointLine;

    [SerializeField]
    private int m_HashCode;
    public TG_WaypointGroup() {
        // Stores the object's hash code at construction in a serialized field.
        m_HashCode = this.GetHashCode();
    }

    public void SetAsTargetWaypoint() {
        foreach (TG_Waypoint waypoint in waypointList) {
            // Each waypoint must have a MeshRenderer. Reading .material gives each renderer its
            // own instance, so coloring one route leaves the others unchanged.
            waypoint.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.green);
        }

        // Colors every mesh under the marker, so a marker built from several parts is tinted as a
        // whole.
        foreach (MeshRenderer meshRenderer in directionMarker.GetComponentsInChildren<MeshRenderer>()) {
            meshRenderer.material.SetColor("_Color", Color.green);
        }
    }
    public void UnsetAsTargetWaypoint() {
        foreach (TG_Waypoint waypoint in waypointList) {
            waypoint.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.white);
        }

        foreach (MeshRenderer meshRenderer in directionMarker.GetComponentsInChildren<MeshRenderer>()) {
            meshRenderer.material.SetColor("_Color", Color.white);
        }
    }

    public void AssignWaypointLine(LineRenderer lineRenderer) {
        m_WaypointLine = lineRenderer;
    }

    public void SetWaypointLineVisible(bool isVisible) {
        // Routes whose line was never assigned log a warning instead of changing anything.
        if (m_WaypointLine) {
            m_WaypointLine.enabled = isVisible;
        } else {
            Debug.LogWarning("SetWaypointLineVisible : waypointline is null");
        }
    }
}
