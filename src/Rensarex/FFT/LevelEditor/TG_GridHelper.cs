/*
 * Maps a cell of a rectangular tile map between a flat row-major index (x + z * width), integer
 * grid coordinates and the world-space centre of the cell. It builds neighbour, block, radius,
 * height and mesh queries on top of these conversions. Neighbour, block and radius queries return
 * index lists that callers can pass to the height helpers. The height helpers read y values from a
 * shared vertex list through each grid's TopFaceVertexIndexes. The point-based lookups read
 * CurrentMapData instead of taking map arguments, so it must be assigned before they return
 * anything but null or zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    public static class TG_GridHelper
    {
        /// <summary>
        /// 調整高低使用的網格類型
        /// </summary>
        #region Enum Define.
        public enum TG_HeightType
        {
            /// <summary>
            /// GetMidPosBetweenGrids uses this mode twice: for each grid's own height and again to
            /// combine the grids into one height (minimum, maximum or mean).
            /// </summary>
            LOWEST = 0,
            HIGHEST = 1,
            AVERAGE = 2

        }
        #endregion
        /// <summary>
        /// Shared map state read only by GetGridDataAtPoint and GetGridHeightAtPoint; while it is
        /// null they return null and 0.
        /// </summary>
        public static TG_MapData CurrentMapData { get; set; }

        // Get the grid index with the grid grid position
        public static int GridPosToIndex(int x, int z, int mapWidth)
        {
            // Row-major layout: with width 10, cell (3, 2) becomes 3 + 2 * 10 = 23. x is not
            // checked, so an x equal to the width lands on the first cell of the next row.
            return x + (z * mapWidth);
        }

        // Get the grid index according to its world position.
        public static int WorldPosToGridIndex(Vector3 worldPos, int mapWidthX, float gridSize)
        {
            // Flooring rather than truncating keeps negative positions in negative cells: x = -0.5
            // with size 1 gives -1, not 0.
            int gridX = Mathf.FloorToInt(worldPos.x / gridSize);
            int gridZ = Mathf.FloorToInt(worldPos.z / gridSize);
            return GridPosToIndex(gridX, gridZ, mapWidthX);
        }

        //Get the grid position with the grid index.
        public static Vector2 IndexToGridPos(int index, int mapWidth)
        {
            Vector2 gridPos = new Vector2();
            // Inverse of GridPosToIndex: index 23 with width 10 gives column 3 and row 2, and the
            // row is stored in y.
            gridPos.x = index % mapWidth;
            gridPos.y = index / mapWidth;
            return gridPos;
        }

        // Get the grid indexes around the grid grid.
        public static int[] GetAdjacentGridIndexes(int gridIndex, int mapWidth, int mapHeight)
        {
            // Builds the 3x3 block around the cell, the cell itself included. Left and right
            // columns are added only when the cell is not on that edge, because index arithmetic
            // alone would wrap them onto the neighbouring row. Overflow above or below the map is
            // removed afterwards by range. Example with width 4, height 3 and index 0: the left
            // column is skipped, -4, 0, 4, -3, 1, 5 are added and sorted, and the negatives are
            // dropped, leaving 0, 1, 4, 5.
            int maxIndex = mapWidth * mapHeight;
            List<int> adjacentGridIndexes = new List<int>();

            if (gridIndex % mapWidth != 0)
            {
                adjacentGridIndexes.Add(gridIndex - mapWidth - 1);
                adjacentGridIndexes.Add(gridIndex - 1);
                adjacentGridIndexes.Add(gridIndex + mapWidth - 1);
            }
            adjacentGridIndexes.Add((gridIndex - mapWidth));
            adjacentGridIndexes.Add(gridIndex);
            adjacentGridIndexes.Add((gridIndex + mapWidth));
            if ((gridIndex + 1) % mapWidth != 0)
            {
                adjacentGridIndexes.Add(gridIndex - mapWidth + 1);
                adjacentGridIndexes.Add(gridIndex + 1);
                adjacentGridIndexes.Add(gridIndex + mapWidth + 1);
            }

            adjacentGridIndexes.Sort();
            // Walks backwards so RemoveAt does not shift entries that are still to be checked; the
            // ascending order from the sort is kept.
            for (int x = adjacentGridIndexes.Count - 1; x >= 0; x--)
            {
                int currentIndex = adjacentGridIndexes[x];
                if (currentIndex < 0 || currentIndex >= maxIndex)
                    adjacentGridIndexes.RemoveAt(x);
            }

            return adjacentGridIndexes.ToArray();
        }

        // Get the world position via grid index
        public static Vector3 IndexToWorldlPos(int index, int mapWidthX, int gridSize)
        {
            Vector3 worldPos;
            // The remainder gives the column used for world x and the quotient gives the row used
            // for world z, each offset by half a cell to reach the centre. Width 10, size 2, index
            // 23: column 3, row 2, so (7, 0, 5).
            int gridPosZ = index % mapWidthX;
            int gridPosX = index / mapWidthX;
            worldPos.x = gridPosZ * gridSize + gridSize * 0.5f;
            worldPos.y = 0;
            worldPos.z = gridPosX * gridSize + gridSize * 0.5f;
            return worldPos;
        }

        // Get the most odd index (Which is comparing with the average)
        public static int GetDifferentVertexIndex(params float[] verticesheight)
        {
            // Picks the height farthest from the mean. Heights 1, 1, 1, 3 average 1.5 with
            // deviations 0.5, 0.5, 0.5, 1.5, so index 3 wins. The strict comparison keeps the
            // first of equal deviations, and when all heights match nothing beats 0, so index 0 is
            // returned.
            float averageHeight = GetAverageVertexHeight(verticesheight);
            float maxdiff = 0;
            float diffValue = 0;
            int resultIndex = 0;
            for (int x = 0; x < verticesheight.Length; x++)
            {
                diffValue = Mathf.Abs(verticesheight[x] - averageHeight);
                if (diffValue > maxdiff)
                {
                    resultIndex = x;
                    maxdiff = diffValue;
                }
            }

            return resultIndex;
        }

        // Get the vertex y position.
        public static float GetVertexHeight(List<Vector3> mapVertices, int vertexIndex)
        {
            return mapVertices[vertexIndex].y;
        }

        // Is all vertices are at the same height?
        public static bool IsAllAtSameHeight(List<Vector3> vertices, List<int> vertexIndexList)
        {
            // An empty index list counts as level. Heights are compared exactly against the first
            // vertex, with no tolerance.
            if (vertexIndexList.Count > 0)
            {
                int zeroIndex = vertexIndexList[0];
                float originHeight = vertices[zeroIndex].y;
                for (int x = 0; x < vertexIndexList.Count; x++)
                {
                    int vertIndex = vertexIndexList[x];
                    if(vertices[vertIndex].y != originHeight)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Get all vertices y positions.
        public static List<float> GetSortedVertexHeight(List<Vector3> vertices, List<int> vertexIndexList)
        {
            List<float> resultVertices = new List<float>();
            for (int x = 0; x < vertexIndexList.Count; x++)
            {
                int index = vertexIndexList[x];
                resultVertices.Add(GetVertexHeight(vertices, index));
            }

            // Sorts ascending, then applies Distinct, so heights 2, 1, 2, 3 give 1, 2, 3. The
            // lowest and highest helpers rely on this order and need at least one index.
            resultVertices.Sort();
            // Get distinct list.
            return resultVertices.Distinct().ToList();
        }

        // Get the lowest height among the vertices.
        public static float GetLowestVertexHeight(List<Vector3> vertices, List<int> vertexIndexList)
        {
            return GetSortedVertexHeight(vertices, vertexIndexList)[0];
        }

        // Get the highest height among the vertices.
        public static float GetHighestVertexHeight(List<Vector3> vertices, List<int> vertexIndexList)
        {
            List<float> verticesHeight = GetSortedVertexHeight(vertices, vertexIndexList);
            return verticesHeight[verticesHeight.Count - 1];
        }

        // Get the average height
        //Get the average height of the four vertices from the specific grid
        public static float GetAverageVertexHeight(float[] verticesHeight)
        {
            float verticesTotalHeight = 0;
            for (int x = 0; x < verticesHeight.Length; x++)
            {
                verticesTotalHeight += verticesHeight[x];
            }
            // Divides by the count, so the array must not be empty.
            return verticesTotalHeight / verticesHeight.Length;
        }

        // Get the difference between the grid highest and lowest vertices.
        public static float GetGridVerticesHeightDiff(TG_GridData gridData, List<Vector3> vertices)
        {
            List<int> topFaceVertexIndexes = new List<int>();
            topFaceVertexIndexes = gridData.TopFaceVertexIndexes;
            float lowestY = GetLowestVertexHeight(vertices, topFaceVertexIndexes);
            float highestY = GetHighestVertexHeight(vertices, topFaceVertexIndexes);
            // Subtracts highest from lowest, so the result is zero for a flat top and negative
            // otherwise: lowest 1 and highest 3 give -2.
            return (lowestY - highestY);
        }

        // Get the mid position among grids.
        public static Vector3 GetMidPosBetweenGrids(List<TG_GridData> gridDatalist, List<Vector3> vertices, int mapWidth,
            int gridSize, int[] gridIndexes, TG_GridHelper.TG_HeightType heightType = TG_GridHelper.TG_HeightType.LOWEST)
        {
            float midX = 0;
            float midZ = 0;
            int index;
            TG_GridData gridData;
            Vector3 worldPos;
            float gridHeight = 0;
            List<float> heightList = new List<float>();
            // Each grid adds its cell-centre x and z to a running sum and contributes one height
            // chosen by heightType. In AVERAGE mode that height is the mean of the grid's top-face
            // vertices.
            for (int i = 0; i < gridIndexes.Length; i++)
            {
                index = gridIndexes[i];
                gridData = gridDatalist[index];
                switch (heightType)
                {
                    case TG_GridHelper.TG_HeightType.LOWEST:
                        gridHeight = GetLowestVertexHeight(vertices, gridData.TopFaceVertexIndexes);
                        break;
                    case TG_GridHelper.TG_HeightType.HIGHEST:
                        gridHeight = GetHighestVertexHeight(vertices, gridData.TopFaceVertexIndexes);
                        break;
                    case TG_GridHelper.TG_HeightType.AVERAGE:
                        if (gridData.TopFaceVertexIndexes.Count > 0)
                        {
                            gridHeight = 0;
                            for (int j = 0; j < gridData.TopFaceVertexIndexes.Count; j++)
                            {
                                gridHeight += GetVertexHeight(vertices, gridData.TopFaceVertexIndexes[j]);
                            }
                            gridHeight /= gridData.TopFaceVertexIndexes.Count;
                        }
                        break;
                }
                heightList.Add(gridHeight);
                worldPos = IndexToWorldlPos(index, mapWidth, gridSize);
                midX += worldPos.x;
                midZ += worldPos.z;
            }

            // The per-grid heights are then combined with the same mode: minimum, maximum, or mean
            // of the per-grid means. Example with width 10 and size 2: grids 0 and 1 have centres
            // (1, 1) and (3, 1), so the result is (2, height, 1). gridIndexes needs at least one
            // entry.
            heightList.Sort();
            float height = 0f;
            switch (heightType)
            {
                case TG_GridHelper.TG_HeightType.LOWEST:
                    height = heightList[0];
                    break;
                case TG_GridHelper.TG_HeightType.HIGHEST:
                    height = heightList[heightList.Count - 1];
                    break;
                case TG_GridHelper.TG_HeightType.AVERAGE:
                    height = GetAverageVertexHeight(heightList.ToArray());
                    break;
            }

            return new Vector3(midX / gridIndexes.Length, height, midZ / gridIndexes.Length);
        }

        public static int GetDistanceBetweenGrid(Vector2 gridACoord, Vector2 gridBCoord)
        {
            // Manhattan distance: (1, 2) to (4, 0) is 3 + 2 = 5. Rounding only matters when the
            // coordinates are not whole numbers.
            float distance = Mathf.Abs(gridACoord.x - gridBCoord.x) + Mathf.Abs(gridACoord.y - gridBCoord.y);
            return Mathf.RoundToInt(distance);
        }


        // Get the nearby grid index
        public static int[] GetNearbyGridIndex(List<TG_GridData> gridDatalist, int mapWidthX, int mapWidthZ, int gridSize, Vector3 point, float diameterX, float diameterZ)
        {
            List<int> nearbyGridIndexes = new List<int>();
            int pointGridX = Mathf.FloorToInt(point.x / gridSize);
            int pointGridZ = Mathf.FloorToInt(point.z / gridSize);

            // The block starts half a diameter, floored, before the point's cell. An odd diameter
            // of 3 covers one cell on each side, while an even diameter of 4 covers two cells
            // before the point and one after.
            int startGridX = pointGridX - Mathf.FloorToInt((float)diameterX * 0.5f);
            int startGridZ = pointGridZ - Mathf.FloorToInt((float)diameterZ * 0.5f);

            int gridX = startGridX;
            int gridZ = startGridZ;
            // Rows and columns outside the map are skipped rather than clamped, so blocks at an
            // edge return fewer indexes. Because the loop compares against a float diameter, a
            // diameter of 2.5 runs three rows.
            for (int z = 0; z < diameterZ; z++)
            {
                gridZ = startGridZ + z;
                if (gridZ < 0 || gridZ >= mapWidthZ)
                {
                    continue;
                }
                for (int x = 0; x < diameterX; x++)
                {
                    gridX = startGridX + x;
                    if (gridX < 0 || gridX >= mapWidthX)
                    {
                        continue;
                    }
                    int index = GridPosToIndex(gridX, gridZ, mapWidthX);
                    TG_GridData gridData = gridDatalist[index];
                    nearbyGridIndexes.Add(index);
                }
            }
            return nearbyGridIndexes.ToArray();
        }

        // Get Grids at radius
        public static List<TG_GridData> GetGridDatasAtRadius(List<TG_GridData> gridDatalist, int mapWidthX, int gridSize, Vector3 midPoint, float radius)
        {
            List<TG_GridData> tempGridDatas = new List<TG_GridData>();
            for (int i = 0; i < gridDatalist.Count; i++)
            {
                // Uses the full 3D distance between each cell centre, taken at height 0, and
                // midPoint, so a raised midPoint shrinks the selection. Every grid in the list is
                // tested, giving a circular area.
                if (Vector3.Distance(IndexToWorldlPos(i, mapWidthX, gridSize), midPoint) <= radius)
                {
                    tempGridDatas.Add(gridDatalist[i]);
                }
            }
            return tempGridDatas;
        }

        public static List<int> GetGridIndexesAtRadius(List<TG_GridData> gridDatalist, int mapWidthX, int gridSize, Vector3 midPoint, float radius)
        {
            List<int> indexList = new List<int>();
            for (int i = 0; i < gridDatalist.Count; i++)
            {
                Vector3 posDiff = IndexToWorldlPos(i, mapWidthX, gridSize);
                // Only x and z are compared, each against radius separately, giving a square of
                // side 2 * radius rather than a circle. With size 2, midPoint (2, 0, 2) and radius
                // 1, the centres at 1 and 3 pass on both axes, giving four cells.
                float distanceX = Mathf.Abs(midPoint.x - posDiff.x);
                float distanceZ = Mathf.Abs(midPoint.z - posDiff.z);
                if (distanceX <= radius && distanceZ <= radius)
                {
                    indexList.Add(i);
                }
            }
            return indexList;
        }

        // Get grid data at point
        public static TG_GridData GetGridDataAtPoint(Vector3 point)
        {
            if (CurrentMapData != null)
            {
                List<TG_GridData> datalist = CurrentMapData.GridDataList;
                int mapWidthX = CurrentMapData.MapWidthX;
                int gridSize = CurrentMapData.GridSize;
                int gridX = Mathf.FloorToInt(point.x / gridSize);
                int gridZ = Mathf.FloorToInt(point.z / gridSize);
                // The gridX check stops positions past either side of the map from wrapping into a
                // neighbouring row. The index range check covers rows below or above the map.
                int gridIndex = GridPosToIndex(gridX, gridZ, mapWidthX);
                if (gridX >= 0 && gridX < mapWidthX && gridIndex >= 0 && gridIndex < datalist.Count)
                {
                    return datalist[gridIndex];
                }
                return null;
            }
            return null;
        }

        // Get grid height from point.
        public static float GetGridHeightAtPoint(Vector3 point)
        {
            if (CurrentMapData != null)
            {
                TG_GridData gridData = GetGridDataAtPoint(point);
                if (gridData != null)
                {
                    List<Vector3> vertices = CurrentMapData.Vertices;
                    // Averages exactly the first four top-face vertices, so the grid needs at
                    // least four. When there is no map or no cell at the point, the method returns
                    // 0, which cannot be told apart from a grid whose corners average 0.
                    return GetAverageVertexHeight(new float[] {
                    GetVertexHeight(vertices,gridData.TopFaceVertexIndexes[0]),
                    GetVertexHeight(vertices,gridData.TopFaceVertexIndexes[1]),
                    GetVertexHeight(vertices,gridData.TopFaceVertexIndexes[2]),
                    GetVertexHeight(vertices,gridData.TopFaceVertexIndexes[3])
                    }
                    );
                }
                return 0f;
            }
            return 0f;
        }

        // Is grids available
        public static bool IsGridsAvailable(List<TG_GridData> gridDataList, List<int> selectedGridIndexList)
        {
            // Returns false at the first unavailable grid; an empty selection counts as available.
            for (int p = 0; p < selectedGridIndexList.Count; p++)
            {
                int gridIndex = selectedGridIndexList[p];
                if (!gridDataList[gridIndex].IsAvailable)
                {
                    return false;
                }
            }
            return true;
        }

        // Get the tris of the grid.
        public static int[] GetGridTris(List<Vector3> vertices)
        {
            // Reads the first four vertices of the list as the corners of one quad, treated as a
            // cycle.
            float[] vertHeight = { GetVertexHeight(vertices, 0), GetVertexHeight(vertices, 1), GetVertexHeight(vertices, 2), GetVertexHeight(vertices, 3) };
            int diffIndex = GetDifferentVertexIndex(vertHeight);

            // Splits the quad along the diagonal between the odd vertex's two neighbours, so the
            // odd corner sits alone in the first triangle. Heights 0, 0, 0, 1 give diffIndex 3 and
            // the triangles 3, 0, 2 and 2, 0, 1. Both triangles follow the cycle in the same
            // direction, so they share the same winding.
            int[] tris =
            {
                diffIndex,
                (diffIndex + 1) % vertHeight.Length,
                (diffIndex + 3) % vertHeight.Length,
                (diffIndex + 3) % vertHeight.Length,
                (diffIndex + 1) % vertHeight.Length,
                (diffIndex + 2) % vertHeight.Length
            };
            return tris;
        }
    }
}
