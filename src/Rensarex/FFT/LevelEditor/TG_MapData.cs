/*
 * Serializable snapshot of one level-editor map: its name and tier, grid size and X/Z widths,
 * per-cell TG_GridData, and mesh vertices, triangles and UVs. It also holds four blend-shader
 * arrays, a texture ID, and the data of placed props, additional entities and signposts. Apart
 * from MapName, the setters are private, so contents change only through the Save methods. Each
 * Save method swaps in a freshly built list instead of editing the old one. The lists are new, but
 * their reference-type elements, such as TG_GridData and placed-object data, are the same
 * instances the caller holds.
 */
using System.Collections.Generic;
using UnityEngine;

using Sirenix.OdinInspector;

namespace Rensarex.FFT.LevelEditor
{
    [System.Serializable]
    public class TG_MapData 
    {
        [HeaderAttribute("Identifier")]
        [HideInInspector] public int historyNumb;
        /// <summary>
        /// ReadOnly fields show in the Odin inspector but can't be edited there; the Save methods
        /// fill them.
        /// </summary>
        [SerializeField][ReadOnly] string m_MapName;
        [SerializeField][ReadOnly] int m_MapTier;

        [Header("Map Settings")]
        [SerializeField][ReadOnly] int m_GridSize;
        [SerializeField] [ReadOnly]int m_MapWidthX;
        [SerializeField] [ReadOnly]int m_MapWidthZ;

        [Header("Grid Data")]
        [HideInInspector][SerializeField] List<TG_GridData> m_GridDataList = new List<TG_GridData>();

        [Header("Mesh Data")]
        [HideInInspector][SerializeField] List<Vector3> m_Vertices = new List<Vector3>();
        [HideInInspector][SerializeField] List<int> m_Triangles = new List<int>();
        [HideInInspector][SerializeField] List<Vector2> m_UVList = new List<Vector2>();

        [Header("Blend Shader Data")]
        [HideInInspector][SerializeField] List<float> m_GridMaskBlendArray = new List<float>();
        [HideInInspector][SerializeField] List<Vector4> m_GridBlendUVForShader  = new List<Vector4>();
        [HideInInspector][SerializeField] List<Vector4> m_GridSideUVForShader = new List<Vector4>();
        [HideInInspector][SerializeField] List<Vector4> m_GridTopUVForShader = new List<Vector4>();

        [Header("Texture Data")]
        [SerializeField] [ReadOnly]string m_TextureDataID;

        [Header("Props Data")]
        [SerializeField] [ReadOnly] List<TG_PlacedPropsData> m_PlacedProps = new List<TG_PlacedPropsData>();
        
        [Header("Additional Enitities Data")]
        [SerializeField] [ReadOnly] List<TG_PlacedAddEntityData> m_PlacedAddEntities = new List<TG_PlacedAddEntityData>();

        [Header("Sign Post Data")]
        [SerializeField][ReadOnly] List<TG_PlacedSignpostData> m_PlacedSignPostDataList = new List<TG_PlacedSignpostData>();

        /// <summary>
        /// Property
        /// </summary>
        public string MapName 
        {
            get => m_MapName;
            set => m_MapName = value;
        }
        public int MapTier
        {
            get => m_MapTier;
            private set => m_MapTier = value; 
        }
        public int GridSize
        {
            get => m_GridSize;
            private set => m_GridSize = value;
        }
        public int MapWidthX 
        {
            get => m_MapWidthX;
            private set => m_MapWidthX = value;
        }
        public int MapWidthZ 
        {
            get => m_MapWidthZ;
            private set => m_MapWidthZ = value;
        }

        public List<TG_GridData> GridDataList 
        {
            get => m_GridDataList;
            private set => m_GridDataList = value;
        }
        public List<Vector3> Vertices
        {
            get => m_Vertices;
            private set => m_Vertices = value;
        } 
        public List<int> Triangles 
        {
            get => m_Triangles;
            private set => m_Triangles = value;
        }
        public List<Vector2> UVList 
        {
            get => m_UVList;
            private set => m_UVList = value;
        }
        public List<float> GridMaskBlendArray 
        {
            get => m_GridMaskBlendArray;
            private set => m_GridMaskBlendArray = value;
        }
        public List<Vector4> GridBlendUVForShader 
        {
            get => m_GridBlendUVForShader;
            private set => m_GridBlendUVForShader = value;
        }
        public List<Vector4> GridSideUVForShader 
        {
            get => m_GridSideUVForShader;
            private set => m_GridSideUVForShader = value;
        }
        public List<Vector4> GridTopUVForShader 
        {
            get => m_GridTopUVForShader;
            private set => m_GridTopUVForShader = value;
        }
        public List<TG_PlacedPropsData> PlacedProps 
        {
            get => m_PlacedProps;
            private set => m_PlacedProps = value;
        }

