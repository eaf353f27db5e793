/*
 * Builds a playable map when the scene starts. It picks map data, turns its vertex lists into a
 * rendered and collidable mesh, places pooled props and instantiated extra entities, and uploads
 * the blend-shader arrays stored with the map. It then surrounds the map with four wall prefabs
 * and applies the theme textures. TG_MapLoadaerInitiator calls TG_MapLoader.Init from Awake, and
 * Init must finish before other code reads LoadedMapData or relies on IsMapLoaded.
 * TG_PlacedPropsData is the serialized record of one placed prop that PlaceProps consumes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    [System.Serializable]
    public class TG_PlacedPropsData
    {
        /// <summary>
        /// ID is looked up through TG_PropsDataLoader; PropPosition and PropRotation are applied as
        /// world-space values after the prop is parented.
        /// </summary>
        [SerializeField] private string m_ID;
        [SerializeField] private List<int> m_PlacedGridIndex = new List<int>();
        [SerializeField] private Vector3 m_PropPosition;
        [SerializeField] private Quaternion m_PropRotation;

        public string ID { get => m_ID; set => m_ID = value; }
        public List<int> PlacedGridIndex { get => m_PlacedGridIndex; set => m_PlacedGridIndex = value; }
        public Vector3 PropPosition { get => m_PropPosition; set => m_PropPosition = value; }
        public Quaternion PropRotation { get => m_PropRotation; set => m_PropRotation = value; }
    }
}

namespace Rensarex.FFT.LevelEditor
{
    /// <summary>
    /// Starts map loading from Awake, so the map is built before any Start method runs.
    /// </summary>
    public class TG_MapLoadaerInitiator : MonoBehaviour
    {
        [SerializeField] private TG_MapLoader m_MapLoader;
        private void Awake()
        {
            // m_MapLoader must be assigned in the inspector.
            m_MapLoader.Init();
        }
    }
}

namespace Rensarex.FFT.LevelEditor
{
    /// <summary>
    /// RequireComponent guarantees that the GetComponent calls in Init find all three components.
    /// </summary>
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider))]
    public class TG_MapLoader : MonoBehaviour
    {
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // ATTRIBUTES
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region << Attributes >>
        [Header("Components")]
        MeshFilter m_MyMeshFilter;
        MeshCollider m_MyMeshCollider;

        [Header("Map Data")]
        [SerializeField] TG_SO_MapDatabase m_MapDatabase;
        TG_MapData m_LoadedMapData;

        [Header("Mesh Data")]
        Mesh m_Mesh;

        [Header("Material Data")]
        Material m_Material;

        [Header("Props Data")]
        [SerializeField] Transform m_PropHolder;
        /// <summary>
        /// Reuses prop instances through the pooler instead of instantiating a new one per
        /// placement.
        /// </summary>
        TG_ObjectPoolerManager m_PropPooler = new TG_ObjectPoolerManager();
        List<GameObject> m_ActiveProps = new List<GameObject>();

        [Header("Additional Entity Data")]
        [SerializeField] TG_SO_BuildingAddEntityDatabase m_EntitiesToSpawnDatabase;
        [SerializeField] Transform m_AdditionalEntitiesHolder;
        /// <summary>
        /// Additional entities are instantiated, not pooled.
        /// </summary>
        List<GameObject> m_SpawnedAddEntities = new List<GameObject>();

        [Header("Wall")]
        [SerializeField] GameObject m_WallPrefab;

        [Header("Map Textures Database")]
        [SerializeField] TG_SO_ThemeDatabase m_ThemeDatabase;

        [Header("Others")]
        [SerializeField] TG_BlendShader m_BlendShaderScript;

        //CHARACTERISTICS
        bool m_IsMapLoaded;

        /// <summary>
        /// Supplies the battle's current map when neither a previewer nor debug mode provides one.
        /// </summary>
        [SerializeField] TG_SO_Persistents m_Persistents;
        [SerializeField] TG_SO_BattleSceneDebugger m_BattleSceneDebugger;

        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // PROPERTIES
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region << Properties >>

        public TG_MapData LoadedMapData { get => m_LoadedMapData; }
        public List<GameObject> SpawnedEntities { get => m_SpawnedAddEntities; }
        public bool IsMapLoaded { get => m_IsMapLoaded; }
        #endregion



        /// <summary>
        /// Order matters: the blend shader must size its global arrays before LoadBlendShaderData
        /// uploads, and props data must be loaded before PlaceProps looks props up by ID.
        /// </summary>
        public void Init()
        {
            m_BlendShaderScript.Init();

            m_MyMeshFilter = GetComponent<MeshFilter>();
            m_MyMeshCollider = GetComponent<MeshCollider>();
            // Renderer.material returns a material instance for this renderer, so the texture and
            // float changes below stay off the shared asset.
            m_Material = GetComponent<MeshRenderer>().material;

            LoadPropsDataFromBundle();
            GenerateLoadedMap();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // FUNCTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region << Functions >>
        private void GenerateLoadedMap()
        {
            m_LoadedMapData = LoadMapDataFromDatabase();
            m_Mesh = new Mesh();
            m_Mesh.name = "Map Mesh";
            // Vertices are assigned before triangles, so the triangle indexes refer to an existing
            // vertex list.
            m_Mesh.vertices = m_LoadedMapData.Vertices.ToArray();
            m_Mesh.triangles = m_LoadedMapData.Triangles.ToArray();
            m_Mesh.uv = m_LoadedMapData.UVList.ToArray();
            // Normals are derived from the new triangles because the map data provides none.
            m_Mesh.RecalculateNormals();

            m_MyMeshFilter.mesh = m_Mesh;
            // The renderer and the collider share one mesh, so the clickable surface matches what
            // is drawn.
            m_MyMeshCollider.sharedMesh = m_Mesh;

            PlaceProps(m_LoadedMapData.PlacedProps);
            SpawnAdditionalEntities(m_LoadedMapData.PlacedAddEntities);

            LoadBlendShaderData(m_LoadedMapData);

            GenerateWall(m_LoadedMapData);

            LoadMapTexture(m_LoadedMapData);

            // From here on, TG_GridHelper works against this map's data.
            TG_GridHelper.CurrentMapData = m_LoadedMapData;

            // Appends one available slot per grid cell; the list is not cleared here.
            for (int i = 0; i < m_LoadedMapData.GridDataList.Count; i++)
            {
                MyTools_GenericSingleton<TG_SpellManager>.Instance.GridForTowerAvailability.Add(true);
            }

            // Set last, so IsMapLoaded becomes true only after every step above has finished.
            m_IsMapLoaded = true;
        }

        /// <summary>
        /// Walls enclose x from 0 to MapWidthX * GridSize and z from 0 to MapWidthZ * GridSize.
        /// With MapWidthX 10 and GridSize 2, the right wall sits at x 20 and its 1-unit collider,
        /// offset by 0.5, spans x 20..21, 30 units tall from y 0. The left wall at x -1 spans x
        /// -1..0.
        /// </summary>
        private void GenerateWall(TG_MapData mapData)
        {
            //X-Right
            GameObject wall = Instantiate(m_WallPrefab);
            wall.GetComponent<Transform>().position = new Vector3(mapData.MapWidthX * mapData.GridSize, 0.00f, (mapData.MapWidthZ * mapData.GridSize) / 2f);
            wall.GetComponent<BoxCollider>().center = new Vector3(0.5f, 15, 0);
            wall.GetComponent<BoxCollider>().size = new Vector3(1, 30f, (mapData.MapWidthZ * mapData.GridSize) + 1);

            //X-Left
            wall = Instantiate(m_WallPrefab);
            wall.GetComponent<Transform>().position = new Vector3(-1, 0.00f, (mapData.MapWidthZ * mapData.GridSize) / 2f);
            wall.GetComponent<BoxCollider>().center = new Vector3(0.5f, 15, 0);
            wall.GetComponent<BoxCollider>().size = new Vector3(1, 30f, (mapData.MapWidthZ * mapData.GridSize) + 1);

            //Z-Top
            wall = Instantiate(m_WallPrefab);
            wall.GetComponent<Transform>().position = new Vector3((mapData.MapWidthX * mapData.GridSize) / 2f, 0.00f, (mapData.MapWidthZ * mapData.GridSize));
            wall.GetComponent<BoxCollider>().center = new Vector3(0, 15, 0.5f);
            wall.GetComponent<BoxCollider>().size = new Vector3((mapData.MapWidthX * mapData.GridSize) + 1, 30, 1);

            //Z-Bottom
            wall = Instantiate(m_WallPrefab);
            wall.GetComponent<Transform>().position = new Vector3((mapData.MapWidthX * mapData.GridSize) / 2f, 0.00f, -1);
            wall.GetComponent<BoxCollider>().center = new Vector3(0, 15, 0.5f);
            wall.GetComponent<BoxCollider>().size = new Vector3((mapData.MapWidthX * mapData.GridSize) + 1, 30, 1);
        }

        private void LoadBlendShaderData(TG_MapData mapData)
        {
            // Uploads the arrays stored with the map instead of recomputing blend types; ToArray
            // copies each list.
            m_BlendShaderScript.UpdateShaderVariables(m_Material, mapData.MapWidthX, mapData.MapWidthZ, mapData.GridSize, mapData.GridMaskBlendArray.ToArray(), mapData.GridBlendUVForShader.ToArray(),
                mapData.GridSideUVForShader.ToArray(), mapData.GridTopUVForShader.ToArray());
        }

        /// <summary>
        /// The map comes from the first available source: the previewer's test map, then the
        /// debugger's map in debug mode, then the persistent current map, then a random map from
        /// the database.
        /// </summary>
        private TG_MapData LoadMapDataFromDatabase()
        {
            TG_MapData mapData = new TG_MapData();
            TG_MapPreviewer mapPreviewer = MyTools_GenericSingleton<TG_MapPreviewer>.Instance;

            if (mapPreviewer)
            {
                mapData = mapPreviewer.MapToTest;
            }
            else
            {
                if (m_BattleSceneDebugger.m_MapData_DebugMode)
                {
                    mapData = m_BattleSceneDebugger.m_MapData_Value.MapData;
                }
                else
                {
                    TG_SO_MapData battleMap = m_Persistents.battlePersistents.currentMapData;

                    if (battleMap == null)
                    {
                        battleMap = m_MapDatabase.GetRandomMapData();
                    }

                    mapData = battleMap.MapData;
                }
            }
            Debug.Log("Map : " + mapData.MapName + " is loaded");

            return mapData;
        }

        private void LoadPropsDataFromBundle()
        {
            TG_PropsDataLoader.LoadPropsData();
        }

        /// <summary>
        /// Deactivates the previous props, then places one pooled instance per record. Records
        /// whose ID is not found are logged and skipped.
        /// </summary>
        private void PlaceProps(List<TG_PlacedPropsData> placedPropsData)
        {
            //Clear Props
            for (int i = 0; i < m_ActiveProps.Count; i++)
            {
                m_ActiveProps[i].SetActive(false);
            }
            m_ActiveProps.Clear();

            for (int i = 0; i < placedPropsData.Count; i++)
            {
                TG_SO_ModelData propData = TG_PropsDataLoader.GetPropsSOByID(placedPropsData[i].ID);
                if (propData)
                {
                    GameObject prop = GetPropPrefab(propData.Prefab);
                    // worldPositionStays false followed by explicit position and rotation leaves
                    // the prop at the stored world pose under m_PropHolder.
                    prop.transform.SetParent(m_PropHolder, false);
                    prop.transform.position = placedPropsData[i].PropPosition;
                    prop.transform.rotation = placedPropsData[i].PropRotation;
                    prop.SetActive(true);
                    m_ActiveProps.Add(prop);
                }
                else
                {
                    Debug.LogError("props with id : " + placedPropsData[i].ID + " couldn't be found!");
                }
            }
        }

        /// <summary>
        /// When the pool has no free instance of this prefab, it pools amount more and asks again.
        /// </summary>
        private GameObject GetPropPrefab(GameObject prefab, int amount = 1)
        {
            GameObject toReturn = m_PropPooler.GetPooledObject(prefab);

            if (toReturn == null)
            {
                m_PropPooler.PoolObject(prefab, m_PropHolder, amount);
                toReturn = m_PropPooler.GetPooledObject(prefab);
            }

            return toReturn;
        }

        private void SpawnAdditionalEntities(List<TG_PlacedAddEntityData> placedAddEntityDataList)
        {
            // An empty list leaves previously spawned entities active; otherwise the old ones are
            // deactivated, not destroyed.
            if (placedAddEntityDataList.Count > 0)
            {
                //Clear Spawned Entities
                for (int i = 0; i < m_SpawnedAddEntities.Count; i++)
                {
                    m_SpawnedAddEntities[i].SetActive(false);
                }
                m_SpawnedAddEntities.Clear();

                //Spawn New Entities
                for (int i = 0; i < placedAddEntityDataList.Count; i++)
                {
                    TG_PlacedAddEntityData currentData = placedAddEntityDataList[i];
                    TG_SO_AdditionalEntity toSpawn = m_EntitiesToSpawnDatabase.GetBuildingEntityByID(currentData.ID);

                    if (toSpawn != null)
                    {
                        GameObject spawnedEntity = Instantiate(toSpawn.EntityPrefab, m_AdditionalEntitiesHolder, false);
                        spawnedEntity.transform.position = currentData.AddEntityPos;
                        spawnedEntity.transform.rotation = currentData.AddEntityRotation;
                        spawnedEntity.SetActive(true);

                        m_SpawnedAddEntities.Add(spawnedEntity);
                    }
                }

            }
        }

        /// <summary>
        /// Looks up the theme by the map's TextureDataID; if no theme is found, the material keeps
        /// its current textures.
        /// </summary>
        private void LoadMapTexture(TG_MapData mapData)
        {
            TG_SO_ThemeData themeData = m_ThemeDatabase.GetDataByName(mapData.TextureDataID);
            if (themeData)
            {
                m_Material.SetTexture("_TextureAtlas", themeData.TextureAtlas);
                m_Material.SetTexture("_NormalMap", themeData.NormalMap);
            }
        }
        #endregion

    }

}
