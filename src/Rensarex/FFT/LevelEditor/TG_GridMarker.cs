/*
 * Turns four corner points of a grid tile into a one-quad mesh raised a little above the tile. The
 * same mesh is the visible marker and the MeshCollider's shape. Awake creates the mesh and caches
 * the components, so it has to run before InitGridMarker. InitGridMarker fills the mesh, chooses
 * the material and hides the marker. The triangle split follows the one corner whose height
 * differs, and ShowGridMarker and ChangeMarkerColor later toggle and recolour the marker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class TG_GridMarker : MonoBehaviour
    {
        [SerializeField] private float m_VerticalOffset = 0.01f;

        [SerializeField] private Material m_TexturedMat;
        [SerializeField] private Material m_PlainMat;

        private List<Vector3> m_Vertices = new List<Vector3>();
        private List<int> m_Triangles = new List<int>();

        private MeshFilter m_MeshFilter;
        private MeshRenderer m_MeshRenderer;
        private MeshCollider m_MeshCollider;
        private Mesh m_Mesh;

        /// <summary>
        /// Stays -1 unless InitGridMarker receives a grid index.
        /// </summary>
        private int m_AtGridIndex = -1;

        public int AtGridIndex { get => m_AtGridIndex; private set => m_AtGridIndex = value; }

        private void Awake()
        {
            // components
            m_MeshFilter = GetComponent<MeshFilter>();
            m_MeshRenderer = GetComponent<MeshRenderer>();
            m_MeshCollider = GetComponent<MeshCollider>();

            // mesh
            m_Mesh = new Mesh();
            m_Mesh.name = "GridMarker";
            m_MeshFilter.mesh = m_Mesh;
        }

        /// <summary>
        /// Expects exactly four corners in order around the quad, since the triangle indices only
        /// reach 0 to 3. Passing uvCoord switches to the textured material.
        /// </summary>
        public void InitGridMarker(Vector3[] vertices, Vector2[] uvCoord = null, int atGridIndex = -1)
        {
            // set material
            if (uvCoord == null)
                m_MeshRenderer.material = m_PlainMat;
            else
                m_MeshRenderer.material = m_TexturedMat;

            // offset y 
            for (int i = 0; i < vertices.Length; i++)
            {
                // Writes into the caller's array elements, so the passed vertices come back
                // already raised.
                vertices[i].y += m_VerticalOffset;
            }

            // copy vertices list
            m_Vertices = new List<Vector3>(vertices);

            // calculate tris 
            m_Triangles = new List<int>(GetCalculatedTris());

            // assign to mesh
            m_Mesh.vertices = m_Vertices.ToArray();
            m_Mesh.triangles = m_Triangles.ToArray();
            m_Mesh.uv = uvCoord;

            // Runs after the triangles are set because normals are derived from them.
            m_Mesh.RecalculateNormals();

            // update mesh collider
            m_MeshCollider.sharedMesh = m_Mesh;

            // init grid index
            AtGridIndex = atGridIndex;

            // hide marker at start
            gameObject.SetActive(false);
        }

        public void ShowGridMarker(bool show)
        {
            gameObject.SetActive(show);
        }

        public void ChangeMarkerColor(Color color)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // colour change stays on this marker.
            m_MeshRenderer.material.color = color;
        }

        private int[] GetCalculatedTris()
        {
            float[] heights = new float[]
            {
                TG_GridHelper.GetVertexHeight(m_Vertices, 0),
                TG_GridHelper.GetVertexHeight(m_Vertices, 1),
                TG_GridHelper.GetVertexHeight(m_Vertices, 2),
                TG_GridHelper.GetVertexHeight(m_Vertices, 3)
            };

            // The diagonal joins the two neighbours of the odd corner d, so d sits alone in one
            // triangle; with d = 2 the triangles are (2, 3, 1) and (1, 3, 0).
            int differentVertexIndex = TG_GridHelper.GetDifferentVertexIndex(heights);
            return new int[]
            {
                differentVertexIndex,
                (differentVertexIndex + 1) % heights.Length,
                (differentVertexIndex + 3) % heights.Length,

                (differentVertexIndex + 3) % heights.Length,
                (differentVertexIndex + 1) % heights.Length,
                (differentVertexIndex + 2) % heights.Length,
            };
        }
    }
}
