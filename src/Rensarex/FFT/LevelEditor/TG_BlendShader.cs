/*
 * Computes and uploads the per-cell data that a terrain blend shader reads. For each grid cell it
 * holds a mask type, the pixel rectangle of that type in a 4x4 mask atlas, and the pixel
 * rectangles of the cell's side and top paint textures. Init must run first: it allocates the
 * 900-entry arrays and publishes them as global shader arrays. GenerateGridMaskBlendData resets
 * cells to type 0, and UpdateGridMaskBlend recomputes types around edited cells by comparing
 * shared edge heights with neighbours. UpdateShaderVariables then fills the paint rectangles and
 * sends everything again. Arrays are indexed row-major: cell = x + z * mapWidthX.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_BlendShader : MonoBehaviour
    {
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // ATTRIBUTES
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region << Attributes >>
        [Header("Shader Data")]
        float[] m_GridMaskBlendArray;
        /// <summary>
        /// Mask atlas rectangle for each cell's current type, packed as (x1, x2, y1, y2), the same
        /// layout Init uses.
        /// </summary>
        Vector4[] m_GridMaskBlendUVForShader;
        /// <summary>
        /// Bounding rectangles of each cell's side paint UVs, in pixels, rebuilt by
        /// FetchUVsForShader.
        /// </summary>
        Vector4[] m_GridSideUVForShader;
        /// <summary>
        /// Same as the side rectangles, but for top paints, which take the cell's top paint
        /// rotation into account.
        /// </summary>
        Vector4[] m_GridTopUVForShader;

        //Constant
        const int m_MaxGridLength = 900;
        /// <summary>
        /// The mask atlas is read as 4 cells wide with 32-pixel cells; IndexToRectCoord uses these
        /// values to turn a type into a rectangle.
        /// </summary>
        const int m_MaskAtlasWidth = 4;
        const int m_MaskAtlasHeight = 4;
        const int m_MaskAtlasGridPixelSize = 32;
        /// <summary>
        /// Cell size of the 64-pixel layout used by Init's entries 1 to 16; UpdateShaderVariables
        /// sends the same 64 as a literal.
        /// </summary>
        const int m_AlbedoGridPixelSize = 64;

        //NOT SERIALIZED VARIABLES
        Vector4[] m_MaskGridArray;
        /// <summary>
        /// A cell whose own vertex height difference is at or below this value becomes type 65535
        /// (all 16 bits set). A neighbour at or below it is treated as having every side set.
        /// </summary>
        const float m_HeightDiffThreshold = -3.5f;
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // PROPERTIES
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region << Properties >>
        public float[] GridMaskBlendArray { get => m_GridMaskBlendArray; set => m_GridMaskBlendArray = value; }
        public Vector4[] GridMaskBlendUVForShader { get => m_GridMaskBlendUVForShader; set => m_GridMaskBlendUVForShader = value; }
        public Vector4[] GridSideUVForShader { get => m_GridSideUVForShader; set => m_GridSideUVForShader = value; }
        public Vector4[] GridTopUVForShader { get => m_GridTopUVForShader; set => m_GridTopUVForShader = value; }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // FUNCTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region << Functions >>
        public void Init()
        {
            // Every per-cell array has m_MaxGridLength entries, so a map may have at most 900
            // cells (for example 30 x 30); a larger index throws IndexOutOfRangeException.
            m_GridMaskBlendArray = new float[m_MaxGridLength];
            m_GridMaskBlendUVForShader = new Vector4[m_MaxGridLength];
            m_GridSideUVForShader = new Vector4[m_MaxGridLength];
            m_GridTopUVForShader = new Vector4[m_MaxGridLength];
            m_MaskGridArray = new Vector4[m_MaxGridLength];


            //Calculate Grid UVs for shader
            List<Vector4> maskGridUVs = new List<Vector4>();
            // Entry 0 is a 32-pixel square at the origin. Entries 1 to 16 tile a 4x4 grid of
            // 64-pixel cells in reading order, each stored as (x1, x2, y1, y2); for example, entry
            // 7 spans x 128..192 and y 64..128.
            maskGridUVs.Add(new Vector4(0/* x1 */, m_MaskAtlasGridPixelSize/* x2 */, 0/* y1 */, m_MaskAtlasGridPixelSize/* y2 */)); //0
            maskGridUVs.Add(new Vector4(0, m_AlbedoGridPixelSize, 0, m_AlbedoGridPixelSize));//1
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2, 0, m_AlbedoGridPixelSize)); //2
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3, 0, m_AlbedoGridPixelSize));//3
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4, 0, m_AlbedoGridPixelSize));//4
            maskGridUVs.Add(new Vector4(0, m_AlbedoGridPixelSize, m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2));//5
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2));//6
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2));//7
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4, m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2));//8
            maskGridUVs.Add(new Vector4(0, m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3));//9
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3));//10
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3));//11
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4, m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3));//12
            maskGridUVs.Add(new Vector4(0, m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4));//13
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize, m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4));//14
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 2, m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4));//15
            maskGridUVs.Add(new Vector4(m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4, m_AlbedoGridPixelSize * 3, m_AlbedoGridPixelSize * 4));//16

            // Replaces the 900-entry buffer allocated above with the 17 entries just built.
            m_MaskGridArray = maskGridUVs.ToArray();


            //Launching Shader
            Shader.SetGlobalVectorArray("MaskGridArray", m_MaskGridArray);
            Shader.SetGlobalVectorArray("GridBlendUVForShader", m_GridMaskBlendUVForShader);
            Shader.SetGlobalVectorArray("GridSideUVForShader", m_GridSideUVForShader);
            Shader.SetGlobalVectorArray("GridTopUVForShader", m_GridTopUVForShader);
        }

        /// <summary>
        /// Pushes map dimensions to the material and rebuilds the side and top paint rectangles
        /// from gridDataList. It then sends the current mask types and rectangles as globals, so
        /// GenerateGridMaskBlendData or UpdateGridMaskBlend must have filled the mask arrays
        /// beforehand.
        /// </summary>
        public void UpdateShaderVariables(Material material, int mapWidthX, int mapWidthZ, int gridSize, List<TG_GridData> gridDataList, 
            TG_GridPaintTextureSelector sideGridPaints, TG_GridPaintTextureSelector topGridPaints)
        {
            //Update Shader Variables
            material.SetFloat("_MapWidthX", mapWidthX);
            material.SetFloat("_MapWidthZ", mapWidthZ);
            material.SetFloat("_GridSize", gridSize);
            material.SetFloat("_GridPixelSize", 64);

            // gridDataList.Count must not exceed 900, because FetchUVsForShader writes one entry
            // per grid data.
            FetchUVsForShader(m_GridSideUVForShader, sideGridPaints, gridDataList);
            FetchUVsForShader(m_GridTopUVForShader, topGridPaints, gridDataList);


            //Send Shader Arrays
            Shader.SetGlobalFloatArray("GridMaskBlendArray", m_GridMaskBlendArray);
            Shader.SetGlobalVectorArray("GridBlendUVForShader", m_GridMaskBlendUVForShader);
            Shader.SetGlobalVectorArray("GridSideUVForShader", m_GridSideUVForShader);
            Shader.SetGlobalVectorArray("GridTopUVForShader", m_GridTopUVForShader);
        }  

        /// <summary>
        /// Same material setup, but uploads arrays supplied by the caller, such as ones stored with
        /// a map, and leaves this component's own arrays untouched.
        /// </summary>
        public void UpdateShaderVariables(Material material, int mapWidthX, int mapWidthZ, int gridSize, float [] gridMaskBlendArray,
            Vector4 [] gridMaskBlendUVForShader, Vector4 [] gridSideUVForShader, Vector4 [] gridTopUVForShader)
        {
            //Update Shader Variables
            material.SetFloat("_MapWidthX", mapWidthX);
            material.SetFloat("_MapWidthZ", mapWidthZ);
            material.SetFloat("_GridSize", gridSize);
            material.SetFloat("_GridPixelSize", 64);


            //Send Shader Arrays
            Shader.SetGlobalFloatArray("GridMaskBlendArray", gridMaskBlendArray);
            Shader.SetGlobalVectorArray("GridBlendUVForShader", gridMaskBlendUVForShader);
            Shader.SetGlobalVectorArray("GridSideUVForShader", gridSideUVForShader);
            Shader.SetGlobalVectorArray("GridTopUVForShader", gridTopUVForShader);
        }

        /// <summary>
        /// Resets the mapWidthX x mapWidthZ cells to type 0, whose rectangle is (0, 32, 0, 32);
        /// entries past that range keep their old values.
        /// </summary>
        public void GenerateGridMaskBlendData(int mapWidthX, int mapWidthZ)
        {
            for (int i = 0; i < mapWidthZ; i++)
            {
                for (int j = 0; j < mapWidthX; j++)
                {
                    // Row-major index: with mapWidthX 10, column j = 3 and row i = 2 give cell 23.
                    int currentIndex = j + (i * mapWidthX);

                    int type = 0;
                    m_GridMaskBlendArray[currentIndex] = type;
                    m_GridMaskBlendUVForShader[currentIndex] = IndexToRectCoord(type, m_MaskAtlasWidth, m_MaskAtlasHeight, m_MaskAtlasGridPixelSize);
                }
            }
        }

        /// <summary>
        /// Recomputes types for every neighbour of every neighbour of each highlighted cell. Cells
        /// shared by several neighbourhoods are recomputed more than once. ChangeGridMaskBlendData
        /// reads neighbours' stored types, so a later recomputation sees values written earlier in
        /// the same pass. vertices is the full map vertex list that the grid data indexes into.
        /// </summary>
        public void UpdateGridMaskBlend(List<TG_GridData> gridDataList, List<Vector3> vertices, int mapWidthX, int mapWidthZ, int gridSize, List<int> highlightedGrid)
        {
            for (int i = 0; i < highlightedGrid.Count; i++)
            {
                int[] highlightedGridAdjIndexes = TG_GridHelper.GetAdjacentGridIndexes(highlightedGrid[i], mapWidthX, mapWidthZ);
                foreach (int index in highlightedGridAdjIndexes)
                {
                    int[] adjIndexes = TG_GridHelper.GetAdjacentGridIndexes(index, mapWidthX, mapWidthZ);
                    for (int j = 0; j < adjIndexes.Length; j++)
                    {
                        ChangeGridMaskBlendData(gridDataList, vertices, gridSize, mapWidthX, mapWidthZ, adjIndexes[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one cell's type. Bits 0-3 flag sides where the cell does not blend with its
        /// straight neighbour, and bits 4-7 flag outer corners, both rotated by the cell's top
        /// paint rotation. A cell that is itself a cliff gets 65535 instead. The method stores the
        /// type and its atlas rectangle.
        /// </summary>
        private void ChangeGridMaskBlendData(List<TG_GridData> gridDataList, List<Vector3> vertices,int gridSize, int mapWidthX, int mapWidthZ, int gridIndex)
        {
            TG_GridData mainGridData = gridDataList[gridIndex];
            Vector3 mainGridWorldPos = TG_GridHelper.IndexToWorldlPos(gridIndex, mapWidthX, gridSize);
            int finalType = 0;

            int skipNorth = 0;
            int skipSouth = 0;
            int skipEast = 0;
            int skipWest = 0;
            int skipOuterNorthEast = 0;
            int skipOuterNorthWest = 0;
            int skipOuterSouthEast = 0;
            int skipOuterSouthWest = 0;


            // A cell that is itself steep enough skips all neighbour analysis.
            if (TG_GridHelper.GetGridVerticesHeightDiff(mainGridData, vertices) <= m_HeightDiffThreshold)
            {
                finalType = 65535;
            }
            else
            {
                int[] gridAdjIndexes = TG_GridHelper.GetAdjacentGridIndexes(gridIndex, mapWidthX, mapWidthZ);
                foreach (int index in gridAdjIndexes)
                {
                    // Skips the cell itself should it appear in its own adjacency list.
                    if (gridIndex != index)
                    {
                        TG_GridData adjGridData = gridDataList[index];
                        Vector3 adjWorldPos = TG_GridHelper.IndexToWorldlPos(index, mapWidthX, gridSize);

                        // Points from the neighbour to this cell. A straight neighbour gives ±1 on
                        // one axis and 0 on the other, so the == 1 / == -1 tests match only
                        // straight neighbours, while the paired > / < tests match only diagonal
                        // ones.
                        Vector3 approachDirection = mainGridWorldPos - adjWorldPos;
                        approachDirection.Normalize();

                        // Any height mismatch along the shared edge flags the side facing that
                        // neighbour; for example, a neighbour at lower x gives x == 1 and sets
                        // skipWest.
                        if (!IsApproachingGridSidesSameHeight(vertices, mainGridData, adjGridData, approachDirection))
                        {
                            if (approachDirection.x == 1)
                                skipWest = 1;
                            if (approachDirection.x == -1)
                                skipEast = 1;
                            if (approachDirection.z == 1)
                                skipSouth = 1;
                            if (approachDirection.z == -1)
                                skipNorth = 1;

                            // A mismatched diagonal sets its corner flag only while both tested
                            // side flags are still clear. Those flags come only from neighbours
                            // handled earlier in this loop, so the outcome depends on the order
                            // GetAdjacentGridIndexes returns them in.
                            if (approachDirection.x > 0 && approachDirection.z > 0)
                            {
                                if(skipSouth != 1 && skipWest != 1)
                                {
                                    skipOuterSouthEast = 1;
                                }
                            }
                            if (approachDirection.x < 0 && approachDirection.z > 0)
                            {
                                if (skipSouth != 1 && skipEast != 1)
                                {
                                    skipOuterSouthWest = 1;
                                }
                            }
                            if (approachDirection.x > 0 && approachDirection.z < 0)
                            {
                                if (skipNorth != 1 && skipWest != 1)
                                {
                                    skipOuterNorthEast = 1;
                                }
                            }
                            if (approachDirection.x < 0 && approachDirection.z < 0)
                            {
                                if (skipNorth != 1 && skipEast != 1)
                                {
                                    skipOuterNorthWest = 1;
                                }
                            }

                            // A mismatched neighbour contributes nothing beyond the flags set
                            // above.
                            continue;
                        }


                        // The neighbour's stored type, which may already have been updated earlier
                        // in this pass and is still rotated by the neighbour's paint rotation.
                        int adjgrid_type = (int)m_GridMaskBlendArray[index];

                        int skipAdjNorth = 0;
                        int skipAdjSouth = 0;
                        int skipAdjEast = 0;
                        int skipAdjWest = 0;

                        // A neighbour that is itself steep counts as all sides set, so whichever
                        // straight test below matches always sets the side flag facing it.
                        if (TG_GridHelper.GetGridVerticesHeightDiff(adjGridData, vertices) <= m_HeightDiffThreshold)
                        {
                            adjgrid_type = 0b111111111;

                            if (approachDirection.x == 1)
                            {
                                if ((adjgrid_type & 0b000000001) > 0) skipWest = 1;
                            }
                            if (approachDirection.x == -1)
                            {
                                if ((adjgrid_type & 0b000000100) > 0) skipEast = 1;
                            }
                            if (approachDirection.z == 1)
                            {
                                if ((adjgrid_type & 0b000000010) > 0) skipSouth = 1;
                            }
                            if (approachDirection.z == -1)
                            {
                                if ((adjgrid_type & 0b000001000) > 0) skipNorth = 1;
                            }
                        }


                        // Only the low four bits are read, as slots N = 8, E = 4, S = 2, W = 1;
                        // the neighbour's corner bits 4-7 are dropped.
                        int adj_North = 0; if ((adjgrid_type & 0b000001000) > 0) { adj_North = 1; }
                        int adj_East = 0; if ((adjgrid_type & 0b000000100) > 0) { adj_East = 1; }
                        int adj_South = 0; if ((adjgrid_type & 0b000000010) > 0) { adj_South = 1; }
                        int adj_West = 0; if ((adjgrid_type & 0b000000001) > 0) { adj_West = 1; }

                        int onGridRota = adjGridData.TopPaintRotation;
                        
                        // Reverses the rotation applied when the neighbour's type was stored: bit
                        // p moves to (p - rotation) mod 4. For example, with rotation 1 a stored
                        // bit 0 (the west slot) shifts by 3 to bit 3, which is the north bit it
                        // was stored from.
                        int adj_North_Rota = (3 /* refers to north current rotation */) - onGridRota;
                        adj_North_Rota = adj_North_Rota < 0 ? adj_North_Rota + 4 : adj_North_Rota;

                        int adj_East_Rota = (2 /* refers to east current rotation */) - onGridRota;
                        adj_East_Rota = adj_East_Rota < 0 ? adj_East_Rota + 4 : adj_East_Rota;

                        int adj_South_Rota = (1) - onGridRota;
                        adj_South_Rota = adj_South_Rota < 0 ? adj_South_Rota + 4 : adj_South_Rota;

                        int adj_West_Rota = (0) - onGridRota;
                        adj_West_Rota = adj_West_Rota < 0 ? adj_West_Rota + 4 : adj_West_Rota;


                        int adjNorth = adj_North << adj_North_Rota;
                        adj_East <<= adj_East_Rota;
                        adj_South <<= adj_South_Rota;
                        adj_West <<= adj_West_Rota;

                        // The result is the neighbour's side bits in unrotated positions, north 3,
                        // east 2, south 1, west 0, whatever its paint rotation.
                        adjgrid_type = adjNorth + adj_East + adj_South + adj_West;


                        // For a matching diagonal neighbour, the corner flag is set when the
                        // neighbour has either of the two side bits in the mask tested for that
                        // direction.
                        if (approachDirection.x > 0 && approachDirection.z > 0)
                        {
                            if ((adjgrid_type & 0b000001100) > 0)
                            {
                                skipOuterSouthEast = 1;
                            }
                        }
                        if (approachDirection.x < 0 && approachDirection.z > 0)
                        {
                            if ((adjgrid_type & 0b000001001) > 0)
                            {
                                skipOuterSouthWest = 1;
                            }
                        }
                        if (approachDirection.x > 0 && approachDirection.z < 0)
                        {
                            if ((adjgrid_type & 0b000000110) > 0)
                            {
                                skipOuterNorthEast = 1;
                            }
                        }
                        if (approachDirection.x < 0 && approachDirection.z < 0)
                        {
                            if ((adjgrid_type & 0b000000011) > 0)
                            {
                                skipOuterNorthWest = 1;
                            }
                        }
                    }
                }

                // Rotates the cell's side flags into stored positions (base + rotation) mod 4,
                // with base N 3, E 2, S 1, W 0; rotation 1 puts north at bit 0, east at 3, south
                // at 2 and west at 1. These are the positions the neighbour branch above reverses.
                int grid_North_Rota = mainGridData.TopPaintRotation;
                int main_North_Rota = (3 /* refers to north current rotation */) + grid_North_Rota;
                main_North_Rota = main_North_Rota > 3 ? main_North_Rota % 4 : main_North_Rota;

                int main_East_Rota = (2 /* refers to east current rotation */) + grid_North_Rota;
                main_East_Rota = main_East_Rota > 3 ? main_East_Rota % 4 : main_East_Rota;

                int main_South_Rota = (1) + grid_North_Rota;
                main_South_Rota = main_South_Rota > 3 ? main_South_Rota % 4 : main_South_Rota;

                int main_West_Rota = (0) + grid_North_Rota;
                main_West_Rota = main_West_Rota > 3 ? main_West_Rota % 4 : main_West_Rota;

                skipNorth <<= main_North_Rota;
                skipEast <<= main_East_Rota;
                skipSouth <<= main_South_Rota;
                skipWest <<= main_West_Rota;

                finalType = (skipNorth + skipEast + skipSouth + skipWest);


                // Each corner takes a rotated side position plus 4: NorthWest follows north,
                // SouthWest east, SouthEast south, NorthEast west. For example, rotation 0 with
                // skipNorth and skipOuterSouthEast gives 8 + 32 = 40, whose rectangle is (0, 32,
                // 320, 352).
                skipOuterNorthWest <<= (main_North_Rota + 4);
                skipOuterSouthWest <<= (main_East_Rota + 4);
                skipOuterSouthEast <<= (main_South_Rota + 4);
                skipOuterNorthEast <<= (main_West_Rota + 4);

                finalType += skipOuterNorthEast + skipOuterNorthWest + skipOuterSouthWest + skipOuterSouthEast;
            }

            m_GridMaskBlendArray[gridIndex] = finalType;
            m_GridMaskBlendUVForShader[gridIndex] = IndexToRectCoord(finalType, m_MaskAtlasWidth, m_MaskAtlasHeight, m_MaskAtlasGridPixelSize);
        }

        /// <summary>
        /// Sets the same material texture properties that TG_MapLoader.LoadMapTexture sets.
        /// </summary>
        public void ChangeTexture(Material meshMaterial, Texture mapTexture, Texture mapNormal)
        {
            meshMaterial.SetTexture("_TextureAtlas", mapTexture);
            meshMaterial.SetTexture("_NormalMap", mapNormal);
        }

        /// <summary>
        /// Exact float equality, so vertices pair up only when their x and z are bit-identical.
        /// </summary>
        private bool IsSameXZPos(Vector3 A, Vector3 B)
        {
            bool toReturn = false;

            if(A.x == B.x && A.z == B.z)
            {
                toReturn = true;
            }

            return toReturn;
        }

        /// <summary>
        /// Mathf.Approximately lets heights that differ only by float rounding count as equal.
        /// </summary>
        private bool IsSameHeight(Vector3 A, Vector3 B)
        {
            bool toReturn = false;

            if(Mathf.Approximately(A.y,B.y))
            {
                toReturn = true;
            }

            return toReturn;
        }

        /// <summary>
        /// Returns true if in all grid vertices borders doesn't have a height difference.
        /// </summary>
        private bool IsApproachingGridSidesSameHeight(List<Vector3> vertices, TG_GridData mainGridData, TG_GridData adjGridData, Vector3 approachDirection)
        {
            bool toReturn = true;

            //Fetch Approaching vertex from adjacent grid dat
            List<int> adjGridSideVertexIndex = GetApproachingGridSideVertexIndexes(adjGridData, approachDirection);
            // Compares the neighbour's side facing this cell with this cell's opposite side; for
            // example, a neighbour at lower x gives its right vertices and this cell's left
            // vertices. A diagonal direction adds two sides on each grid.
            List<int> mainGridSideVertex = GetApproachingGridSideVertexIndexes(mainGridData, approachDirection * -1f);

            int mGridVertIndexesCount = mainGridSideVertex.Count;
            int adjGridVertIndexesCount = adjGridSideVertexIndex.Count;

            int currentMGridVertIndex = 0;
            int currentAdjGridVertIndex = 0;

            int diffHeightCount = 0;

            for (int i = 0; i < mGridVertIndexesCount; i++)
            {
                currentMGridVertIndex = mainGridSideVertex[i];
                Vector3 currentMGridVertPos = vertices[currentMGridVertIndex];

                for (int j = 0; j < adjGridVertIndexesCount; j++)
                {
                    currentAdjGridVertIndex = adjGridSideVertexIndex[j];

                    Vector3 currentAdjGridVertPos = vertices[currentAdjGridVertIndex];

                    if (IsSameXZPos(currentMGridVertPos, currentAdjGridVertPos) && !IsSameHeight(currentMGridVertPos, currentAdjGridVertPos))
                    {
                        diffHeightCount++;
                    }
                }
            }

            // A single vertex pair with matching x and z but different height is enough to return
            // false; if either side list is empty, no pair can mismatch and the result stays true.
            if(diffHeightCount > 0)
            {
                toReturn = false;
            }
          


            return toReturn;
        }

        /// <summary>
        /// Picks side vertex sets from each non-zero component's sign: negative x takes left,
        /// positive x right, positive z back, negative z front. A diagonal direction yields two
        /// sets, and a zero vector yields an empty list.
        /// </summary>
        private List<int> GetApproachingGridSideVertexIndexes(TG_GridData gridData, Vector3 approachDirection)
        {
            List<int> approachGridVertIndexes = new List<int>();

            if (approachDirection.x < 0)
            {
                approachGridVertIndexes.AddRange(gridData.GetLeftTopVertexIndexes());
            }
            if (approachDirection.x > 0)
            {
                approachGridVertIndexes.AddRange(gridData.GetRightTopVertexIndexes());
            }

            if (approachDirection.z > 0)
            {
                approachGridVertIndexes.AddRange(gridData.GetBackTopVertexIndexes());
            }
            if (approachDirection.z < 0)
            {
                approachGridVertIndexes.AddRange(gridData.GetFrontTopVertexIndexes());
            }


            return approachGridVertIndexes;
        }

        /// <summary>
        /// Maps a type to an atlas cell in reading order, returning (x1, x2, y1, y2) in pixels. For
        /// example, index 6 with width 4 and 32 pixels gives column 2 and row 1, so (64, 96, 32,
        /// 64).
        /// </summary>
        private Vector4 IndexToRectCoord(int index, int totalGridWidth, int totalGridHeight, int gridPixelSize)
        {
            Vector4 toReturn = new Vector4();

            // Here y holds the column and x the row.
            int y = index % totalGridWidth;
            int x = index / totalGridWidth;

            toReturn.x = y * gridPixelSize;
            toReturn.y = toReturn.x + gridPixelSize;

            toReturn.z = x * gridPixelSize;
            toReturn.w = toReturn.z + gridPixelSize;

            return toReturn;
        }

        /// <summary>
        /// For each grid data, takes the four-or-more UVs of its paint, converts them to texture
        /// pixels and stores their axis-aligned bounding box at the same index in gridForShader.
        /// </summary>
        private void FetchUVsForShader(Vector4[] gridForShader, TG_GridPaintTextureSelector gridPaints, List<TG_GridData> gridDataList)
        {
            for (int i = 0; i < gridDataList.Count; i++)
            {
                TG_GridData currentData = gridDataList[i];

                float x1 = 0;
                float x2 = 0;
                float y1 = 0;
                float y2 = 0;

                Vector2[] uvCoords;

                // Side paints are always fetched with rotation 0; top paints use the cell's top
                // paint rotation.
                if (gridPaints.GetPaintType() == TG_GridPaintTextureSelector.PaintType.SIDE)
                {
                    uvCoords = gridPaints.GetTextureUVCoords(currentData.SidePaintIndex, 0);
                }
                else
                {
                    uvCoords = gridPaints.GetTextureUVCoords(currentData.TopPaintIndex, currentData.TopPaintRotation);
                }


                for (int j = 0; j < uvCoords.Length; j++)
                {
                    Vector2 unprocessedUV = uvCoords[j];
                    Vector2 processedUV = gridPaints.ConvertUVtoTextureCoord(unprocessedUV);

                    // The first coordinate seeds min and max. If uvCoords is empty, the loop never
                    // runs and the rectangle stays (0, 0, 0, 0).
                    if (j == 0)
                    {
                        x1 = x2 = processedUV.x;
                        y1 = y2 = processedUV.y;
                    }

                    if (processedUV.x < x1)
                    {
                        x1 = processedUV.x;
                    }
                    if (processedUV.x > x2)
                    {
                        x2 = processedUV.x;
                    }
                    if (processedUV.y < y1)
                    {
                        y1 = processedUV.y;
                    }
                    if (processedUV.y > y2)
                    {
                        y2 = processedUV.y;
                    }
                }

                int pixelReduction = 0;
                // Packed in the same (x1, x2, y1, y2) order as the mask rectangles.
                Vector4 result = new Vector4(x1 + pixelReduction, x2 + pixelReduction, y1 + pixelReduction, y2 + pixelReduction);
                gridForShader[i] = result;
            }
        }
        #endregion
    }

}
