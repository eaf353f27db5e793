/*
 * Builds and edits a level terrain of MapWidthX by MapWidthZ columns, each stored as six
 * four-vertex faces with one TG_GridData record per cell. Init runs once, then RegenerateGrid or
 * ApplyMapChanges creates geometry, then UpdateDefault runs each frame: it raycasts the mouse onto
 * the grid and passes the hit point to the handler for the current brush mode. Handlers share
 * selection state in m_HighlightedVertexIndexes and m_HighlightedGridIndex. Edits change the
 * vertex, triangle and UV lists, push them to mesh and collider, refresh TG_BlendShader data and
 * save through TG_LevelEditorManager. Props and entities occupy cell footprints and follow height
 * edits.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UIElements;

namespace Rensarex.FFT.LevelEditor
{
    /// <summary>
    /// The MeshFilter receives the generated mesh in Init, and TG_BlendShader writes shader
    /// variables to the MeshRenderer's material. GenerateGridCollider adds a MeshCollider the first
    /// time it is needed.
    /// </summary>
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class TG_GridManager : MonoBehaviour
    {
        /// <summary>
        /// World-space edge length of one cell. GenerateGrid also uses it as the starting top
        /// height, and AdjustVertexHeight keeps top vertices from going below it. With 60, cell
        /// (2,1) spans x 120 to 180 and z 60 to 120. ApplyMapChanges overwrites it from saved data.
        /// </summary>
        [Header("Map Settings")]
        [SerializeField] private int m_GridSize = 60;    // Grid Scale
        /// <summary>
        /// Cell counts along X and Z. They stay 10 by 10 until RegenerateGrid or ApplyMapChanges
        /// sets them, and Init sizes the marker pools from their values at that moment.
        /// </summary>
        private int m_MapWidthX = 10;
        private int m_MapWidthZ = 10;

        /// <summary>
        /// One TG_GridData per cell in row-major order: cell (x, z) sits at index x + z *
        /// m_MapWidthX, which matches GetGridIndexFromPoint and the loop order in GenerateGrid.
        /// </summary>
        [Header("Grid Data")]
        [SerializeField] private List<TG_GridData> m_GridDataList = new List<TG_GridData>();
        /// <summary>
        /// Returns the live list rather than a copy, so callers read and change the same cell
        /// records this class edits.
        /// </summary>
        public List<TG_GridData> GridDataList { get { return m_GridDataList; } }
        public int GridSize { get { return m_GridSize; } }
        public int MapWidthX { get { return m_MapWidthX; } }
        public int MapWidthZ { get { return m_MapWidthZ; } }
        /// <summary>
        /// Returns the current list object. GenerateGrid and ApplyMapChanges replace it with a new
        /// list, so a reference taken before either call no longer sees later edits.
        /// </summary>
        public List<Vector3> Vertices { get { return m_Vertices; } }
        /// <summary>
        /// Holds 24 entries per cell in GenerateGrid's layout: top, front, right, bottom, back and
        /// left face, four each. A world position appears several times, once per face and again in
        /// neighbouring cells, so an edit must move every copy to keep faces joined.
        /// </summary>
        private List<Vector3> m_Vertices = new List<Vector3>();
        /// <summary>
        /// Holds 36 entries per cell: six faces of two triangles each. AdjustTris relies on cell
        /// n's entries starting at n * 36, with the top face's six entries first.
        /// </summary>
        private List<int> m_Triangles = new List<int>();
        /// <summary>
        /// One UV per vertex, kept parallel to m_Vertices so index i of both lists describes the
        /// same vertex; UpdateGridMesh assigns both to the mesh together.
        /// </summary>
        private List<Vector2> m_UVList = new List<Vector2>();

        /// <summary>
        /// Props currently on the map. Each prop keeps the cell indexes it was initialised with;
        /// DeletePropsOnSelectedGrids frees those cells and UpdatePropAtGridIndex re-seats the prop
        /// after height edits.
        /// </summary>
        [Header("Props Data")]
        private List<TG_PlacedProp> m_PlacedPropList = new List<TG_PlacedProp>();

        /// <summary>
        /// Additional entities placed on the map. They are handled like props, except that cell
        /// walkability comes from each entity's IsWalkable.
        /// </summary>
        [Header("Additional Entities Data")]
        private List<TG_PlacedAddEntity> m_PlacedAddEntityList = new List<TG_PlacedAddEntity>();

        [Header("Components")]
        private MeshFilter m_MeshFilter;
        /// <summary>
        /// The mouse raycast in HandleInput only hits layers in this mask, so the grid's
        /// MeshCollider has to sit on one of them for any brush to react.
        /// </summary>
        [SerializeField] private LayerMask m_GridLayerMask;

        [Header("Shader Script Ref")]
        [SerializeField] private TG_BlendShader m_BlendShaderScript;

        // MESH
        [Header("Mesh Data")]
        private Mesh m_Mesh;

        // MATERIALS
        private Material m_Material;

        /// <summary>
        /// Limits checked by IncreaseBrushSize and DecreaseBrushSize when they step m_BrushSize.
        /// </summary>
        [Header("Brush Settings")]
        [SerializeField] private TG_MinMax m_BrushSizeLimit = new TG_MinMax(1, 6);
        /// <summary>
        /// Brush size in cells: 0 selects the single nearest corner, 1 a whole cell, and larger
        /// values the area GetNearbyGridIndex returns. It starts at 0, below the default minimum of
        /// 1, so with those limits it cannot return to 0 once raised to 1.
        /// </summary>
        private float m_BrushSize = 0;
        /// <summary>
        /// The current brush. HandleInput dispatches on it every frame, and ChangeBrushMode is the
        /// only method that assigns it.
        /// </summary>
        private TG_BrushMode m_BrushMode;
        [SerializeField] private GameObject m_BrushModeHolder;
        [SerializeField] private Text m_BrushModeText;

        // VERTEX MARKER
        [Header("Vertex Marker")]
        [SerializeField] private Color m_DefMarkerColor;
        /// <summary>
        /// Per-mode vertex marker colours, applied by ShowVertexMarker through
        /// ChangeVertexMarkerColor.
        /// </summary>
        [SerializeField] private Color m_MarkerFlattenColor;
        [SerializeField] private Color m_MarkerExtrudeColor;
        [SerializeField] private Color m_MarkerPaintColor;
        [SerializeField] private GameObject m_VertexMarkerPrefab;
        [SerializeField] private Transform m_VertexMakerHolder;
        /// <summary>
        /// Pool of vertex marker objects. ShowVertexMarker takes one marker per distinct
        /// highlighted position, and ClearVertexMarker deactivates them again.
        /// </summary>
        private TG_ObjectPooler m_VertexMarkerPooler = new TG_ObjectPooler();
        private List<GameObject> m_ActiveVertexMarker = new List<GameObject>();
        /// <summary>
        /// Vertex indexes from the last selection pass. Selection handlers refill this list before
        /// they trigger an edit, and the height, slope and flatten code all read it.
        /// </summary>
        private List<int> m_HighlightedVertexIndexes = new List<int>();

        [Header("Grid Marker")]
        [SerializeField] private GameObject m_GridMarkerPrefab;
        [SerializeField] private Transform m_GridMakerHolder;
        /// <summary>
        /// ShowGridMarker always starts markers with the valid colour. The place handlers then
        /// retint them with ChangeActiveGridMarkerColor after their availability and size checks.
        /// </summary>
        [SerializeField] private Color m_ValidGridMarkerColor;
        [SerializeField] private Color m_InvalidGridMarkerColor;
        /// <summary>
        /// Pool of cell outline markers; ShowGridMarker takes one marker per highlighted cell.
        /// </summary>
        private TG_ObjectPooler m_GridMarkerPooler = new TG_ObjectPooler();
        private List<GameObject> m_ActiveGridMarker = new List<GameObject>();
        /// <summary>
        /// Cell indexes of the current selection. GetNearbyVertexIndexes clears and refills it as a
        /// side effect, and the place, delete and paint handlers overwrite it. Edit methods pass it
        /// on to AdjustTris, the UV, prop and blend updates.
        /// </summary>
        private List<int> m_HighlightedGridIndex = new List<int>();

        [SerializeField] private TG_BrushButtonsUI m_BrushUI;

        [Header("Slope Brush Var")]
        [SerializeField] private TG_BrushIntensityUI m_BrushIntesityUI;

        /// <summary>
        /// Set on the left-button press in flatten mode and cleared by ApplyFlatten. While it is
        /// set, hover no longer replaces the highlight, so the dragged rectangle stays anchored at
        /// m_VertexIndexForFlattenRef.
        /// </summary>
        [Header("Flatten Brush Var")]
        private bool m_IsFlattenRefSelected = false;
        /// <summary>
        /// Vertex recorded on the press. Its height becomes the target for every vertex in the
        /// dragged rectangle, and its XZ position is one corner of that rectangle.
        /// </summary>
        private int m_VertexIndexForFlattenRef = 0;

        [Header("Paint Brush Var")]
        [SerializeField] private TG_GridPaintTextureSelector m_TopGridPaints;
        [SerializeField] private TG_GridPaintTextureSelector m_SideGridPaints;
        /// <summary>
        /// Quarter-turn count from 0 to 3. It is passed to GetSelectedTextureUVCoord for top faces
        /// and for the paint preview, and RotatePaint wraps it.
        /// </summary>
        private int m_PaintRotation = 0;

        [Header("Object Brush Var")]
        [SerializeField] private Transform m_PlacedPropsHolder;
        /// <summary>
        /// Pool keyed by prefab. GetPropPrefab draws from it for props, additional entities and the
        /// hover previews of both.
        /// </summary>
        private TG_ObjectPoolerManager m_PlacedPropsPooler = new TG_ObjectPoolerManager();
        /// <summary>
        /// Hover preview of the selected prop. PlaceProp asks the pool for its own instance instead
        /// of reusing this object, and ChangeBrushMode hides or shows it with the mode.
        /// </summary>
        private GameObject m_PropToPlace = null;
        [SerializeField] private TG_ModelViewerManager m_PropsViewerManager;
        /// <summary>
        /// True after an odd number of preview rotations. While it is true, the footprint uses the
        /// model's SizeZ along X and SizeX along Z.
        /// </summary>
        private bool m_IsPropRotated = false;

        [Header("Additional Entity Brush Var")]
        [SerializeField] private Transform m_AddEntityHolder;
        private GameObject m_AddEntityToPlace = null;
        private Transform m_AddEnityToPlaceTransform = null;
        [SerializeField] private TG_ModelViewerManager m_AddEntityViewerManager;
        /// <summary>
        /// Same footprint swap flag as m_IsPropRotated, for the entity preview.
        /// </summary>
        private bool m_IsAddEnityRotated = false;

        // Raycast 
        [Header("Raycast")]
        private Camera m_MainCamera;

        [Header("Map Theme")]
        [SerializeField] private TG_SO_ThemeDatabase m_ThemeDatabase;
        /// <summary>
        /// Name of the active theme. Awake sets it to the first database entry, ChangeMapTheme
        /// updates it, and SaveGridData stores it.
        /// </summary>
        private string m_CurrentMapThemeID;

        /// <summary>
        /// Runs before Init. It reads DataList[0], so the theme database has to contain at least
        /// one entry.
        /// </summary>
        private void Awake()
        {
            m_BlendShaderScript.Init();
            m_CurrentMapThemeID = m_ThemeDatabase.DataList[0].ThemeName;
        }

        /// <summary>
        /// Sets up the camera, an empty mesh, the renderer's material and the pools. It creates no
        /// geometry, so RegenerateGrid or ApplyMapChanges has to follow before the brushes have a
        /// surface to hit. It also has to run before UpdateDefault, which uses m_MainCamera.
        /// </summary>
        public void Init()
        {
            m_MainCamera = Camera.main;

            m_Mesh = new Mesh();
            m_Mesh.name = "Level Mesh";

            m_MeshFilter = GetComponent<MeshFilter>();
            m_MeshFilter.mesh = m_Mesh;

            // Renderer.material returns this renderer's own material instance;
            // UpdateShaderVariables and ChangeTexture write to it.
            m_Material = GetComponent<MeshRenderer>().material;

            // Pool sizes come from the map size at this moment: 100 markers each with the default
            // 10 by 10 map.
            m_VertexMarkerPooler.PoolObject(m_VertexMarkerPrefab, m_VertexMakerHolder, m_MapWidthX * m_MapWidthZ);
            m_GridMarkerPooler.PoolObject(m_GridMarkerPrefab, m_GridMakerHolder, m_MapWidthX * m_MapWidthZ);

            m_PropsViewerManager.Init();
            m_AddEntityViewerManager.Init();

            // Starts in slope mode, which sets the mode label and shows the intensity UI.
            ChangeBrushMode(TG_BrushMode.SLOPE);
            m_BrushUI.Init();
            m_BrushIntesityUI.Init();

            m_TopGridPaints.Init();
            m_SideGridPaints.Init();
        }

        /// <summary>
        /// Per-frame entry point. Init must have run first.
        /// </summary>
        public void UpdateDefault()
        {
            HandleInput();
        }

        /// <summary>
        /// Showing the UI switches back to slope mode. Hiding it sets NONE, under which HandleInput
        /// still raycasts but no handler edits anything.
        /// </summary>
        public void SetGridManagerUI(bool show)
        {
            if (show)
            {
                m_BrushModeHolder.SetActive(true);
                m_BrushUI.Show();
                m_BrushIntesityUI.Show();

                ChangeBrushMode(TG_BrushMode.SLOPE);
            }
            else
            {
                m_BrushModeHolder.SetActive(false);
                m_BrushUI.Hide();
                m_BrushIntesityUI.Hide();
                // Hiding also removes the cell outlines, which ChangeBrushMode on its own leaves
                // in place.
                ClearGridMarker();

                ChangeBrushMode(TG_BrushMode.NONE);
            }
        }

        private void HandleInput()
        {
            // Brushes react only when the cursor is not over UI and the ray hits the grid layer.
            // Otherwise only vertex markers are cleared; cell markers stay until the next
            // ShowGridMarker or ClearGridMarker call.
            bool _IsPointerOverUI = EventSystem.current.IsPointerOverGameObject();
            Ray _MouseRay = m_MainCamera.ScreenPointToRay(Input.mousePosition);

            if(!_IsPointerOverUI && Physics.Raycast(_MouseRay, out RaycastHit _Hit, Mathf.Infinity, m_GridLayerMask))
            {
                // Each handler updates the highlight for the hit point every frame and applies its
                // edit in response to the mouse buttons.
                switch (m_BrushMode)
                {
                    case TG_BrushMode.NONE:
                        break;
                    case TG_BrushMode.SLOPE:
                        SelectVerticesToChangeHeight(_Hit.point);
                        break;
                    case TG_BrushMode.FLATTEN:
                        SelectVerticesToFlatten(_Hit.point);
                        break;
                    case TG_BrushMode.EXTRUDE:
                        SelectVerticesToExtrude(_Hit.point);
                        break;
                    case TG_BrushMode.PAINT:
                        SelectGridToPaint(_Hit.point);
                        break;
                    case TG_BrushMode.PLACE_PROPS:
                        SelectGridToPlaceProps(_Hit.point);
                        break;
                    case TG_BrushMode.DELETE_PROPS:
                        SelectGridToDeleteProps(_Hit.point);
                        break;
                    case TG_BrushMode.PLACE_ADD_ENTITIES:
                        SelectGridToPlaceAdditionalEntity(_Hit.point);
                        break;
                    case TG_BrushMode.DELETE_SPAWN_POINT:
                        SelectGridToDeleteAddEntity(_Hit.point);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                ClearVertexMarker();
            }

            // Brush Mode Selection
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // Keys 1 to 8 select modes, checked in this order; only the first matching key in
                // a frame is honoured.
                ChangeBrushMode(TG_BrushMode.SLOPE);
            }
            else if(Input.GetKeyDown(KeyCode.Alpha2))
            {
                ChangeBrushMode(TG_BrushMode.EXTRUDE);
            }
            else if(Input.GetKeyDown(KeyCode.Alpha3))
            {
                ChangeBrushMode(TG_BrushMode.FLATTEN);
            }
            else if(Input.GetKeyDown(KeyCode.Alpha4))
            {
                ChangeBrushMode(TG_BrushMode.PAINT);
            }
            else if(Input.GetKeyDown(KeyCode.Alpha5))
            {
                ChangeBrushMode(TG_BrushMode.PLACE_PROPS);
            }
            else if(Input.GetKeyDown(KeyCode.Alpha6))
            {
                ChangeBrushMode(TG_BrushMode.DELETE_PROPS);
            }
            else if(Input.GetKeyDown(KeyCode.Alpha7))
            {
                ChangeBrushMode(TG_BrushMode.PLACE_ADD_ENTITIES);
            }
            else if(Input.GetKeyDown(KeyCode.Alpha8))
            {
                ChangeBrushMode(TG_BrushMode.DELETE_SPAWN_POINT);
            }

            if(m_BrushMode != TG_BrushMode.FLATTEN || m_BrushMode != TG_BrushMode.PLACE_PROPS 
                || m_BrushMode != TG_BrushMode.DELETE_PROPS || m_BrushMode != TG_BrushMode.PLACE_ADD_ENTITIES
                || m_BrushMode != TG_BrushMode.DELETE_SPAWN_POINT)
            {
                // Period and Comma step m_BrushSize within m_BrushSizeLimit.
                if (Input.GetKeyDown(KeyCode.Period)) { IncreaseBrushSize(); }
                else if (Input.GetKeyDown(KeyCode.Comma)) { DecreaseBrushSize(); }
            }

            // Space or right bracket turns by +1 and left bracket by -1. Only paint mode and the
            // two place modes react.
            if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.RightBracket))
            {
                switch (m_BrushMode)
                {
                    case TG_BrushMode.PAINT:
                        RotatePaint(1);
                        break;
                    case TG_BrushMode.PLACE_PROPS:
                        RotatePropToPlace(1);
                        break;
                    case TG_BrushMode.PLACE_ADD_ENTITIES:
                        RotateAddEntityToPlace(1);
                        break;
                }
            }

            if (Input.GetKeyDown(KeyCode.LeftBracket))
            {
                switch (m_BrushMode)
                {
                    case TG_BrushMode.PAINT:
                        RotatePaint(-1);
                        break;
                    case TG_BrushMode.PLACE_PROPS:
                        RotatePropToPlace(-1);
                        break;
                    case TG_BrushMode.PLACE_ADD_ENTITIES:
                        RotateAddEntityToPlace(-1);
                        break;
                }
            }
        }

        /// <summary>
        /// Resets to a flat map of the given size. Placed props and entities are cleared first, so
        /// none keeps cell indexes from the old layout. The cells and mesh are then rebuilt, and
        /// blend data is regenerated for the new dimensions before shader variables are set.
        /// </summary>
        public void RegenerateGrid(int mapWidthX, int mapWIdthZ)
        {
            m_MapWidthX = mapWidthX;
            m_MapWidthZ = mapWIdthZ;

            ClearPropList();
            ClearAddEntities();

            // GenerateGrid only appends to m_GridDataList, so the old cells are removed here
            // first.
            m_GridDataList.Clear();

            GenerateGrid();

            m_BlendShaderScript.GenerateGridMaskBlendData(m_MapWidthX, m_MapWidthZ);
            m_BlendShaderScript.UpdateShaderVariables(m_Material, m_MapWidthX, m_MapWidthZ, m_GridSize, m_GridDataList,
                m_SideGridPaints, m_TopGridPaints);
        }

        /// <summary>
        /// Builds every cell as an independent box: four top corners at height m_GridSize and four
        /// bottom corners at 0, written as six faces of four vertices with their own UVs. Cells
        /// share no vertices, so cell n owns vertices n*24 to n*24+23 and triangle entries n*36 to
        /// n*36+35. New cells are available, walkable and use the currently selected top and side
        /// textures at rotation 0.
        /// </summary>
        private void GenerateGrid()
        {
            m_Vertices = new List<Vector3>();
            m_UVList = new List<Vector2>();
            m_Triangles = new List<int>();

            int _GridIndex = 0;
            float _Height = 0;
            // Top height of every new column, so a fresh map is one cell size tall.
            float _GridSize = m_GridSize;

            // Z is the outer loop and X the inner one, so _GridIndex equals x + z * m_MapWidthX.
            for (int _Z = 0; _Z < m_MapWidthZ; _Z++)
            {
                for (int _X = 0; _X < m_MapWidthX; _X++)
                {
                    TG_GridData _GridData = new TG_GridData(_GridIndex);
                    _GridData.IsAvailable = true;
                    _GridData.IsWalkable = true;

                    // Corner order for both arrays is 0 (x, z), 1 (x, z+1), 2 (x+1, z+1), 3 (x+1,
                    // z). With size 60, cell (2,1) has bottom corner 2 at (180, 0, 120).
                    Vector3[] _BottomVertrice = new Vector3[] {
                        new Vector3( (_X * m_GridSize), _Height, (_Z * m_GridSize)), 
                        new Vector3( (_X * m_GridSize), _Height, ((_Z + 1) * m_GridSize)),
                        new Vector3( ((_X + 1) * m_GridSize), _Height, ((_Z + 1) * m_GridSize)), 
                        new Vector3( ((_X + 1) * m_GridSize), _Height, _Z * m_GridSize) 
                    };

                    Vector3[] _TopVertrice = new Vector3[] {
                        new Vector3( (_X * m_GridSize), _GridSize, (_Z * m_GridSize)), 
                        new Vector3( (_X * m_GridSize), _GridSize, ((_Z + 1) * m_GridSize)),
                        new Vector3( ((_X + 1) * m_GridSize), _GridSize, ((_Z + 1) * m_GridSize)), 
                        new Vector3( ((_X + 1) * m_GridSize), _GridSize, _Z * m_GridSize) 
                    };

                    // _VertListCount is this cell's first vertex index; _VertCount counts the
                    // faces added below and reaches 6.
                    int _VertListCount = m_Vertices.Count;
                    int _VertCount = 0;

                    // TOP FACE
                    {
                        // TopVertexIndexes collects every vertex at top height, 12 in all: the 4
                        // top-face corners plus the 2 upper corners of each of the four walls.
                        // Moving them raises the top and stretches the walls together.
                        // TopFaceVertexIndexes holds only the 4 top-face entries, in corner order
                        // 0 to 3.
                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.TopFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[0]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.TopFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[1]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.TopFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[2]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.TopFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[3]);

                        _VertCount++;
                    }

                    // FRONT FACE
                    {
                        // Front wall on the low-Z side, using corners 0 and 3. Its lower corners
                        // stay at height 0 and are not added to TopVertexIndexes.
                        _GridData.FrontFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[0]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.FrontFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[0]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.FrontFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[3]);

                        _GridData.FrontFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[3]);

                        _VertCount++;
                    }

                    // RIGHT FACE
                    {
                        // Right wall on the high-X side, using corners 3 and 2.
                        _GridData.RightFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[3]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.RightFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[3]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.RightFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[2]);

                        _GridData.RightFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[2]);

                        _VertCount++;
                    }

                    // BOTTOM FACE
                    {
                        // Bottom face at height 0. None of the brushes in this class move these
                        // vertices, because selection draws only from TopVertexIndexes.
                        _GridData.BottomFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[0]);

                        _GridData.BottomFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[1]);

                        _GridData.BottomFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[2]);

                        _GridData.BottomFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[3]);

                        _VertCount++;
                    }

                    // BACK FACE
                    {
                        // Back wall on the high-Z side, using corners 1 and 2.
                        _GridData.BackFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[1]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.BackFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[1]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.BackFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[2]);

                        _GridData.BackFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[2]);

                        _VertCount++;
                    }

                    // LEFT FACE
                    {
                        // Left wall on the low-X side, using corners 0 and 1.
                        _GridData.LeftFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[0]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.LeftFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[0]);

                        _GridData.TopVertexIndexes.Add(m_Vertices.Count);
                        _GridData.LeftFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_TopVertrice[1]);

                        _GridData.LeftFaceVertexIndexes.Add(m_Vertices.Count);
                        m_Vertices.Add(_BottomVertrice[1]);

                        _VertCount++;
                    }

                    // Triangles and UVs are built face by face, in the same order the faces were
                    // added above.
                    List<int> _NewTris = new List<int>();
                    Vector2[] _NewUV = new Vector2[4];

                    for (int _Face = 0; _Face < _VertCount; _Face++)
                    {
                        // _NewTris already holds 6 entries per finished face, so this evaluates to
                        // base + 6f - 2f = base + 4f, the first vertex of face f. For face 2, the
                        // right wall, it is base + 8.
                        int _Index = _NewTris.Count - (_Face * 2) + _VertListCount;

                        // Faces 0 to 2 (top, front, right) use the winding (0,1,3),(3,1,2). Faces
                        // 3 to 5 (bottom, back, left) list the same corners in the opposite order,
                        // so their triangles face the other way.
                        if (_Face < 3)
                        {
                            _NewTris.Add(_Index);
                            _NewTris.Add(_Index + 1);
                            _NewTris.Add(_Index + 3);

                            _NewTris.Add(_Index + 3);
                            _NewTris.Add(_Index + 1);
                            _NewTris.Add(_Index + 2);

                            // Face 0 gets the top paint UVs and every other face the side paint
                            // UVs. Adding four UVs per face keeps m_UVList in step with
                            // m_Vertices.
                            if(_Face == 0)
                            {
                                _NewUV = m_TopGridPaints.GetSelectedTextureUVCoord(0);
                                m_UVList.AddRange(_NewUV);
                                _GridData.TopPaintIndex = m_TopGridPaints.GetActiveGridPaintIndex();
                            }
                            else
                            {
                                _NewUV = m_SideGridPaints.GetSelectedTextureUVCoord(0);
                                m_UVList.AddRange(_NewUV);
                                _GridData.SidePaintIndex = m_SideGridPaints.GetActiveGridPaintIndex();
                            }
                        }
                        else
                        {
                            _NewTris.Add(_Index);
                            _NewTris.Add(_Index + 3);
                            _NewTris.Add(_Index + 1);

                            _NewTris.Add(_Index + 1);
                            _NewTris.Add(_Index + 3);
                            _NewTris.Add(_Index + 2);

                            _NewUV = m_SideGridPaints.GetSelectedTextureUVCoord(0);
                            m_UVList.AddRange(_NewUV);
                            _GridData.SidePaintIndex = m_SideGridPaints.GetActiveGridPaintIndex();
                        }
                    }

                    m_Triangles.AddRange(_NewTris);

                    m_GridDataList.Add(_GridData);

                    _GridIndex += 1;
                }
            }

            // The new lists reach the mesh and collider before the editor manager is asked to
            // save.
            UpdateGridMesh();

            // Every generation saves, including the one triggered by RegenerateGrid.
            MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
        }

        /// <summary>
        /// Adds a MeshCollider on first use and reassigns sharedMesh on every call. Reassigning
        /// after each edit makes the collider take up the changed geometry, so the next raycast in
        /// HandleInput hits the edited surface.
        /// </summary>
        private void GenerateGridCollider()
        {
            MeshCollider _MeshCollider = gameObject.GetComponent<MeshCollider>();

            if (_MeshCollider == null)
            {
                _MeshCollider = gameObject.AddComponent<MeshCollider>();
                _MeshCollider.sharedMesh = m_Mesh;
            }
            else
            {
                _MeshCollider.sharedMesh = m_Mesh;
            }
        }

        /// <summary>
        /// Clearing first lets the vertex count change without the old triangles pointing past the
        /// new vertex array. Normals and tangents are then recomputed from the new data, tangents
        /// after the UVs they depend on, and finally the collider is refreshed.
        /// </summary>
        private void UpdateGridMesh()
        {
            m_Mesh.Clear();
            m_Mesh.vertices = m_Vertices.ToArray();
            m_Mesh.triangles = m_Triangles.ToArray();
            m_Mesh.uv = m_UVList.ToArray();

            m_Mesh.RecalculateNormals();
            m_Mesh.RecalculateTangents();

            GenerateGridCollider();
        }

        /// <summary>
        /// Re-splits the top quad of each highlighted cell and its eight neighbours so the diagonal
        /// starts at the corner GetDifferentVertexIndex picks from the four top heights. Only each
        /// cell's first six triangle entries, the top face, are rewritten. With d as that corner,
        /// the triangles become (d, d+1, d+3) and (d+3, d+1, d+2) modulo 4. d = 0 reproduces
        /// GenerateGrid's split along corners 1 and 3; d = 1 gives (1,2,0),(0,2,3), split along
        /// corners 0 and 2.
        /// </summary>
        private void AdjustTris()
        {
            for (int _MaskBlendIndex = 0; _MaskBlendIndex < m_HighlightedGridIndex.Count; _MaskBlendIndex++)
            {
                int _GridIndex = m_HighlightedGridIndex[_MaskBlendIndex];

                // Neighbour indexes are clamped into the list instead of skipped. Near either end
                // of the list, cell 0 or the last cell is re-split in place of a neighbour that
                // does not exist.
                int[] _GridIndexArray = new int[9] {
                    Mathf.Max(_GridIndex - (m_MapWidthX + 1), 0),
                    Mathf.Max(_GridIndex - (m_MapWidthX), 0),
                    Mathf.Max(_GridIndex - (m_MapWidthX - 1), 0),
                    Mathf.Max(_GridIndex - 1, 0),
                    Mathf.Max(_GridIndex, 0),
                    Mathf.Min(_GridIndex + 1, m_GridDataList.Count - 1),
                    Mathf.Min(_GridIndex + (m_MapWidthX - 1), m_GridDataList.Count - 1),
                    Mathf.Min(_GridIndex + (m_MapWidthX), m_GridDataList.Count - 1),
                    Mathf.Min(_GridIndex + (m_MapWidthX + 1), m_GridDataList.Count - 1) 
                };

                foreach (int _GridI in _GridIndexArray)
                {
                    TG_GridData _GridData = m_GridDataList[_GridI];

                    // The heights go in top-face corner order, so the returned index is used as a
                    // corner number on TopVertexIndexes.
                    int _DifferentVertIndex = TG_GridHelper.GetDifferentVertexIndex(new float[4] {
                    TG_GridHelper.GetVertexHeight(m_Vertices, _GridData.TopFaceVertexIndexes[0]),
                    TG_GridHelper.GetVertexHeight(m_Vertices, _GridData.TopFaceVertexIndexes[1]),
                    TG_GridHelper.GetVertexHeight(m_Vertices, _GridData.TopFaceVertexIndexes[2]),
                    TG_GridHelper.GetVertexHeight(m_Vertices, _GridData.TopFaceVertexIndexes[3]) });

                    // 36 entries per cell, matching GenerateGrid, with the top face's two
                    // triangles first. The Min clamps below keep every write inside m_Triangles.
                    int _MaxTriCount = 36;
                    int _TriIndex = _GridI * _MaxTriCount;

                    // GRID A
                    m_Triangles[_TriIndex] = _GridData.TopVertexIndexes[_DifferentVertIndex];
                    m_Triangles[Mathf.Min(_TriIndex + 1, m_Triangles.Count - 1)] = _GridData.TopVertexIndexes[(_DifferentVertIndex + 1) % _GridData.TopFaceVertexIndexes.Count];
                    m_Triangles[Mathf.Min(_TriIndex + 2, m_Triangles.Count - 1)] = _GridData.TopVertexIndexes[(_DifferentVertIndex + 3) % _GridData.TopFaceVertexIndexes.Count];

                    // GRID B
                    m_Triangles[Mathf.Min(_TriIndex + 3, m_Triangles.Count - 1)] = _GridData.TopVertexIndexes[(_DifferentVertIndex + 3) % _GridData.TopFaceVertexIndexes.Count];
                    m_Triangles[Mathf.Min(_TriIndex + 4, m_Triangles.Count - 1)] = _GridData.TopVertexIndexes[(_DifferentVertIndex + 1) % _GridData.TopFaceVertexIndexes.Count];
                    m_Triangles[Mathf.Min(_TriIndex + 5, m_Triangles.Count - 1)] = _GridData.TopVertexIndexes[(_DifferentVertIndex + 2) % _GridData.TopFaceVertexIndexes.Count];
                }
            }
        }

        /// <summary>
        /// Recomputes only the V coordinate of every wall vertex in the given cells from its
        /// height, so taller walls span a proportionally larger V range. Base and span come from
        /// the selected side texture at rotation 0. With UV y values 0.25 and 0.5 and cell size 60,
        /// a vertex at height 0 gets 0.25, one at 60 gets 0.5, and one at 120 gets 0.75. U values
        /// stay as they are.
        /// </summary>
        private void AdjustSideGridUV(List<int> gridIndexes)
        {
            Vector2[] _TextureUVCoord = m_SideGridPaints.GetSelectedTextureUVCoord(0);
            float _OrigWorldUV = _TextureUVCoord[0].y;
            float _UVHeight = _TextureUVCoord[1].y - _OrigWorldUV;
            float _GridSize = m_GridSize;

            for (int _GridListIndex = 0; _GridListIndex < gridIndexes.Count; _GridListIndex++)
            {
                int _GridIndex = gridIndexes[_GridListIndex];

                TG_GridData _GridData = m_GridDataList[_GridIndex];

                // FRONT FACE
                for (int i = 0; i < _GridData.FrontFaceVertexIndexes.Count; i++)
                {
                    int _VertexIndex = _GridData.FrontFaceVertexIndexes[i];
                    float _Height = TG_GridHelper.GetVertexHeight(m_Vertices, _VertexIndex);

                    Vector2 _UV = m_UVList[_VertexIndex];
                    _UV.y = _OrigWorldUV + ((_UVHeight / _GridSize) * _Height);
                    m_UVList[_VertexIndex] = _UV;
                }

                // RIGHT FACE
                for (int i = 0; i < _GridData.RightFaceVertexIndexes.Count; i++)
                {
                    int _VertexIndex = _GridData.RightFaceVertexIndexes[i];
                    float _Height = TG_GridHelper.GetVertexHeight(m_Vertices, _VertexIndex);

                    Vector2 _UV = m_UVList[_VertexIndex];
                    _UV.y = _OrigWorldUV + ((_UVHeight / _GridSize) * _Height);
                    m_UVList[_VertexIndex] = _UV;
                }

                // BACK FACE
                for (int i = 0; i < _GridData.BackFaceVertexIndexes.Count; i++)
                {
                    int _VertexIndex = _GridData.BackFaceVertexIndexes[i];
                    float _Height = TG_GridHelper.GetVertexHeight(m_Vertices, _VertexIndex);

                    Vector2 _UV = m_UVList[_VertexIndex];
                    _UV.y = _OrigWorldUV + ((_UVHeight / _GridSize) * _Height);
                    m_UVList[_VertexIndex] = _UV;
                }

                // LEFT FACE
                for (int i = 0; i < _GridData.LeftFaceVertexIndexes.Count; i++)
                {
                    int _VertexIndex = _GridData.LeftFaceVertexIndexes[i];
                    float _Height = TG_GridHelper.GetVertexHeight(m_Vertices, _VertexIndex);

                    Vector2 _UV = m_UVList[_VertexIndex];
                    _UV.y = _OrigWorldUV + ((_UVHeight / _GridSize) * _Height);
                    m_UVList[_VertexIndex] = _UV;
                }
            }
        }

        /// <summary>
        /// Truncates world X and Z to whole cells and combines them row-major. With size 60 and
        /// width 10, point (130.5, y, 75) gives x 2, z 1 and index 12. The cast truncates toward
        /// zero, so coordinates between -60 and 0 still map to column or row 0.
        /// GetNearbyVertexIndexes checks the result against the cell count.
        /// </summary>
        private int GetGridIndexFromPoint(Vector3 point)
        {
            int x = ((int)(point.x)) / m_GridSize;
            int z = ((int)(point.z)) / m_GridSize;
            return x + (z * m_MapWidthX);
        }
   
        /// <summary>
        /// Returns top-height vertex indexes for a hit point and, as a side effect, rewrites
        /// m_HighlightedGridIndex with the cells involved. A point whose cell index is not below
        /// the cell count yields an empty array and leaves no cell highlighted.
        /// </summary>
        private int[] GetNearbyVertexIndexes(Vector3 point, float brushSize)
        {
            m_HighlightedGridIndex.Clear();
            int _GridIndex = GetGridIndexFromPoint(point);
            List<int> vertexIndexList = new List<int>();
            
            if(_GridIndex < m_GridDataList.Count)
            {
                // Size 0 takes the nearest of the cell's 12 top-height vertices plus every other
                // entry in that cell at the same position. Each corner is stored three times: in
                // the top face and in two walls. Copies in neighbouring cells are not included
                // here; the slope brush finds those later.
                if(brushSize == 0)
                {
                    // GET INDEX CLOSEST TO HITPOINT 
                    TG_GridData _GridData = m_GridDataList[_GridIndex];
                    int _MinVertIndex = 0;
                    float _DistBetweenVerts = 0;
                    float _ShortestDistance = 1000f;

                    for (int i = 0; i < _GridData.TopVertexIndexes.Count; i++)
                    {
                        int _VertIndex = _GridData.TopVertexIndexes[i];
                        Vector3 _VertexV3 = m_Vertices[_VertIndex];

                        _DistBetweenVerts = Vector3.Distance(point, _VertexV3);

                        if(_DistBetweenVerts < _ShortestDistance)
                        {
                            _ShortestDistance = _DistBetweenVerts;
                            _MinVertIndex = _VertIndex;
                        }
                    }

                    // The second pass gathers the chosen corner's copies within this cell by exact
                    // position match.
                    Vector3 _MinVertPos = m_Vertices[_MinVertIndex];

                    for (int i = 0; i < _GridData.TopVertexIndexes.Count; i++)
                    {
                        int _VertIndex = _GridData.TopVertexIndexes[i];
                        Vector3 _VertexV3 = m_Vertices[_VertIndex];

                        if (_VertexV3 == _MinVertPos)
                        {
                            vertexIndexList.Add(_VertIndex);
                        }
                    }

                    // Only the hit cell is highlighted for a single corner;
                    // GetVertexIndexesForSlopeBrush adds the neighbours itself.
                    m_HighlightedGridIndex.Add(_GridIndex);
                }
                else if(brushSize == 1)
                {
                    // Size 1 takes the whole cell, all 12 top-height vertices. The ToArray at the
                    // end hands callers a copy rather than the cell's own list.
                    vertexIndexList = m_GridDataList[_GridIndex].TopVertexIndexes;
                    m_HighlightedGridIndex.Add(_GridIndex);
                }
                else if(brushSize > 1)
                {
                    // Larger sizes take the cells TG_GridHelper.GetNearbyGridIndex picks around
                    // the point for brushSize along both axes, with all of their top-height
                    // vertices.
                    int[] _NearbyGridIndexes = TG_GridHelper.GetNearbyGridIndex(m_GridDataList, m_MapWidthX, m_MapWidthZ, m_GridSize,
                        point, brushSize, brushSize);

                    foreach (int _NearbyGridIndex in _NearbyGridIndexes)
                    {
                        TG_GridData _GridData = m_GridDataList[_NearbyGridIndex];

                        vertexIndexList.AddRange(_GridData.TopVertexIndexes);
                        m_HighlightedGridIndex.Add(_NearbyGridIndex);
                    }
                }
            }

            return vertexIndexList.ToArray();
        }

        /// <summary>
        /// Selects every top-height vertex on the map whose XZ lies inside the rectangle spanned by
        /// the two given vertices, bounds included, and ignores height. Each contributing cell is
        /// appended to m_HighlightedGridIndex once. Because the bounds are inclusive, cells just
        /// outside the rectangle contribute their corners on its border. With size 60, corners at x
        /// 180 belong to both column 2 and column 3, so flattening moves both copies and the
        /// surface stays joined.
        /// </summary>
        private int[] GetVerticesIndexBetweenTwoPoints(int pointA, int pointB)
        {
            Vector3 _PointA = m_Vertices[pointA];
            Vector3 _PointB = m_Vertices[pointB];
            float _HighestX = 0;
            float _HighestZ = 0;
            float _LowestX = 0;
            float _LowestZ = 0;

            if (_PointA.x > _PointB.x)
            {
                _LowestX = _PointB.x;
                _HighestX = _PointA.x;
            }
            else
            {
                _LowestX = _PointA.x;
                _HighestX = _PointB.x;
            }

            if (_PointA.z > _PointB.z)
            {
                _LowestZ = _PointB.z;
                _HighestZ = _PointA.z;
            }
            else
            {
                _LowestZ = _PointA.z;
                _HighestZ = _PointB.z;
            }

            List<int> vertexIndexToSelect = new List<int>();

            for (int gridListIndex = 0; gridListIndex < m_GridDataList.Count; gridListIndex++)
            {
                bool _tempHighLightGridIndexStatus = false;

                List<int> vertexIndexList = m_GridDataList[gridListIndex].TopVertexIndexes;

                for (int vertListIndex = 0; vertListIndex < vertexIndexList.Count; vertListIndex++)
                {
                    int vertIndex = vertexIndexList[vertListIndex];
                    Vector3 vertexV3 = m_Vertices[vertIndex];

                    if (vertexV3.x >= _LowestX && vertexV3.x <= _HighestX && vertexV3.z >= _LowestZ && vertexV3.z <= _HighestZ)
                    {
                        vertexIndexToSelect.Add(vertIndex);
                        _tempHighLightGridIndexStatus = true;
                    }
                }

                if (_tempHighLightGridIndexStatus && !m_HighlightedGridIndex.Contains(gridListIndex))
                {
                    m_HighlightedGridIndex.Add(gridListIndex);
                }
            }

            return vertexIndexToSelect.ToArray();
        }

        /// <summary>
        /// Maps vertex indexes to their current positions, keeping the input order.
        /// </summary>
        private List<Vector3> GetVerticePosByIndex(int[] indexes)
        {
            List<Vector3> _vertsPos = new List<Vector3>();

            for (int i = 0; i < indexes.Length; i++)
            {
                int index = indexes[i];
                _vertsPos.Add(m_Vertices[index]);       // 0 = First Vert Pos
            }

            return _vertsPos;
        }

        #region BRUSH MODE SELECT

        /// <summary>
        /// Each public wrapper in this region only forwards one mode to ChangeBrushMode.
        /// </summary>
        public void _SlopeBrush()
        {
            ChangeBrushMode(TG_BrushMode.SLOPE);
        }

        public void _FlattenBrush()
        {
            ChangeBrushMode(TG_BrushMode.FLATTEN);
        }

        public void _ExtrudeBrush()
        {
            ChangeBrushMode(TG_BrushMode.EXTRUDE);
        }

        public void _PaintBrush()
        {
            ChangeBrushMode(TG_BrushMode.PAINT);
        }

        public void _PlacePropsBrush()
        {
            ChangeBrushMode(TG_BrushMode.PLACE_PROPS);
        }

        public void _DeletePropBrush()
        {
            ChangeBrushMode(TG_BrushMode.DELETE_PROPS);
        }

        public void _PlaceSpawnPointBrush()
        {
            ChangeBrushMode(TG_BrushMode.PLACE_ADD_ENTITIES);
        }

        public void _DeleteSpawnPointBrush()
        {
            ChangeBrushMode(TG_BrushMode.DELETE_SPAWN_POINT);
        }

        /// <summary>
        /// First removes every mode-specific element: vertex markers, the intensity UI, both
        /// texture selectors, both viewer UIs and both hover previews. It then shows only what the
        /// new mode uses. Cell markers are not cleared here. The hover previews keep their pooled
        /// objects, so returning to a place mode reactivates the same preview. Choosing NONE leaves
        /// the label text as it was.
        /// </summary>
        private void ChangeBrushMode(TG_BrushMode brushMode)
        {
            m_BrushMode = brushMode;
            ClearVertexMarker();

            // UI ADJUSTMENT
            m_BrushIntesityUI.Hide();
            m_TopGridPaints.HideTextureSelector();
            m_SideGridPaints.HideTextureSelector();
            m_PropsViewerManager.HideUI();

            if (m_PropToPlace)
            {
                m_PropToPlace.SetActive(false);
            }

            m_AddEntityViewerManager.HideUI();

            if(m_AddEntityToPlace)
            {
                m_AddEntityToPlace.SetActive(false);
            }

            switch (m_BrushMode)
            {
                case TG_BrushMode.NONE:
                    break;
                case TG_BrushMode.SLOPE:
                    m_BrushModeText.text = "BRUSH MODE : NORMAL";
                    m_BrushIntesityUI.Show();
                    break;
                case TG_BrushMode.FLATTEN:
                    m_BrushModeText.text = "BRUSH MODE : FLATTEN";
                    break;
                case TG_BrushMode.EXTRUDE:
                    m_BrushModeText.text = "BRUSH MODE : EXTRUDE";
                    m_BrushIntesityUI.Show();
                    break;
                case TG_BrushMode.PAINT:
                    m_BrushModeText.text = "BRUSH MODE : PAINT";
                    m_TopGridPaints.ShowTextureSelector();
                    m_SideGridPaints.ShowTextureSelector();
                    break;
                case TG_BrushMode.PLACE_PROPS:
                    m_BrushModeText.text = "BRUSH MODE : PLACE PROPS";
                    m_PropsViewerManager.ShowUI();

                    if(m_PropToPlace)
                    {
                        m_PropToPlace.SetActive(true);
                    }

                    break;
                case TG_BrushMode.DELETE_PROPS:
                    m_BrushModeText.text = "BRUSH MODE : DELETE PROPS";
                    break;
                case TG_BrushMode.PLACE_ADD_ENTITIES:
                    m_BrushModeText.text = "BRUSH MODE : PLACE SPAWN POINT";
                    m_AddEntityViewerManager.ShowUI();

                    if(m_AddEntityToPlace)
                    {
                        m_AddEntityToPlace.SetActive(true);
                    }

                    break;
                case TG_BrushMode.DELETE_SPAWN_POINT:
                    m_BrushModeText.text = "BRUSH MODE : DELETE SPAWN POINT";
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region BRUSH SIZE
        /// <summary>
        /// Steps by one only while the result stays inside the limit; with the default limits,
        /// these two methods keep the size between 1 and 6 once it has been raised from 0.
        /// </summary>
        private void IncreaseBrushSize()
        {
            if (m_BrushSize + 1 <= m_BrushSizeLimit.maxValue)
            {
                m_BrushSize += 1;
            }
        }

        private void DecreaseBrushSize()
        {
            if (m_BrushSize - 1 >= m_BrushSizeLimit.minValue)
            {
                m_BrushSize -= 1;
            }
        }
        #endregion

        #region SELECT_AND_ADJUST_XZ_VERTICES

        /// <summary>
        /// Slope brush. It highlights the vertices under the brush every frame, and a left or right
        /// click raises or lowers them together with the matching corners of bordering cells.
        /// </summary>
        private void SelectVerticesToChangeHeight(Vector3 hitpoint)
        {
            int[] _VertexIndex = GetNearbyVertexIndexes(hitpoint, m_BrushSize);

            if(_VertexIndex != null)
            {
                m_HighlightedVertexIndexes.Clear();
                m_HighlightedVertexIndexes.AddRange(_VertexIndex);

                ShowVertexMarker(_VertexIndex);
                // SHOW GRID MARKER
                ShowGridMarker(m_HighlightedGridIndex);

                // _IsEqualize becomes makeEqualFirst in AdjustSelectedVertexHeight. It is on by
                // default, and holding Left Shift turns it off for that click.
                bool _IsEqualize = true;

                if(Input.GetKey(KeyCode.LeftShift))
                {
                    _IsEqualize = !_IsEqualize;
                }

                if(Input.GetMouseButtonDown(0))
                {
                    IncreaseSelectedVertexHeight(_IsEqualize);
                }
                else if (Input.GetMouseButtonDown(1))
                {
                    DecreaseSelectedVertexHeight(_IsEqualize);
                }
            }
        }

        /// <summary>
        /// Moves one vertex vertically and floors it at m_GridSize, the height a fresh column
        /// starts at, so a column keeps at least one cell of height above its bottom at 0. With
        /// size 60, lowering a vertex at 90 by 60 stops at 60.
        /// </summary>
        private void AdjustVertexHeight(int vertexIndex, float heightChange)
        {
            Vector3 _VertexPos = m_Vertices[vertexIndex];
            _VertexPos.y += heightChange;

            // CANNOT HAVE NEGATIVE HIGHT
            if (_VertexPos.y < m_GridSize) { _VertexPos.y = m_GridSize; }

            m_Vertices[vertexIndex] = _VertexPos;
        }

        /// <summary>
        /// Shared by the slope brush (slope true) and extrude (slope false). Slope also moves the
        /// matching corners of bordering cells, so neighbouring surfaces bend with the edit.
        /// Extrude moves only the highlighted cells' own vertices, so their walls rise against
        /// unchanged neighbours. The follow-up re-splits quads, recomputes wall UVs, rebuilds mesh
        /// and collider, re-seats props, updates blend and shader data and saves. All of it is
        /// skipped when the adjust list is empty.
        /// </summary>
        private void AdjustSelectedVertexHeight(bool positiveDirection, bool slope = true, bool makeEqualFirst = false)
        {
            List<int> _AffectedGridIndexes = new List<int>();
            List<int> _VertexIndexesToAdjust = new List<int>();

            if (slope)
            {
                // For the slope brush, _AffectedGridIndexes also contains the bordering cells, so
                // their wall UVs are recomputed too.
                _VertexIndexesToAdjust = GetVertexIndexesForSlopeBrush(out _AffectedGridIndexes);
            }
            else
            {
                // Extrude uses the highlighted cell list itself as the affected list.
                _AffectedGridIndexes = m_HighlightedGridIndex;
                _VertexIndexesToAdjust = new List<int>(m_HighlightedVertexIndexes);
            }

            int _Direction = (positiveDirection) ? 1 : -1;

            if (_VertexIndexesToAdjust.Count > 0)
            {
                // Random mode: each highlighted vertex draws its own fraction, and every vertex
                // still in the adjust list at that position gets the same change and is removed. A
                // shared corner therefore moves once, by one value, and its copies stay together.
                if (m_BrushIntesityUI.IsUsingRandomHeight())
                {
                    // RANDOM HEIGHT
                    for (int i = 0; i < m_HighlightedVertexIndexes.Count; i++)
                    {
                        // The change is a fraction of one cell: with size 60 and a draw of 0.25,
                        // the vertex moves 15 units.
                        float _RandHeightPercentage = m_BrushIntesityUI.RandomSlider.GetRandomValue();
                        float _HeightChange = m_GridSize * _RandHeightPercentage * _Direction;

                        int _VertexIndex = m_HighlightedVertexIndexes[i];
                        Vector3 _VertexPos = m_Vertices[_VertexIndex];

                        for (int j = _VertexIndexesToAdjust.Count - 1; j >= 0; j--)
                        {
                            int _IndexToChange = _VertexIndexesToAdjust[j];
                            Vector3 _PosToChange = m_Vertices[_IndexToChange];

                            if (_VertexPos == _PosToChange)
                            {
                                AdjustVertexHeight(_IndexToChange, _HeightChange);
                                _VertexIndexesToAdjust.RemoveAt(j);
                            }
                        }
                    }
                }
                else
                {
                    // EQUAL HEIGHT

                    List<float> _SortedHeightValues = TG_GridHelper.GetSortedVertexHeight(m_Vertices, _VertexIndexesToAdjust);
                    // Fixed step of SlopeIntensity cells. With size 60 and intensity 0.5 the step
                    // is 30, and it is negative when lowering.
                    float _HeightChange = m_GridSize * m_BrushIntesityUI.SlopeIntensity * _Direction;

                    // When raising, the target is the first sorted height plus the step; when
                    // lowering, it is the last sorted height plus the step. If the sorted list
                    // starts at 60 and ends at 120, raising by 30 targets 90, and lowering by 30
                    // also targets 90.
                    float _EqualizedHeight;

                    if (_Direction > 0)
                    {
                        _EqualizedHeight = _SortedHeightValues[0] + _HeightChange;
                    }
                    else
                    {
                        _EqualizedHeight = _SortedHeightValues[_SortedHeightValues.Count - 1] + _HeightChange;
                    }

                    bool _IsAllSameHeight = TG_GridHelper.IsAllAtSameHeight(m_Vertices, _VertexIndexesToAdjust);

                    for (int i = 0; i < _VertexIndexesToAdjust.Count; i++)
                    {
                        int _IndexToAdjust = _VertexIndexesToAdjust[i];

                        // Equalising applies only when the selection is uneven. Vertices already
                        // at or past the target in the step's direction are left alone, and the
                        // rest move exactly to it: with target 90, a vertex at 60 rises to 90 and
                        // one at 120 stays. An even selection, or equalising turned off, moves
                        // every vertex by the step.
                        if (makeEqualFirst && !_IsAllSameHeight)
                        {
                            // MAKE EQUAL FIRST BUTNOT EQUAL
                            float _IndexToAdjustHeight = TG_GridHelper.GetVertexHeight(m_Vertices, _IndexToAdjust);
                            if ((_Direction > 0 && _IndexToAdjustHeight >= _EqualizedHeight) ||
                                (_Direction < 0 && _IndexToAdjustHeight <= _EqualizedHeight))
                            {
                                continue;
                            }

                            AdjustVertexHeight(_IndexToAdjust, _EqualizedHeight - _IndexToAdjustHeight);
                        }
                        else
                        {
                            AdjustVertexHeight(_IndexToAdjust, _HeightChange);
                        }
                    }
                }

                // Runs after every height is final, so the quad split is chosen from the new
                // heights.
                AdjustTris();

                // ADJUST UV
                AdjustSideGridUV(_AffectedGridIndexes);

                // IMPORTANT ORDER
                UpdateGridMesh();
                // Props are re-seated from m_Vertices, on the highlighted cells and their
                // neighbours, after the mesh is rebuilt.
                UpdatePropAtGridList(m_HighlightedGridIndex);

                // Blend data is recalculated for the edited cells before the shader variables are
                // pushed to the material.
                m_BlendShaderScript.UpdateGridMaskBlend(m_GridDataList, m_Vertices, m_MapWidthX,
                    m_MapWidthZ, m_GridSize, m_HighlightedGridIndex);

                m_BlendShaderScript.UpdateShaderVariables(m_Material, m_MapWidthX, m_MapWidthZ, m_GridSize, m_GridDataList,
                    m_SideGridPaints, m_TopGridPaints);

                MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
            }
        }

        private void IncreaseSelectedVertexHeight(bool makeEqualFirst = false)
        {
            AdjustSelectedVertexHeight(true, true, makeEqualFirst);
        }

        private void DecreaseSelectedVertexHeight(bool makeEqualFirst = false)
        {
            AdjustSelectedVertexHeight(false, true, makeEqualFirst);
        }

        /// <summary>
        /// Extends the selection to the ring of cells around the brush rectangle. It returns every
        /// top-height vertex, in those cells and in the selection, that sits exactly where a
        /// highlighted vertex sits. The first and last entries of m_HighlightedGridIndex are taken
        /// as opposite corners, and list positions are read row by row within the rectangle.
        /// affectedGridIndexes receives the selection plus the ring cells that lie inside the map.
        /// </summary>
        private List<int> GetVertexIndexesForSlopeBrush(out List<int> affectedGridIndexes)
        {
            List<int> _VertexIndexesToAdjust = new List<int>();
            // POINT COORD
            int _PointAx = Mathf.FloorToInt(m_HighlightedGridIndex[0] % m_MapWidthX);
            int _PointAz = Mathf.FloorToInt(m_HighlightedGridIndex[0] / m_MapWidthX);

            int _PointBx = Mathf.FloorToInt(m_HighlightedGridIndex[m_HighlightedGridIndex.Count - 1] % m_MapWidthX);
            int _PointBz = Mathf.FloorToInt(m_HighlightedGridIndex[m_HighlightedGridIndex.Count - 1] / m_MapWidthX);

            // BRUSH SIZE (X, Z)
            int _BrushSizeX = Mathf.Abs(_PointBx - _PointAx) + 1;
            // With width 10 and a brush from cell 12 to cell 34, A is (2,1) and B is (4,3), so the
            // size is 3 by 3. List positions 0 to 2 are then the first row and 6 to 8 the last.
            int _BrushSizeZ = Mathf.Abs(_PointBz - _PointAz) + 1;

            // BORDERED GRIDINDEX
            List<int> _BorderedGridIndexes = new List<int>();
            // For a single selected cell, both sizes are 1 and position 0 passes every corner test
            // below, so all eight neighbours are added. Only their corners that match selected
            // vertices move: for one selected corner, at most three other cells.
            _BorderedGridIndexes.AddRange(m_HighlightedGridIndex);

            for (int _GridIndexesIndex = 0; _GridIndexesIndex < m_HighlightedGridIndex.Count; _GridIndexesIndex++)
            {
                int _GridIndex = m_HighlightedGridIndex[_GridIndexesIndex];

                TG_GridData _GridData = m_GridDataList[_GridIndex];

                // **** LEFT ****** 
                if (_GridIndexesIndex % _BrushSizeX == 0)
                {
                    // FIRST LEFT : ADDITIONAL UPPER SIDE GRID
                    if (_GridIndexesIndex == 0)
                    {
                        // The first cell adds its left neighbour and the two cells on the lower-Z
                        // row at -(width+1) and -width.
                        int[] _AdjacentGridIndex = {
                            _GridIndex - 1,
                            _GridIndex - (m_MapWidthX + 1),
                            _GridIndex - (m_MapWidthX), };

                        _BorderedGridIndexes.AddRange(_AdjacentGridIndex);
                    }

                    // LAST LEFT : ADDITIONAL LOWER SIDE GRID
                    if (_GridIndexesIndex == _BrushSizeX * (_BrushSizeZ - 1))
                    {
                        // The first cell of the last row adds its left neighbour and the cells at
                        // +(width-1) and +width on the higher-Z row.
                        int[] _AdjacentGridIndex = {
                            _GridIndex - 1,
                            _GridIndex + (m_MapWidthX - 1),
                            _GridIndex + (m_MapWidthX), };

                        _BorderedGridIndexes.AddRange(_AdjacentGridIndex);
                    }

                    // ROW MIDDLE : ADD EXTRA LEFT SIDE GRID
                    int[] _AdjR = { _GridIndex - 1 };

                    // Every left-column cell adds its left neighbour; Distinct removes the repeats
                    // later.
                    _BorderedGridIndexes.AddRange(_AdjR);
                }

                // **** RIGHT ****** 
                if (_GridIndexesIndex % _BrushSizeX == _BrushSizeX - 1)
                {
                    // FIRST LINE RIGHTEST : ADDITIONAL UPPER SIDE GRID
                    if (_GridIndexesIndex < _BrushSizeX)
                    {
                        // The last cell of the first row adds its right neighbour and the cells at
                        // -(width-1) and -width.
                        int[] _AdjacentGridIndex = {
                            _GridIndex + 1,
                            _GridIndex - (m_MapWidthX - 1),
                            _GridIndex - (m_MapWidthX) };

                        _BorderedGridIndexes.AddRange(_AdjacentGridIndex);
                    }

                    // LAST LINE RIGHTEST : ADDITIONAL LOWER SIDE GRID
                    if (_GridIndexesIndex == m_HighlightedGridIndex.Count - 1)
                    {
                        // The last cell of the selection adds its right neighbour and the cells at
                        // +(width+1) and +width.
                        int[] _AdjacentGridIndex = {
                            _GridIndex + 1,
                            _GridIndex + (m_MapWidthX + 1),
                            _GridIndex + (m_MapWidthX) };

                        _BorderedGridIndexes.AddRange(_AdjacentGridIndex);
                    }

                    // ROW MIDDLE : ADD EXTRA RIGHT SIDE GRID
                    int[] _AdjR = { _GridIndex + 1 };

                    _BorderedGridIndexes.AddRange(_AdjR);
                }

                // **** UP ****** 
                if (_GridIndexesIndex > 0 && _GridIndexesIndex < _BrushSizeX - 1)
                {
                    // Inner cells of the first row add the cell at -width; the two corner cells
                    // were handled above. In the 3 by 3 example, only position 1 qualifies.
                    int[] _AdjU = { _GridIndex - (m_MapWidthX) };

                    _BorderedGridIndexes.AddRange(_AdjU);
                }

                // **** DOWN ****** 
                if (_GridIndexesIndex > _BrushSizeX * (_BrushSizeZ - 1) && _GridIndexesIndex < (m_GridDataList.Count - 1))
                {
                    // Positions after the first cell of the last row add the cell at +width:
                    // positions 7 and 8 in the 3 by 3 example.
                    int[] _AdjD = { _GridIndex + (m_MapWidthX) };

                    _BorderedGridIndexes.AddRange(_AdjD);
                }
            }

            // REMOVE DUPLICATE
            _BorderedGridIndexes = _BorderedGridIndexes.Distinct().ToList();

            // Walks backwards so RemoveAt does not skip the next entry. Indexes outside the cell
            // list are dropped here.
            for (int i = _BorderedGridIndexes.Count - 1; i >= 0; i--)
            {
                int _BorderedGridIndex = _BorderedGridIndexes[i];

                if (_BorderedGridIndex >= 0 && _BorderedGridIndex < m_GridDataList.Count)
                {
                    TG_GridData _GridData = m_GridDataList[_BorderedGridIndex];

                    int _AdjacentGridCount = _GridData.TopVertexIndexes.Count;

                    for (int j = 0; j < _AdjacentGridCount; j++)
                    {
                        int _AdjacentVetIndex = _GridData.TopVertexIndexes[j];
                        Vector3 _AdjacentVertPos = m_Vertices[_AdjacentVetIndex];

                        int _VertToAdjustCount = m_HighlightedVertexIndexes.Count;

                        for (int k = 0; k < _VertToAdjustCount; k++)
                        {
                            int _VertIndexToAdjust = m_HighlightedVertexIndexes[k];

                            // Matching is by exact position against every highlighted vertex, and
                            // the Contains check keeps each index only once.
                            if (m_Vertices[_VertIndexToAdjust] == _AdjacentVertPos && !_VertexIndexesToAdjust.Contains(_AdjacentVetIndex))
                            {
                                _VertexIndexesToAdjust.Add(_AdjacentVetIndex);
                            }
                        }
                    }
                }
                else
                {
                    _BorderedGridIndexes.RemoveAt(i);
                }
            }

            affectedGridIndexes = new List<int>(_BorderedGridIndexes);

            return _VertexIndexesToAdjust;
        }
        #endregion

        #region SELECT_AND_ADD_Y_VERTICES
        /// <summary>
        /// Same selection and Left Shift behaviour as the slope brush, but clicks go to the extrude
        /// and intrude paths, which leave bordering cells untouched.
        /// </summary>
        private void SelectVerticesToExtrude(Vector3 hitpoint)
        {
            int[] _VertexIndex = GetNearbyVertexIndexes(hitpoint, m_BrushSize);

            if (_VertexIndex != null)
            {
                m_HighlightedVertexIndexes.Clear();
                m_HighlightedVertexIndexes.AddRange(_VertexIndex);

                ShowVertexMarker(_VertexIndex);
                // SHOW GRID MARKER
                ShowGridMarker(m_HighlightedGridIndex);

                bool _IsEqualize = true;

                if (Input.GetKey(KeyCode.LeftShift))
                {
                    _IsEqualize = !_IsEqualize;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    ExtrudeSelectedVertices(_IsEqualize);
                }
                else if (Input.GetMouseButtonDown(1))
                {
                    IntrudeSelectedVertices(_IsEqualize);
                }
            }
        }

        private void ExtrudeSelectedVertices(bool makeEqualFirst = false)
        {
            AdjustSelectedVertexHeight(true, false, makeEqualFirst);
        }

        private void IntrudeSelectedVertices(bool makeEqualFirst = false)
        {
            AdjustSelectedVertexHeight(false, false, makeEqualFirst);
        }
        #endregion

        #region SELECT_AND_FLATTEN_VERTICES
        /// <summary>
        /// Drag-to-flatten. Before a press, hover highlights the nearest corner. The left press
        /// stores that corner as the reference. Holding the button highlights every top-height
        /// vertex in the rectangle from the reference to the corner under the cursor. Releasing
        /// sets all of them to the reference height.
        /// </summary>
        private void SelectVerticesToFlatten(Vector3 hitpoint)
        {
            if (!m_IsFlattenRefSelected)
            {
                int[] _VertexIndex = GetNearbyVertexIndexes(hitpoint, 0);

                if (_VertexIndex.Length > 0)
                {
                    m_HighlightedVertexIndexes.Clear();
                    m_HighlightedVertexIndexes.AddRange(_VertexIndex);
                }
                ShowVertexMarker(_VertexIndex);

                // SHOW GRID MARKER
                ShowGridMarker(m_HighlightedGridIndex);
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Uses the first highlighted index, which is one copy of the nearest corner from
                // the hover pass.
                m_VertexIndexForFlattenRef = m_HighlightedVertexIndexes[0];
                m_IsFlattenRefSelected = true;
            }

            if (Input.GetMouseButton(0))
            {
                // GetNearbyVertexIndexes resets m_HighlightedGridIndex to the cell under the
                // cursor, and GetVerticesIndexBetweenTwoPoints then appends the cells inside the
                // rectangle.
                int _VertexIndex = GetNearbyVertexIndexes(hitpoint, 0)[0];
                int[] _VertexToSelect = GetVerticesIndexBetweenTwoPoints(m_VertexIndexForFlattenRef, _VertexIndex);

                if (_VertexToSelect != null)
                {
                    m_HighlightedVertexIndexes.Clear();
                    m_HighlightedVertexIndexes.AddRange(_VertexToSelect);

                    ShowVertexMarker(_VertexToSelect);
                    // SHOW GRID MARKER
                    ShowGridMarker(m_HighlightedGridIndex);
                }
            }

            // The flag check ignores a release that was not preceded by a press seen in flatten
            // mode.
            if (Input.GetMouseButtonUp(0) && m_IsFlattenRefSelected)
            {
                ApplyFlatten();
            }
        }

        /// <summary>
        /// Reads the reference height once, before any vertex changes, and sets every highlighted
        /// vertex's Y to it. It then runs the same update sequence as AdjustSelectedVertexHeight,
        /// with m_HighlightedGridIndex as the affected cells.
        /// </summary>
        private void FlattenSelectedVertex()
        {
            float _VertexHeight = TG_GridHelper.GetVertexHeight(m_Vertices, m_VertexIndexForFlattenRef);

            for (int i = 0; i < m_HighlightedVertexIndexes.Count; i++)
            {
                int _VertexIndex = m_HighlightedVertexIndexes[i];

                Vector3 _VertexPos = m_Vertices[_VertexIndex];
                _VertexPos.y = _VertexHeight;

                m_Vertices[_VertexIndex] = _VertexPos;
            }

            AdjustTris();

            // ADJUST UV
            AdjustSideGridUV(m_HighlightedGridIndex);

            // IMPORTANT ORDER
            UpdateGridMesh();
            UpdatePropAtGridList(m_HighlightedGridIndex);

            m_BlendShaderScript.UpdateGridMaskBlend(m_GridDataList, m_Vertices, m_MapWidthX,
                m_MapWidthZ, m_GridSize, m_HighlightedGridIndex);

            m_BlendShaderScript.UpdateShaderVariables(m_Material, m_MapWidthX, m_MapWidthZ, m_GridSize, m_GridDataList,
                  m_SideGridPaints, m_TopGridPaints);

            MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
        }

        /// <summary>
        /// Clearing the flag after flattening lets the next hover start a new reference.
        /// </summary>
        private void ApplyFlatten()
        {
            FlattenSelectedVertex();

            m_IsFlattenRefSelected = false;
        }
        #endregion

        #region SELECT_AND_PAINT_VERTICES

        /// <summary>
        /// Paint always covers whole cells, because the brush size is raised to at least 1. A left
        /// click writes top and wall UVs for the highlighted cells and stores paint indexes and top
        /// rotation in their TG_GridData, which SaveGridData saves.
        /// </summary>
        private void SelectGridToPaint(Vector3 hitpoint)
        {
            float _BrushSize = Mathf.Max(m_BrushSize, 1.0f);
            int[] _VertexIndex = GetNearbyVertexIndexes(hitpoint, _BrushSize);

            m_HighlightedVertexIndexes.Clear();
            m_HighlightedVertexIndexes.AddRange(_VertexIndex);

            ShowVertexMarker(_VertexIndex);
            // SHOW GRID MARKER
            ShowGridMarker(m_HighlightedGridIndex);

            if (Input.GetMouseButtonDown(0))
            {
                PaintTopGrids();
                PaintSideGrids();
                // PaintSideGrids writes the texture's fixed UVs to the walls, so V has to be
                // recalculated from the vertex heights afterwards.
                AdjustSideGridUV(m_HighlightedGridIndex);
                UpdateGridMesh();

                m_BlendShaderScript.UpdateGridMaskBlend(m_GridDataList, m_Vertices, m_MapWidthX,
                    m_MapWidthZ, m_GridSize, m_HighlightedGridIndex);

                m_BlendShaderScript.UpdateShaderVariables(m_Material, m_MapWidthX, m_MapWidthZ, m_GridSize, m_GridDataList,
                    m_SideGridPaints, m_TopGridPaints);

                MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
            }
        }

        /// <summary>
        /// Keeps m_PaintRotation between 0 and 3. A direction of -1 steps up, with 3 wrapping to 0;
        /// any other value steps down, with 0 wrapping to 3.
        /// </summary>
        private void RotatePaint(int direction)
        {
            if (direction == -1)
            {
                m_PaintRotation++;

                if (m_PaintRotation > 3)
                {
                    m_PaintRotation = 0;
                }
            }
            else
            {
                m_PaintRotation--;

                if (m_PaintRotation < 0)
                {
                    m_PaintRotation = 3;
                }
            }
        }

        /// <summary>
        /// Copies the selected top texture's four UVs, already rotated by m_PaintRotation, onto the
        /// top-face corners in order, so corner j gets UV j.
        /// </summary>
        private void PaintTopGrids()
        {
            Vector2[] _TextureUVCoord = m_TopGridPaints.GetSelectedTextureUVCoord(m_PaintRotation);
            int _PaintIndex = m_TopGridPaints.GetActiveGridPaintIndex();

            for (int i = 0; i < m_HighlightedGridIndex.Count; i++)
            {
                int _GridIndex = m_HighlightedGridIndex[i];

                TG_GridData _GridData = m_GridDataList[_GridIndex];
                _GridData.TopPaintIndex = _PaintIndex;
                _GridData.TopPaintRotation = m_PaintRotation;

                for (int j = 0; j < _GridData.TopFaceVertexIndexes.Count; j++)
                {
                    int _VertexIndex = _GridData.TopFaceVertexIndexes[j];
                    m_UVList[_VertexIndex] = _TextureUVCoord[j];
                }
            }
        }

        /// <summary>
        /// Gives each of the four walls the same four unrotated UVs in face order, and leaves the
        /// bottom face unpainted. The caller rescales V by height afterwards.
        /// </summary>
        private void PaintSideGrids()
        {
            Vector2[] _TextureUVCoord = m_SideGridPaints.GetSelectedTextureUVCoord(0);    // NO ROTATION
            int _PaintIndex = m_SideGridPaints.GetActiveGridPaintIndex();

            for (int i = 0; i < m_HighlightedGridIndex.Count; i++)
            {
                int _GridIndex = m_HighlightedGridIndex[i];

                TG_GridData _GridData = m_GridDataList[_GridIndex];
                _GridData.SidePaintIndex = _PaintIndex;

                // FRONT FACE
                for (int j = 0; j < _GridData.FrontFaceVertexIndexes.Count; j++)
                {
                    int _VertexIndex = _GridData.FrontFaceVertexIndexes[j];
                    m_UVList[_VertexIndex] = _TextureUVCoord[j];
                }

                // RIGHT FACE
                for (int j = 0; j < _GridData.RightFaceVertexIndexes.Count; j++)
                {
                    int _VertexIndex = _GridData.RightFaceVertexIndexes[j];
                    m_UVList[_VertexIndex] = _TextureUVCoord[j];
                }

                // BACK FACE
                for (int j = 0; j < _GridData.BackFaceVertexIndexes.Count; j++)
                {
                    int _VertexIndex = _GridData.BackFaceVertexIndexes[j];
                    m_UVList[_VertexIndex] = _TextureUVCoord[j];
                }

                // LEFT FACE
                for (int j = 0; j < _GridData.LeftFaceVertexIndexes.Count; j++)
                {
                    int _VertexIndex = _GridData.LeftFaceVertexIndexes[j];
                    m_UVList[_VertexIndex] = _TextureUVCoord[j];
                }
            }
        }

        #endregion

        #region PLACE_PROPS

        /// <summary>
        /// Finds the footprint under the cursor, sized from the selected model and swapped while
        /// rotated. It moves a hover preview to the footprint's mid position using
        /// TG_HeightType.LOWEST and tints the cell markers. A click places a prop only if every
        /// footprint cell is available and the helper returned exactly SizeX * SizeZ cells. The
        /// count check rejects footprints that come back smaller than the model.
        /// </summary>
        private void SelectGridToPlaceProps(Vector3 hitpoint)
        {
            TG_SO_ModelData _SelectedModelData = m_PropsViewerManager.SelectedData;

            int _PropSizeX = _SelectedModelData.SizeX;
            int _PropSizeZ = _SelectedModelData.SizeZ;
             
            if(m_IsPropRotated)
            {
                _PropSizeX = _SelectedModelData.SizeZ;
                _PropSizeZ = _SelectedModelData.SizeX;
            }

            int[] _GridIndexes = TG_GridHelper.GetNearbyGridIndex(m_GridDataList, m_MapWidthX, m_MapWidthZ,
                m_GridSize, hitpoint, _PropSizeX, _PropSizeZ);


            m_HighlightedGridIndex.Clear();
            m_HighlightedGridIndex.AddRange(_GridIndexes);

            if(_SelectedModelData != null)
            {
                if(_GridIndexes.Length > 0) // Nearby grid found
                {
                    ShowGridMarker(m_HighlightedGridIndex);

                    for (int i = 0; i < _GridIndexes.Length; i++)
                    {
                        int _GridIndex = _GridIndexes[i];
                        TG_GridData _GridData = m_GridDataList[_GridIndex];
                    }


                    Vector3 _MidPosBetweenGrids = TG_GridHelper.GetMidPosBetweenGrids(m_GridDataList, m_Vertices, m_MapWidthX, m_GridSize,
                    _GridIndexes, TG_GridHelper.TG_HeightType.LOWEST);

                    string _PrefabName = _SelectedModelData.Prefab.name;

                    // The preview comes from the pool on first use and is replaced when the
                    // selected model changes. The replacement keeps the previous rotation, so it
                    // still matches m_IsPropRotated.
                    if (m_PropToPlace == null)
                    {
                        m_PropToPlace = GetPropPrefab(_SelectedModelData.Prefab, m_PlacedPropsHolder);
                        m_PropToPlace.SetActive(true);
                    }
                    else if (m_PropToPlace.name != _PrefabName)
                    {
                        m_PropToPlace.SetActive(false);

                        Quaternion _PropLastRot = m_PropToPlace.transform.rotation;

                        m_PropToPlace = GetPropPrefab(_SelectedModelData.Prefab, m_PlacedPropsHolder);
                        m_PropToPlace.transform.rotation = _PropLastRot;

                        m_PropToPlace.SetActive(true);
                    }

                    // The preview follows the cursor every frame, whether the spot is valid or
                    // not.
                    m_PropToPlace.transform.position = _MidPosBetweenGrids;

                    // PLACE PROP
                    if (TG_GridHelper.IsGridsAvailable(m_GridDataList, m_HighlightedGridIndex)
                        && _GridIndexes.Length == _SelectedModelData.SizeX * _SelectedModelData.SizeZ)
                    {
                        // This tint runs after ShowGridMarker, so it overrides the valid colour
                        // that method set by default.
                        ChangeActiveGridMarkerColor(m_ValidGridMarkerColor);

                        if (Input.GetMouseButtonDown(0))
                        {
                            string _ID = m_PropsViewerManager.SelectedData.ID;

                            // Sorting stores the footprint in ascending index order, whatever
                            // order the helper returned.
                            m_HighlightedGridIndex.Sort();
                            PlaceProp(_SelectedModelData.Prefab, _ID, m_HighlightedGridIndex, m_PropToPlace.transform.position, m_PropToPlace.transform.rotation);

                            MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
                        }
                    }
                    else
                    {
                        ChangeActiveGridMarkerColor(m_InvalidGridMarkerColor);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a pooled instance of the prefab. When GetPooledObject returns null, it asks the
        /// pool to create amount more instances and fetches again.
        /// </summary>
        private GameObject GetPropPrefab(GameObject prefab, Transform parent, int amount = 1)
        {
            GameObject _PropPrefab = m_PlacedPropsPooler.GetPooledObject(prefab);

            if (_PropPrefab == null)
            {
                m_PlacedPropsPooler.PoolObject(prefab, parent, amount);
                _PropPrefab = m_PlacedPropsPooler.GetPooledObject(prefab);
            }

            return _PropPrefab;
        }

        /// <summary>
        /// Activates a pooled instance at the given pose, initialises its TG_PlacedProp with ID and
        /// cells, and marks those cells unavailable and unwalkable. Clicks and loading both use it,
        /// so it does not save by itself.
        /// </summary>
        private void PlaceProp(GameObject prefab, string ID, List<int> placedGridIndex, Vector3 pos, Quaternion rot)
        {
            GameObject _PropPrefab = GetPropPrefab(prefab, m_PlacedPropsHolder);
            _PropPrefab.transform.position = pos;
            _PropPrefab.transform.rotation = rot;
            _PropPrefab.SetActive(true);

            TG_PlacedProp _PlacedProp = _PropPrefab.GetComponent<TG_PlacedProp>();
            _PlacedProp.Init(ID, placedGridIndex, pos, rot);

            m_PlacedPropList.Add(_PlacedProp);

            ChangeGridAvailability(placedGridIndex, false);
            ChangeGridWalkability(placedGridIndex, false);
        }

        private void UpdatePropAtGridList(List<int> gridIndexes)
        {
            for (int i = 0; i < gridIndexes.Count; i++)
            {
                UpdatePropAtGridIndex(gridIndexes[i]);
            }
        }

        /// <summary>
        /// Runs after a height edit. Every prop or entity on the edited cell or on a cell
        /// GetAdjacentGridIndexes returns for it is moved to its whole footprint's mid position at
        /// the lowest height. The new position is also written into its Data, so the next save
        /// keeps it. Neighbours are checked because slope edits move corners of bordering cells as
        /// well.
        /// </summary>
        private void UpdatePropAtGridIndex(int gridIndex)
        {
            for (int i = 0; i < m_PlacedPropList.Count; i++)
            {
                TG_PlacedProp _PlacedProp = m_PlacedPropList[i];

                int[] _AdjacentIndexes = TG_GridHelper.GetAdjacentGridIndexes(gridIndex, m_MapWidthX, m_MapWidthZ);
                int _AdjacentIndexCount = _AdjacentIndexes.Count();

                for (int j = 0; j < _AdjacentIndexCount; j++)
                {
                    if (_PlacedProp.IsAtGridIndex(_AdjacentIndexes[j]))
                    {
                        int[] _AdjustPlacedGridIndex = _PlacedProp.GetPlacedGridIndexes().ToArray();

                        Vector3 _MidPosBetweenGrids = TG_GridHelper.GetMidPosBetweenGrids(m_GridDataList, m_Vertices, m_MapWidthX, m_GridSize,
                        _AdjustPlacedGridIndex, TG_GridHelper.TG_HeightType.LOWEST);

                        _PlacedProp.transform.position = _PlacedProp.Data.PropPosition = _MidPosBetweenGrids;
                    }
                }
            }

            for (int i = 0; i < m_PlacedAddEntityList.Count; i++)
            {
                TG_PlacedAddEntity _PlacedAddEntity = m_PlacedAddEntityList[i];

                int[] _AdjacentIndexes = TG_GridHelper.GetAdjacentGridIndexes(gridIndex, m_MapWidthX, m_MapWidthZ);
                int _AdjacentIndexCount = _AdjacentIndexes.Count();

                for (int j = 0; j < _AdjacentIndexCount; j++)
                {
                    if (_PlacedAddEntity.IsAtGridIndex(_AdjacentIndexes[j]))
                    {
                        int[] _AdjustPlacedGridIndex = _PlacedAddEntity.GetPlacedGridIndexes().ToArray();

                        Vector3 _MidPosBetweenGrids = TG_GridHelper.GetMidPosBetweenGrids(m_GridDataList, m_Vertices, m_MapWidthX, m_GridSize,
                        _AdjustPlacedGridIndex, TG_GridHelper.TG_HeightType.LOWEST);

                        _PlacedAddEntity.transform.position = _PlacedAddEntity.Data.AddEntityPos = _MidPosBetweenGrids;
                    }
                }
            }
        }

        /// <summary>
        /// Each call is a quarter turn, so the footprint swap flag toggles regardless of direction,
        /// even when no preview exists yet. The preview turns by 90 * direction degrees, relative
        /// to its current rotation, over 0.15 seconds with DOTween.
        /// </summary>
        private void RotatePropToPlace(int direction)
        {
            m_IsPropRotated = !m_IsPropRotated;

            float _AngleValue = 90 * direction;

            if (m_PropToPlace)
            {
                m_PropToPlace.transform.DORotateQuaternion(Quaternion.Euler(new Vector3(0, _AngleValue, 0)), 0.15f).SetRelative();
            }
        }
        #endregion

        #region DELETE_PROPS

        /// <summary>
        /// The brush covers at least one cell, and a click deletes the props found on the
        /// highlighted cells.
        /// </summary>
        private void SelectGridToDeleteProps(Vector3 hitpoint)
        {
            float _BrushSize = Mathf.Max(m_BrushSize, 1.0f);

            int[] _GridIndexes = TG_GridHelper.GetNearbyGridIndex(m_GridDataList, m_MapWidthX, m_MapWidthZ,
                m_GridSize, hitpoint, _BrushSize, _BrushSize);

            m_HighlightedGridIndex.Clear();
            m_HighlightedGridIndex.AddRange(_GridIndexes);

            ShowGridMarker(m_HighlightedGridIndex);

            if(Input.GetMouseButtonDown(0))
            {
                DeletePropsOnSelectedGrids(m_HighlightedGridIndex);
            }
        }

        /// <summary>
        /// For each selected cell, removes the first prop found on it and frees that prop's whole
        /// footprint, including cells outside the selection. Passing saveChanges as false lets the
        /// theme swap delete and re-place objects without saving in between.
        /// </summary>
        private void DeletePropsOnSelectedGrids(List<int> selectedGridIndexes, bool saveChanges = true)
        {
            for (int i = 0; i < selectedGridIndexes.Count; i++)
            {
                int _GridIndex = selectedGridIndexes[i];
                TG_PlacedProp _PlacedProp = GetPropAtGridIndex(_GridIndex);

                if(_PlacedProp != null)
                {
                    _PlacedProp.gameObject.SetActive(false);
                    m_PlacedPropList.Remove(_PlacedProp);

                    List<int> _FreedUpGridIndex = _PlacedProp.GetPlacedGridIndexes();
                    ChangeGridAvailability(_FreedUpGridIndex, true);
                    ChangeGridWalkability(_FreedUpGridIndex, true);
                }
            }

            ChangeGridAvailability(selectedGridIndexes, true);       // In case user paint over pre-built grid
            ChangeGridWalkability(selectedGridIndexes, true);

            if(saveChanges)
            {
                MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
            }
        }

        /// <summary>
        /// Linear search that returns the first prop whose cells include gridIndex, or null.
        /// </summary>
        private TG_PlacedProp GetPropAtGridIndex(int gridIndex)
        {
            for (int i = 0; i < m_PlacedPropList.Count; i++)
            {
                TG_PlacedProp _PlacedProp = m_PlacedPropList[i];

                if(_PlacedProp.IsAtGridIndex(gridIndex))
                {
                    return _PlacedProp;
                }
            }

            return null;
        }

        #endregion

        #region PLACE_ADDITIONAL_ENTITIES

        /// <summary>
        /// Same flow as SelectGridToPlaceProps, for additional entities. Differences: the preview
        /// is set active every frame, and PlaceAddEntity receives the highlighted list unsorted.
        /// </summary>
        private void SelectGridToPlaceAdditionalEntity(Vector3 hitpoint)
        {
            TG_SO_ModelData _SelectedModelData = m_AddEntityViewerManager.SelectedData;

            int _PropSizeX = _SelectedModelData.SizeX;
            int _PropSizeZ = _SelectedModelData.SizeZ;

            if (m_IsAddEnityRotated)
            {
                _PropSizeX = _SelectedModelData.SizeZ;
                _PropSizeZ = _SelectedModelData.SizeX;
            }

            int[] _GridIndexes = TG_GridHelper.GetNearbyGridIndex(m_GridDataList, m_MapWidthX, m_MapWidthZ,
                m_GridSize, hitpoint, _PropSizeX, _PropSizeZ);


            m_HighlightedGridIndex.Clear();
            m_HighlightedGridIndex.AddRange(_GridIndexes);

            if (_SelectedModelData != null)
            {
                if (_GridIndexes.Length > 0) // Nearby grid found
                {
                    ShowGridMarker(m_HighlightedGridIndex);

                    for (int i = 0; i < _GridIndexes.Length; i++)
                    {
                        int _GridIndex = _GridIndexes[i];
                        TG_GridData _GridData = m_GridDataList[_GridIndex];
                    }


                    Vector3 _MidPosBetweenGrids = TG_GridHelper.GetMidPosBetweenGrids(m_GridDataList, m_Vertices, m_MapWidthX, m_GridSize,
                    _GridIndexes, TG_GridHelper.TG_HeightType.LOWEST);

                    string _PrefabName = _SelectedModelData.Prefab.name;

                    if (m_AddEntityToPlace == null)
                    {
                        m_AddEntityToPlace = GetPropPrefab(_SelectedModelData.Prefab, m_AddEntityHolder);
                    }
                    else if (m_AddEntityToPlace.name != _PrefabName)
                    {
                        m_AddEntityToPlace.SetActive(false);
                        m_AddEntityToPlace = GetPropPrefab(_SelectedModelData.Prefab, m_AddEntityHolder);
                    }

                    m_AddEntityToPlace.SetActive(true);
                    m_AddEnityToPlaceTransform = m_AddEntityToPlace.transform;

                    m_AddEnityToPlaceTransform.position = _MidPosBetweenGrids;

                    // PLACE
                    if (TG_GridHelper.IsGridsAvailable(m_GridDataList, m_HighlightedGridIndex)
                        && _GridIndexes.Length == _SelectedModelData.SizeX * _SelectedModelData.SizeZ)
                    {
                        ChangeActiveGridMarkerColor(m_ValidGridMarkerColor);

                        if (Input.GetMouseButtonDown(0))
                        {
                            PlaceAddEntity(_SelectedModelData.Prefab, _SelectedModelData.ID, m_HighlightedGridIndex, m_AddEnityToPlaceTransform.position, m_AddEnityToPlaceTransform.rotation);

                            MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
                        }
                    }
                    else
                    {
                        ChangeActiveGridMarkerColor(m_InvalidGridMarkerColor);
                    }
                }
            }
        }

        /// <summary>
        /// Works like PlaceProp, except that cell walkability follows the entity component's
        /// IsWalkable instead of being set to false.
        /// </summary>
        private void PlaceAddEntity(GameObject prefab, string ID, List<int> placedGridIndex, Vector3 pos, Quaternion rot)
        {
            GameObject _PropPrefab = GetPropPrefab(prefab, m_AddEntityHolder);
            _PropPrefab.transform.position = pos;
            _PropPrefab.transform.rotation = rot;
            _PropPrefab.SetActive(true);

            TG_PlacedAddEntity _PlacedAddEntity = _PropPrefab.GetComponent<TG_PlacedAddEntity>();
            _PlacedAddEntity.Init(ID, placedGridIndex, pos, rot);

            m_PlacedAddEntityList.Add(_PlacedAddEntity);

            ChangeGridAvailability(placedGridIndex, false);
            ChangeGridWalkability(placedGridIndex, _PlacedAddEntity.IsWalkable);
        }

        /// <summary>
        /// Same quarter-turn and footprint-swap handling as RotatePropToPlace, applied to the
        /// entity preview.
        /// </summary>
        private void RotateAddEntityToPlace(int direction)
        {
            m_IsAddEnityRotated = !m_IsAddEnityRotated;

            float _AngleValue = 90 * direction;

            if (m_AddEntityToPlace)
            {
                m_AddEntityToPlace.transform.DORotateQuaternion(Quaternion.Euler(new Vector3(0, _AngleValue, 0)), 0.15f).SetRelative();
            }
        }
        #endregion


        #region DELETE_ADD_ENTITIES

        /// <summary>
        /// Mirrors SelectGridToDeleteProps for additional entities.
        /// </summary>
        private void SelectGridToDeleteAddEntity(Vector3 hitpoint)
        {
            float _BrushSize = Mathf.Max(m_BrushSize, 1.0f);

            int[] _GridIndexes = TG_GridHelper.GetNearbyGridIndex(m_GridDataList, m_MapWidthX, m_MapWidthZ,
                m_GridSize, hitpoint, _BrushSize, _BrushSize);

            m_HighlightedGridIndex.Clear();
            m_HighlightedGridIndex.AddRange(_GridIndexes);

            ShowGridMarker(m_HighlightedGridIndex);

            if (Input.GetMouseButtonDown(0))
            {
                DeleteAddEntityOnSelectedGrid(m_HighlightedGridIndex);
            }
        }

        /// <summary>
        /// Works like DeletePropsOnSelectedGrids, but frees the cells stored in the entity's
        /// Data.PlacedGridIndex.
        /// </summary>
        private void DeleteAddEntityOnSelectedGrid(List<int> selectedGridIndexes, bool saveChanges = true)
        {
            for (int i = 0; i < selectedGridIndexes.Count; i++)
            {
                int _GridIndex = selectedGridIndexes[i];
                TG_PlacedAddEntity _PlacedAddEntity = GetAddEntityAtGridIndex(_GridIndex);

                if (_PlacedAddEntity != null)
                {
                    _PlacedAddEntity.gameObject.SetActive(false);
                    m_PlacedAddEntityList.Remove(_PlacedAddEntity);

                    List<int> _FreedUpGridIndex = _PlacedAddEntity.Data.PlacedGridIndex;
                    ChangeGridAvailability(_FreedUpGridIndex, true);
                    ChangeGridWalkability(_FreedUpGridIndex, true);
                }
            }

            ChangeGridAvailability(selectedGridIndexes, true);       // In case user paint over pre-built grid
            ChangeGridWalkability(selectedGridIndexes, true);

            if (saveChanges)
            {
                MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
            }
        }

        /// <summary>
        /// Returns the first entity occupying the cell, or null.
        /// </summary>
        private TG_PlacedAddEntity GetAddEntityAtGridIndex(int gridIndex)
        {
            for (int i = 0; i < m_PlacedAddEntityList.Count; i++)
            {
                TG_PlacedAddEntity _PlacedAddEntity = m_PlacedAddEntityList[i];

                if (_PlacedAddEntity.IsAtGridIndex(gridIndex))
                {
                    return _PlacedAddEntity;
                }
            }

            return null;
        }

        #endregion

        #region MARKER
        /// <summary>
        /// Replaces the current vertex markers with one marker per distinct position, since each
        /// corner is stored several times in m_Vertices. It then colours them by brush mode; in the
        /// place and delete modes the markers keep the colour they already had.
        /// </summary>
        private void ShowVertexMarker(int[] vertexIndexes)
        {
            ClearVertexMarker();

            List<Vector3> _VertexPosToVizualize = new List<Vector3>();

            for (int i = 0; i < vertexIndexes.Length; i++)
            {
                int _VertexIndex = vertexIndexes[i];
                Vector3 _VertexPos = m_Vertices[_VertexIndex];

                if (!_VertexPosToVizualize.Contains(_VertexPos))
                {
                    _VertexPosToVizualize.Add(_VertexPos);
                }
            }

            for (int i = 0; i < _VertexPosToVizualize.Count; i++)
            {
                GameObject _Marker = m_VertexMarkerPooler.GetPooledObject();
                _Marker.SetActive(true);
                _Marker.transform.position = _VertexPosToVizualize[i];
                m_ActiveVertexMarker.Add(_Marker);
            }

            switch(m_BrushMode)
            {
                case TG_BrushMode.NONE:
                    break;
                case TG_BrushMode.SLOPE:
                    ChangeVertexMarkerColor(m_DefMarkerColor);
                    break;
                case TG_BrushMode.FLATTEN:
                    ChangeVertexMarkerColor(m_MarkerFlattenColor);
                    break;
                case TG_BrushMode.EXTRUDE:
                    ChangeVertexMarkerColor(m_MarkerExtrudeColor);
                    break;
                case TG_BrushMode.PAINT:
                    ChangeVertexMarkerColor(m_MarkerPaintColor);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reading .material gives each marker its own material instance, so the colour change
        /// stays on that marker.
        /// </summary>
        private void ChangeVertexMarkerColor(Color color)
        {
            for (int i = 0; i < m_ActiveVertexMarker.Count; i++)
            {
                m_ActiveVertexMarker[i].GetComponent<MeshRenderer>().material.color = color;
            }
        }

        private void ClearVertexMarker()
        {
            if (m_ActiveVertexMarker.Count > 0)
            {
                for (int i = 0; i < m_ActiveVertexMarker.Count; i++)
                {
                    m_ActiveVertexMarker[i].SetActive(false);
                }

                m_ActiveVertexMarker.Clear();
            }
        }

        /// <summary>
        /// Rebuilds one outline marker per cell from its four top-face corners, so markers follow
        /// the current heights. In paint mode the selected top texture's rotated UVs are passed so
        /// the marker previews the paint; other modes pass null. Markers start with the valid
        /// colour, and the place handlers retint them afterwards.
        /// </summary>
        private void ShowGridMarker(List<int> gridIndexes)
        {
            ClearGridMarker();

            Vector2[] _TextureUVCoord = new Vector2[4];

            if (m_BrushMode == TG_BrushMode.PAINT)
            {
                _TextureUVCoord = m_TopGridPaints.GetSelectedTextureUVCoord(m_PaintRotation);
            }
            else
            {
                _TextureUVCoord = null;
            }

            for (int i = 0; i < gridIndexes.Count; i++)
            {
                int _GridIndex = gridIndexes[i];
                TG_GridData _GridData = m_GridDataList[_GridIndex];

                Vector3[] vertListPos = new Vector3[_GridData.TopFaceVertexIndexes.Count];

                for (int j = 0; j < _GridData.TopFaceVertexIndexes.Count; j++)
                {
                    int _VertexIndex = _GridData.TopFaceVertexIndexes[j];
                    Vector3 vertexPos = m_Vertices[_VertexIndex];
                    vertListPos[j] = vertexPos;
                }

                GameObject _Marker = m_GridMarkerPooler.GetPooledObject();

                m_ActiveGridMarker.Add(_Marker);

                TG_GridMarker _GridMarkerScript = _Marker.GetComponent<TG_GridMarker>();
                _GridMarkerScript.InitGridMarker(vertListPos, _TextureUVCoord, -1);
                _GridMarkerScript.ShowGridMarker(true);
                _GridMarkerScript.ChangeMarkerColor(m_ValidGridMarkerColor);
            }
        }

        private void ClearGridMarker()
        {
            if (m_ActiveGridMarker.Count > 0)
            {
                for (int i = 0; i < m_ActiveGridMarker.Count; i++)
                {
                    m_ActiveGridMarker[i].SetActive(false);
                }

                m_ActiveGridMarker.Clear();
            }
        }

        private void ChangeActiveGridMarkerColor(Color color)
        {
            for (int i = 0; i < m_ActiveGridMarker.Count; i++)
            {
                m_ActiveGridMarker[i].GetComponent<TG_GridMarker>().ChangeMarkerColor(color);
            }
        }
        #endregion

        #region SAVE/LOAD

        /// <summary>
        /// Copies the full editor state into mapData: map settings, cell records, raw mesh lists,
        /// the blend shader's arrays, placed objects and the theme name. ApplyMapChanges reads the
        /// same parts back.
        /// </summary>
        public void SaveGridData(TG_MapData mapData)
        {
            mapData.SaveMapSettingData(m_GridSize, m_MapWidthX, m_MapWidthZ);
            mapData.SaveGridData(m_GridDataList);
            mapData.SaveMeshData(m_Vertices, m_Triangles, m_UVList);
            mapData.SaveBlendShaderData(m_BlendShaderScript.GridMaskBlendArray, m_BlendShaderScript.GridMaskBlendUVForShader,
                m_BlendShaderScript.GridSideUVForShader, m_BlendShaderScript.GridTopUVForShader);
            mapData.SavePropsData(m_PlacedPropList);
            mapData.SaveAddEntitiesData(m_PlacedAddEntityList);
            mapData.SaveTextureData(m_CurrentMapThemeID);
        }

        /// <summary>
        /// Replaces the current map with a saved one. Cell flags are reset to available and
        /// walkable before placements load, because PlaceProp and PlaceAddEntity set them again
        /// from the footprints. Mesh, collider and shader are then rebuilt, and the saved theme is
        /// applied without the replacement prompt. An unknown theme name leaves the current theme
        /// unchanged.
        /// </summary>
        public void ApplyMapChanges(TG_MapData mapData)
        {
            m_MapWidthX = mapData.MapWidthX;
            m_MapWidthZ = mapData.MapWidthZ;
            m_GridSize = mapData.GridSize;

            // Copying into new List instances means later writes to these lists do not change
            // mapData's lists.
            m_GridDataList = new List<TG_GridData>(mapData.GridDataList);
            m_Vertices = new List<Vector3>(mapData.Vertices);
            m_Triangles = new List<int>(mapData.Triangles);
            m_UVList = new List<Vector2>(mapData.UVList);

            m_BlendShaderScript.GridMaskBlendArray = mapData.GridMaskBlendArray.ToArray();
            m_BlendShaderScript.GridMaskBlendUVForShader = mapData.GridBlendUVForShader.ToArray();
            m_BlendShaderScript.GridSideUVForShader = mapData.GridSideUVForShader.ToArray();
            m_BlendShaderScript.GridTopUVForShader = mapData.GridTopUVForShader.ToArray();

            ResetGridAvailability();
            ResetGridWalkability();

            LoadPropsPlacement(mapData.PlacedProps);
            LoadAddEntitiesPlacement(mapData.PlacedAddEntities);

            // Runs after the lists are swapped in, so mesh and collider match the loaded data.
            UpdateGridMesh();

            m_BlendShaderScript.UpdateShaderVariables(m_Material, m_MapWidthX, m_MapWidthZ, m_GridSize, m_GridDataList,
            m_SideGridPaints, m_TopGridPaints);

            TG_SO_ThemeData _ThemeData = m_ThemeDatabase.GetDataByName(mapData.TextureDataID);

            if (_ThemeData)
            {
                ChangeMapTheme(_ThemeData, false);
            }
        }

        private void ResetGridAvailability()
        {
            for (int i = 0; i < m_GridDataList.Count; i++)
            {
                m_GridDataList[i].IsAvailable = true;
            }
        }

        private void ResetGridWalkability()
        {
            for (int i = 0; i < m_GridDataList.Count; i++)
            {
                m_GridDataList[i].IsWalkable = true;
            }
        }

        /// <summary>
        /// The indexes come from footprints or the current selection and have to be valid cell
        /// indexes.
        /// </summary>
        private void ChangeGridAvailability(List<int> gridIndexList, bool status)
        {
            for (int i = 0; i < gridIndexList.Count; i++)
            {
                int _GridIndex = gridIndexList[i];
                m_GridDataList[_GridIndex].IsAvailable = status;
            }
        }

        /// <summary>
        /// Public counterpart of ChangeGridAvailability; placement and deletion here call both with
        /// the same cell lists.
        /// </summary>
        public void ChangeGridWalkability(List<int> gridIndexList, bool status)
        {
            for (int i = 0; i < gridIndexList.Count; i++)
            {
                int _GridIndex = gridIndexList[i];
                m_GridDataList[_GridIndex].IsWalkable = status;
            }
        }
        #endregion

        #region LOAD FOR PROPS/ADD ENTITIES
        /// <summary>
        /// Deactivates every placed prop and empties the list. Cell flags are not touched, so
        /// callers reset or rebuild them separately.
        /// </summary>
        private void ClearPropList()
        {
            for (int i = 0; i < m_PlacedPropList.Count; i++)
            {
                m_PlacedPropList[i].gameObject.SetActive(false);
            }

            m_PlacedPropList.Clear();
        }

        /// <summary>
        /// Re-creates props from saved records, looking each ID up in the props viewer. Unknown IDs
        /// are logged and skipped, and saved positions and rotations are applied as stored.
        /// </summary>
        private void LoadPropsPlacement(List<TG_PlacedPropsData> placedPropsData)
        {
            ClearPropList();

            for (int i = 0; i < placedPropsData.Count; i++)
            {
                TG_SO_ModelData _ModelData = m_PropsViewerManager.GetModelSOByID(placedPropsData[i].ID);

                if (_ModelData == null)
                {
                    Debug.LogWarning("CANNOT FIND : " + placedPropsData[i].ID);
                    continue;
                }

                PlaceProp(_ModelData.Prefab, _ModelData.ID, placedPropsData[i].PlacedGridIndex, placedPropsData[i].PropPosition, placedPropsData[i].PropRotation);
            }
        }

        private void ClearAddEntities()
        {
            for (int i = 0; i < m_PlacedAddEntityList.Count; i++)
            {
                m_PlacedAddEntityList[i].gameObject.SetActive(false);
            }

            m_PlacedAddEntityList.Clear();
        }

        /// <summary>
        /// Same as LoadPropsPlacement, for additional entities looked up in the entity viewer.
        /// </summary>
        private void LoadAddEntitiesPlacement(List<TG_PlacedAddEntityData> placedAddEntityData)
        {
            ClearAddEntities();
            for (int i = 0; i < placedAddEntityData.Count; i++)
            {
                TG_SO_ModelData _ModelData = m_AddEntityViewerManager.GetModelSOByID(placedAddEntityData[i].ID);

                if(_ModelData == null)
                {
                    Debug.LogWarning("CANNOT FIND : " + placedAddEntityData[i].ID);
                    continue;
                }

                PlaceAddEntity(_ModelData.Prefab, _ModelData.ID, placedAddEntityData[i].PlacedGridIndex, placedAddEntityData[i].AddEntityPos, placedAddEntityData[i].AddEntityRotation);
            }
        }
        #endregion

        #region MAP THEME
        /// <summary>
        /// Swaps the atlas and normal map on the material, retextures both paint selectors and
        /// records the theme name. With updateProps, it opens the confirmation dialog: confirming
        /// swaps placed objects for the new theme's equivalents and saves, while declining only
        /// saves. Without updateProps, nothing is saved here.
        /// </summary>
        public void ChangeMapTheme(TG_SO_ThemeData themeData, bool updateProps)
        {
            m_CurrentMapThemeID = themeData.ThemeName;
            m_BlendShaderScript.ChangeTexture(m_Material, themeData.TextureAtlas, themeData.NormalMap);

            m_SideGridPaints.UpdatePaintTexture(themeData.TextureAtlas);
            m_TopGridPaints.UpdatePaintTexture(themeData.TextureAtlas);

            if (updateProps)
            {
                System.Action _DuplicateAction = () =>
                {
                    UpdatePropsToMatchTheme(themeData);
                    UpdateAdditionalEntitiesToMatchTheme(themeData);

                    MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
                };

                System.Action _NoAction = () =>
                {
                    MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.SaveMapChanges();
                };

                MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(_DuplicateAction, true, _NoAction);
                MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText("Do you want to replace the objects to match selected theme?");
                MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
            }
        }

        /// <summary>
        /// Walks the list backwards because each replacement removes the old prop and appends a new
        /// one at the end, so unvisited entries keep their positions and new ones are not
        /// revisited. The prop's ID is looked up in each theme's model groups. The group name and
        /// index found pick the model at the same place in currentTheme, which is placed on the
        /// same cells with the stored pose.
        /// </summary>
        private void UpdatePropsToMatchTheme(TG_SO_ThemeData currentTheme)
        {
            Debug.Log("UpdatePropsToMatchTheme");
            for (int i = m_PlacedPropList.Count - 1; i >= 0; i--)
            {
                TG_PlacedProp _PlacedProp = m_PlacedPropList[i];

                for (int j = 0; j < m_ThemeDatabase.DataList.Count; j++)
                {
                    m_ThemeDatabase.GetDataByName(m_ThemeDatabase.DataList[j].ThemeName).GetModelDataGroupInfo(_PlacedProp.Data.ID, out string _Name, out int _Index);

                    if (_Name != string.Empty || _Index != -1)
                    {
                        TG_SO_ModelData _ModelData = currentTheme.GetModelData(_Name, _Index);

                        if (_ModelData)
                        {
                            // Passing false avoids a save per prop; the dialog action saves once
                            // after both lists are updated.
                            DeletePropsOnSelectedGrids(_PlacedProp.Data.PlacedGridIndex, false);
                            PlaceProp(_ModelData.Prefab, _ModelData.ID, _PlacedProp.Data.PlacedGridIndex, _PlacedProp.Data.PropPosition, _PlacedProp.Data.PropRotation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same replacement scheme as UpdatePropsToMatchTheme, applied to additional entities.
        /// </summary>
        private void UpdateAdditionalEntitiesToMatchTheme(TG_SO_ThemeData currentTheme)
        {
            Debug.Log("UpdateAdditionalEntitiesToMatchTheme");
            for (int i = m_PlacedAddEntityList.Count - 1; i >= 0; i--)
            {
                TG_PlacedAddEntity _PlacedAddEntity = m_PlacedAddEntityList[i];

                for (int j = 0; j < m_ThemeDatabase.DataList.Count; j++)
                {
                    TG_SO_ThemeData _ThemeData = m_ThemeDatabase.GetDataByName(m_ThemeDatabase.DataList[j].ThemeName);
                     _ThemeData.GetModelDataGroupInfo(_PlacedAddEntity.Data.ID, out string _Name, out int _Index);

                    if (_Name != string.Empty || _Index != -1)
                    {
                        TG_SO_ModelData _ModelData = currentTheme.GetModelData(_Name, _Index);

                        if (_ModelData)
                        {
                            DeleteAddEntityOnSelectedGrid(_PlacedAddEntity.Data.PlacedGridIndex, false);
                            PlaceAddEntity(_ModelData.Prefab, _ModelData.ID, _PlacedAddEntity.Data.PlacedGridIndex, _PlacedAddEntity.Data.AddEntityPos, _PlacedAddEntity.Data.AddEntityRotation);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
