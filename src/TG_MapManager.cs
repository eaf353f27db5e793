/*
 * Sets up the map as a coroutine on scene start. The loader initializes first; pathfinding, grid
 * markers and signposts are then set up from it one frame apart. After a short delay, the
 * isometric camera gets position bounds derived from the loaded map. GetMidPos and GetActiveMap
 * read the same LoadedMapData for other callers.
 */
using System.Collections;
using System.Collections.Generic;
using Rensarex.FFT.IsometricCamera;
using UnityEngine;

public class TG_MapManager : MyTools_GenericSingleton<TG_MapManager>
{
	#region Serialized Properties

	[SerializeField]
	private Rensarex.FFT.LevelEditor.TG_MapLoader m_MapLoader;

	[SerializeField]
	private TG_PathfindingManager m_PathfindingManager;
	[SerializeField]
	private TG_SignpostManager m_SignpostManager;

	[SerializeField]
	private TG_IsometricCamera m_IsometricCamera;
	[SerializeField]
	private float m_CameraPosLimiterOffset = 1;

	#endregion Serialized Properties

	void Start()
    {
		StartCoroutine(DoLoadMap());
    }

	IEnumerator DoLoadMap()
	{
		// Init runs first because every later step reads the loader or its LoadedMapData.
		m_MapLoader.Init();
		yield return null;
		m_PathfindingManager.SetupPathfinder(m_MapLoader);
		yield return null;
		TG_GridMarkers.Instance.InitiateGridMarkers();
		yield return null;
		m_SignpostManager.InitSignpost(m_MapLoader.LoadedMapData);
		yield return new WaitForSeconds(0.15f);

		float posXStart = 0;
		float posZStart = 0;
		float posXLimit = 0;
		float posZLimit = 0;
		GetMapTopRightPos(out posXStart, out posZStart, out posXLimit, out posZLimit);

		m_IsometricCamera.SetCameraPosLimiter(posXStart, posZStart, posXLimit, posZLimit);
	}


	/// <summary>
	/// Insets both axes by m_CameraPosLimiterOffset cells: with a width of 20, a grid size of 2 and
	/// an offset of 1, the X bounds run from 2 to 38.
	/// </summary>
	private void GetMapTopRightPos(out float posXStart, out float posZStart, out float posXLimit, out float posZLimit)
	{
		Rensarex.FFT.LevelEditor.TG_MapData mapData =  m_MapLoader.LoadedMapData;
		posXStart = m_CameraPosLimiterOffset * mapData.GridSize;
		posZStart = m_CameraPosLimiterOffset * mapData.GridSize;
		posXLimit = mapData.MapWidthX * mapData.GridSize - (m_CameraPosLimiterOffset * mapData.GridSize);
		posZLimit = mapData.MapWidthZ * mapData.GridSize  - (m_CameraPosLimiterOffset * mapData.GridSize);
	}
	public Vector3 GetMidPos()
	{
		Rensarex.FFT.LevelEditor.TG_MapData mapData = m_MapLoader.LoadedMapData;
		// Center of the map footprint in world units; the height is set to one grid size.
		float x = (mapData.MapWidthX * mapData.GridSize) * 0.5f;
		float z = (mapData.MapWidthZ * mapData.GridSize) * 0.5f;

		return new Vector3(x, mapData.GridSize, z);
	}

	public Rensarex.FFT.LevelEditor.TG_MapData GetActiveMap()
	{
		return m_MapLoader.LoadedMapData;
	}
}