        public List<TG_PlacedAddEntityData> PlacedAddEntities
        {
            get => m_PlacedAddEntities;
            private set => m_PlacedAddEntities = value;
        }

        public List<TG_PlacedSignpostData> PlacedSignPostDataList 
        {
            get => m_PlacedSignPostDataList;
            private set => m_PlacedSignPostDataList = value;
        }

        public string TextureDataID 
        {
            get => m_TextureDataID;
            private set => m_TextureDataID = value;
        }
        /// <summary>
        /// Function
        /// </summary>
        /// <param name="gridSize"></param>
        /// <param name="mapWidthX"></param>
        /// <param name="mapWidthZ"></param>
        public void SaveMapSettingData(int gridSize, int mapWidthX, int mapWidthZ)
        {
            GridSize = gridSize;
            MapWidthX = mapWidthX;
            MapWidthZ = mapWidthZ;
        }
        public void SaveGridData(List<TG_GridData> gridDataList)
        {
            // Copies only the list; the TG_GridData objects are shared, so later edits to a cell
            // object also show in this saved map. A null argument throws ArgumentNullException.
            GridDataList = new List<TG_GridData>(gridDataList);
        }

        public void SaveMeshData(List<Vector3> vertices, List<int> triangles, List<Vector2> uvList)
        {
            // Vector3, int and Vector2 are value types, so these copies are fully independent of
            // the caller's lists.
            Vertices =  new List<Vector3>(vertices);
            Triangles = new List<int>(triangles);
            UVList = new List<Vector2>(uvList);
        }
        public void SaveBlendShaderData(
            float[] gridMaskBlendArray, 
            Vector4[] gridBlendUVForShader, 
            Vector4[] gridSideUVForShader,
            Vector4[] gridTopUVForShader)
        {
            // The arrays are copied into new lists, so later writes to the caller's arrays don't
            // reach the saved data.
            GridMaskBlendArray = new List<float>(gridMaskBlendArray);
            GridBlendUVForShader = new List<Vector4>(gridBlendUVForShader);
            GridSideUVForShader = new List<Vector4>(gridSideUVForShader);
            GridTopUVForShader = new List<Vector4>(gridTopUVForShader);
        }
        public void SavePropsData(List<TG_PlacedProp> props)
        {
            // Rebuilt on each call, so earlier saved props are dropped and an empty list saves
            // none. Each entry is the prop's own Data object, not a copy, and is null for a prop
            // whose Init never ran.
            PlacedProps = new List<TG_PlacedPropsData>();

            for (int i = 0; i < props.Count; i++)
            {
                PlacedProps.Add(props[i].Data);
            }
        }

        public void SaveAddEntitiesData(List<TG_PlacedAddEntity> addEntityList)
        {
            // Same pattern for additional entities; their Data can't be null because
            // TG_PlacedAddEntity creates one when it is constructed.
            PlacedAddEntities = new List<TG_PlacedAddEntityData>();

            for (int i = 0; i < addEntityList.Count; i++)
            {
                PlacedAddEntities.Add(addEntityList[i].Data);
            }
        }

        public void SaveAIEditorData(List<TG_PlacedSignpost> placedSignpostList)
        {            
            // Same pattern for signposts, collecting each one's Data.
            PlacedSignPostDataList = new List<TG_PlacedSignpostData>();

            for (int i = 0; i < placedSignpostList.Count; i++)
            {
                PlacedSignPostDataList.Add(placedSignpostList[i].Data);
            }
        }

        public void SaveTextureData(string textureDataID)
        {
            // Only the ID string is kept, with no texture reference.
            TextureDataID = textureDataID;
        }
    }
}
