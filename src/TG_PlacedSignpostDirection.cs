/*
 * One direction arm of a placed signpost. It holds the ordered waypoints of that direction and the
 * signpost the direction leads to, and it drives their highlight. SetSelected pushes the selected
 * state to the arm's own renderer, to every waypoint and to the next signpost. ClearReference
 * tears this down and empties both references.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class TG_PlacedSignpostDirection : MonoBehaviour
{
	[SerializeField]
	private string m_ID;

	[SerializeField, ReadOnly]
	private List<TG_PlacedWaypoint> m_WaypointList = new List<TG_PlacedWaypoint>();

	[SerializeField, ReadOnly]
	private TG_PlacedSignpost m_NextSignpost;

	[SerializeField]
	private MeshRenderer m_DirectionRenderer;

	[SerializeField]
	private Material m_DefMaterial;

	[SerializeField]
	private Material m_SelectedMaterial;

	private bool m_IsSelected;

	public string                  ID           => m_ID;
	public List<TG_PlacedWaypoint> WaypointList => m_WaypointList;
	/// <summary>
	/// Only while the arm is selected does replacing a different next signpost switch off the old
	/// one's next-signpost visual. Setting the same signpost again, or setting it while unselected,
	/// leaves the visuals unchanged.
	/// </summary>
	public TG_PlacedSignpost NextSignpost
	{
		get => m_NextSignpost;
		set
		{
			if (m_IsSelected && m_NextSignpost && m_NextSignpost != value) m_NextSignpost.SetVisualAsNextSignpost(false);
			m_NextSignpost = value;
		}
	}

	public void SetSelected(bool value)
	{
		m_IsSelected = value;
		if (m_DirectionRenderer) m_DirectionRenderer.material = value ? m_SelectedMaterial : m_DefMaterial;

		// Waypoint entries are used without a null check, so the list must hold only live
		// waypoints when selection changes.
		for (int i = 0; i < m_WaypointList.Count; i++)
		{
			m_WaypointList[i].SetSelected(value);
		}

		if (m_NextSignpost) m_NextSignpost.SetVisualAsNextSignpost(value);
	}

	public void ClearReference()
	{
		// Deselecting has to come before the clearing below. SetSelected reaches waypoints and the
		// next signpost through these references, so clearing first would leave their highlight
		// switched on.
		if (m_IsSelected) SetSelected(false);

		for (int i = 0; i < m_WaypointList.Count; i++)
		{
			// Waypoints are only deactivated, not destroyed, and destroyed (null) entries are
			// skipped.
			if (m_WaypointList[i]) m_WaypointList[i].gameObject.SetActive(false);
		}

		m_WaypointList.Clear();
		m_NextSignpost = null;
	}
}
