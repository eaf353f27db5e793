/*
 * Builds one marker object per grid cell of the active map and switches their visibility and color
 * while a target is chosen. InitiateGridMarkers copies each grid's top-face corners out of the
 * map's shared vertex array, spawns a marker under the holder and starts it in the invalid color.
 * ShowGridMarkers indexes the marker list directly by grid index, so it only works after
 * InitiateGridMarkers has run for the current map. Grids shown as invalid are also pushed into the
 * spell manager's GridWithRedMarker list, which that manager uses to reject targets.
 */
using System.Collections.Generic;
using Rensarex.FFT.LevelEditor;
using UnityEngine;

public class TG_GridMarkers : MyTools_GenericSingleton<TG_GridMarkers>
{
	[SerializeField]
	private GameObject m_GridMarkerPrefab;
	[SerializeField]
	private Transform m_GridMakerHolder;
	[SerializeField]
	private Color m_ValidGridMarkerColor;
	[SerializeField]
	private Color m_InvalidGridMarkerColor;
	[SerializeField]
	private bool m_ShowAllGridMarkers;

	/// <summary>
	/// Filled in grid order by InitiateGridMarkers, so element i is the marker for grid i;
	/// ShowGridMarkers depends on that when it indexes by grid index.
	/// </summary>
	private List<TG_GridMarker> m_ActiveGridMarker = new List<TG_GridMarker>();

	public Color ValidGridMarkerColor { get => m_ValidGridMarkerColor; private set => m_ValidGridMarkerColor = value; }
	public Color InvalidGridMarkerColor { get => m_InvalidGridMarkerColor; private set => m_InvalidGridMarkerColor = value; }
	public List<TG_GridMarker> ActiveGridMarker { get => m_ActiveGridMarker; private set => m_ActiveGridMarker = value; }

	public void InitiateGridMarkers()
	{
		TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();

		for (int i = 0; i < mapData.GridDataList.Count; i++)
		{
			// Spawn Grid
			TG_GridData gridData = mapData.GridDataList[i];

			Vector3[] vertices = new Vector3[gridData.TopFaceVertexIndexes.Count];
			for (int j = 0; j < gridData.TopFaceVertexIndexes.Count; j++)
			{
				int index = gridData.TopFaceVertexIndexes[j];
				// Top-face indexes point into the map's shared vertex array; indexes [4, 5, 9, 8]
				// copy Vertices[4], [5], [9] and [8] in that order.
				Vector3 vertex = mapData.Vertices[index];
				vertices[j] = vertex;
			}

			TG_GridMarker gridMarker = Instantiate(m_GridMarkerPrefab, m_GridMakerHolder, false).GetComponent<TG_GridMarker>();
			// Passing i stores the grid index on the marker, which GetGridMarkerByGridIndex
			// compares against later.
			gridMarker.InitGridMarker(vertices, null, i);
			gridMarker.ChangeMarkerColor(InvalidGridMarkerColor);

			ActiveGridMarker.Add(gridMarker);
		}
	}

	public void ShowGridMarkers(List<int> validGridIndexes, List<int> invalidGridIndexes)
	{
		// With this flag set, every marker is shown first and the lists below only recolor their
		// entries; without it, only listed grids become visible.
		if (m_ShowAllGridMarkers)
		{
			for (int i = 0; i < ActiveGridMarker.Count; i++)
			{
				ActiveGridMarker[i].ShowGridMarker(true);
			}
		}

		if (validGridIndexes != null)
		{
			for (int i = 0; i < validGridIndexes.Count; i++)
			{
				int gridIndex = validGridIndexes[i];
				ActiveGridMarker[gridIndex].ShowGridMarker(true);
				ActiveGridMarker[gridIndex].ChangeMarkerColor(ValidGridMarkerColor);
			}
		}

		// Runs after the valid list, so an index present in both lists ends up in the invalid
		// color.
		if (invalidGridIndexes != null)
		{
			for (int i = 0; i < invalidGridIndexes.Count; i++)
			{
				int gridIndex = invalidGridIndexes[i];
				ActiveGridMarker[gridIndex].ShowGridMarker(true);
				ActiveGridMarker[gridIndex].ChangeMarkerColor(InvalidGridMarkerColor);

				// Nothing here clears that list, so entries pile up across calls until the spell
				// manager clears it, and a repeated index is added again.
				MyTools_GenericSingleton<TG_SpellManager>.Instance.GridWithRedMarker.Add(gridIndex);
			}
		}
	}

	public void HideGridMarkers()
	{
		for (int i = 0; i < ActiveGridMarker.Count; i++)
		{
			ActiveGridMarker[i].ShowGridMarker(false);
		}
	}

	/// <summary>
	/// Linear search on the stored grid index; returns null when no marker matches.
	/// </summary>
	public TG_GridMarker GetGridMarkerByGridIndex(int gridIndex)
	{
		for (int i = 0; i < ActiveGridMarker.Count; i++)
		{
			if (ActiveGridMarker[i].AtGridIndex == gridIndex)
			{
				return ActiveGridMarker[i];
			}
		}

		return null;
	}
}
