/*
 * Sets up the scene's A* grid graph to match a loaded map and supplies random walkable positions.
 * SetupPathfinder sizes the graph so each map cell becomes nodeSizeModifier by nodeSizeModifier
 * nodes, scans it, and then blocks the nodes that lie over non-walkable map cells.
 * GetRandomSpawnPos reads those nodes, so it needs setup to have run first.
 */
using System.Collections.Generic;
using Pathfinding;
using Rensarex.FFT.LevelEditor;
using UnityEngine;

public class TG_PathfindingManager : MonoBehaviour
{
	public float nodeSizeModifier;
	public int erosionIterations;

	GridGraph m_GridGraph;

	public void SetupPathfinder(TG_MapLoader mapLoader)
	{
		m_GridGraph = AstarPath.active.data.gridGraph;
		m_GridGraph.nodeSize = mapLoader.LoadedMapData.GridSize / nodeSizeModifier;
		m_GridGraph.Width = mapLoader.LoadedMapData.MapWidthX * (int)nodeSizeModifier;
		m_GridGraph.Depth = mapLoader.LoadedMapData.MapWidthZ * (int)nodeSizeModifier;
		m_GridGraph.SetDimensions(m_GridGraph.Width, m_GridGraph.Depth, m_GridGraph.nodeSize);
		m_GridGraph.erodeIterations = erosionIterations;

		// Centring at half the graph's extent puts its corner at the world origin; 20 nodes of
		// size 1 give a centre x of 10.
		float posX = m_GridGraph.Width * (m_GridGraph.nodeSize * 0.5f);
		float posZ = m_GridGraph.Depth * (m_GridGraph.nodeSize * 0.5f);

		m_GridGraph.center = new Vector3(posX, 0, posZ);

		// The map's walkability is applied after the scan so the scan does not overwrite it.
		m_GridGraph.Scan();

		SetUnwalkableNodes(mapLoader, m_GridGraph.nodes);
	}

	void SetUnwalkableNodes(TG_MapLoader mapLoader, GridNode[] nodes)
	{
		List<TG_GridData> gridData = mapLoader.LoadedMapData.GridDataList;
		int mapWidthX = mapLoader.LoadedMapData.MapWidthX;
		for (int i = 0; i < nodes.Length; i++)
		{
			int xCoord = nodes[i].XCoordinateInGrid;
			int zCoord = nodes[i].ZCoordinateInGrid;

			// Turns node coordinates back into map cells: with a modifier of 2, node (5, 3) falls
			// in cell (2, 1), whose row-major index is 1 * mapWidthX + 2.
			int cellX = xCoord / (int)nodeSizeModifier;
			int cellZ = zCoord / (int)nodeSizeModifier;
			int gridIndex = cellZ * mapWidthX + cellX;
			TG_GridData currentGridData = gridData[gridIndex];
			Vector2 coordinateInGrid = TG_GridHelper.IndexToGridPos(gridIndex, mapWidthX);
			if (cellX == coordinateInGrid.x && cellZ == coordinateInGrid.y && !currentGridData.IsWalkable)
			{
				nodes[i].Walkable = false;
			}
		}
	}

	public Vector3 GetRandomSpawnPos()
	{
		var nodes = m_GridGraph.nodes;
		List<Vector3> walkablePos = new List<Vector3>();

		for (int i = 0; i < nodes.Length; i++)
		{
			if (nodes[i].Walkable)
			{
				walkablePos.Add((Vector3)nodes[i].position);
			}
		}

		// Random.Range with ints leaves out the upper bound, so every walkable node's position has
		// the same chance of being picked.
		int randInt = Random.Range(0 , walkablePos.Count);

		var pos = walkablePos[randInt];

		walkablePos.RemoveAt(randInt);

		return pos;
	}
}
