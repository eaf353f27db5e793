/*
 * Marker for one waypoint on the grid. It keeps its position in a route (WaypointIndex), the grid
 * cells it occupies, and a highlight that swaps material and shows its number only while selected.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class TG_PlacedWaypoint : MonoBehaviour
{
	[SerializeField, ReadOnly]
	private int m_WaypointIndex;

	[SerializeField, ReadOnly]
	private int[] m_GridIndexes;

	[SerializeField]
	private MeshRenderer m_Renderer;

	[SerializeField]
	private Material m_DefMaterial;

	[SerializeField]
	private Material m_SelectedMaterial;

	[SerializeField]
	private TextMeshPro m_IndexText;

	public int   WaypointIndex => m_WaypointIndex;
	public int[] GridIndexes   => m_GridIndexes;

	public void Init(int index, int[] gridIndexes)
	{
		m_GridIndexes = gridIndexes;
		UpdateWaypointsIndex(index);
	}

	public void UpdateWaypointsIndex(int index)
	{
		m_WaypointIndex = index;
		// The label is 1-based, so index 0 shows "1".
		if (m_IndexText) m_IndexText.text = (index + 1).ToString();
	}

	public void SetSelected(bool value)
	{
		if (m_Renderer) m_Renderer.material = value ? m_SelectedMaterial : m_DefMaterial;
		if (m_IndexText) m_IndexText.gameObject.SetActive(value);
	}

	/// <summary>
	/// Returns true as soon as any cell is shared. For example, own cells {3, 7} checked against
	/// {7, 9} match at 7. If either array is null or empty, the result is false.
	/// </summary>
	public bool InGridIndexes(int[] gridIndexes)
	{
		if (m_GridIndexes == null || gridIndexes == null) return false;

		for (int i = 0; i < gridIndexes.Length; i++)
		{
			for (int j = 0; j < m_GridIndexes.Length; j++)
			{
				if (m_GridIndexes[j] == gridIndexes[i]) return true;
			}
		}

		return false;
	}
}
