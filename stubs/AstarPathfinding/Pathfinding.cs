// Stand-in for the A* Pathfinding Project (namespace Pathfinding, global AstarPath): one grid graph whose nodes the game marks
// walkable or not, and real A* searches over it (8 neighbours, no corner cutting), computed at once when a path is started.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
    private static AstarPath s_Active;

    public AstarData data = new AstarData();

    // The scene's pathfinder; made on first use when the scene has none.
    public static AstarPath active
    {
        get
        {
            if (s_Active == null) s_Active = new GameObject("A*").AddComponent<AstarPath>();
            return s_Active;
        }
    }

    protected virtual void Awake() { s_Active = this; }

    protected virtual void OnDestroy() { if (s_Active == this) s_Active = null; }

    // Nearest node of the grid to a point, walkable or not.
    public NNInfo GetNearest(Vector3 position) { return new NNInfo(data.gridGraph.GetNearest(position, false, -1)); }

    /// <summary>
    /// The path is searched and its callback run before StartPath returns, while the library queues
    /// the path and calls back from a later update; pushToFront is ignored here.
    /// </summary>
    public static void StartPath(Path path, bool pushToFront = false) { path.Calculate(active.data.gridGraph); }

    // Paths are found as they start, so a started one is already done.
    public static void BlockUntilCalculated(Path path) { }
}

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public struct Int3
    {
        public const int Precision = 1000;
        public int x, y, z;

        public Int3(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }

        public static explicit operator Int3(Vector3 v)
        {
            return new Int3((int)Math.Round(v.x * Precision), (int)Math.Round(v.y * Precision), (int)Math.Round(v.z * Precision));
        }

        public static explicit operator Vector3(Int3 i) { return new Vector3(i.x / (float)Precision, i.y / (float)Precision, i.z / (float)Precision); }
    }

    public class AstarData
    {
        public GridGraph gridGraph = new GridGraph();
    }

    public struct NNInfo
    {
        public readonly GraphNode node;
        public NNInfo(GraphNode node) { this.node = node; }
        /// <summary>
        /// Gives the node's centre, while the library gives the closest point on the node to the
        /// queried position.
        /// </summary>
        public Vector3 position => node != null ? (Vector3)node.position : Vector3.zero;
    }

    public abstract class GraphNode
    {
        private bool m_Walkable = true;
        internal GridGraph Graph;
        internal int Index;

        public Int3 position;

        public bool Walkable
        {
            get { return m_Walkable; }
            // Here areas are rebuilt on the next read and neighbours follow walkability at once,
            // while the library expects such changes inside a graph update, with grid connections
            // recalculated afterwards.
            set { if (m_Walkable != value) { m_Walkable = value; Graph?.InvalidateAreas(); } }
        }

        // Connected region id (0 for unwalkable nodes).
        public uint Area => Graph != null ? Graph.AreaOf(Index) : 0u;
    }

    public class GridNode : GraphNode
    {
        public int XCoordinateInGrid { get; internal set; }
        public int ZCoordinateInGrid { get; internal set; }
        public int NodeInGridIndex => Index;
    }

    public class GridGraph
    {
        public int Width;
        public int Depth;
        public float nodeSize = 1f;
        public Vector3 center;
        /// <summary>
        /// Kept but never read by Scan, while the library's scan turns that many rings of nodes
        /// next to obstacles unwalkable.
        /// </summary>
        public int erodeIterations;
        public GridNode[] nodes = new GridNode[0];

        private uint[] m_Areas;

        public void SetDimensions(int width, int depth, float nodeSize)
        {
            Width = width;
            Depth = depth;
            this.nodeSize = nodeSize;
        }

        // Builds the nodes; with no colliders to test against every node starts walkable.
        public void Scan()
        {
            nodes = new GridNode[Math.Max(0, Width) * Math.Max(0, Depth)];
            for (int z = 0; z < Depth; z++)
                for (int x = 0; x < Width; x++)
                {
                    int i = z * Width + x;
                    nodes[i] = new GridNode { Graph = this, Index = i, XCoordinateInGrid = x, ZCoordinateInGrid = z, position = (Int3)NodeWorldPosition(x, z) };
                }
            m_Areas = null;
        }

        private Vector3 NodeWorldPosition(int x, int z)
        {
            return new Vector3(center.x + (x + 0.5f - Width * 0.5f) * nodeSize, center.y, center.z + (z + 0.5f - Depth * 0.5f) * nodeSize);
        }

        internal void InvalidateAreas() { m_Areas = null; }

        internal uint AreaOf(int index)
        {
            if (m_Areas == null || m_Areas.Length != nodes.Length) ComputeAreas();
            return m_Areas[index];
        }

        private void ComputeAreas()
        {
            m_Areas = new uint[nodes.Length];
            uint next = 1;
            var stack = new Stack<int>();
            var neighbours = new List<int>(8);
            for (int s = 0; s < nodes.Length; s++)
            {
                if (m_Areas[s] != 0 || !nodes[s].Walkable) continue;
                m_Areas[s] = next;
                stack.Push(s);
                while (stack.Count > 0)
                {
                    int c = stack.Pop();
                    Neighbours(c, neighbours);
                    foreach (int n in neighbours)
                        if (m_Areas[n] == 0) { m_Areas[n] = next; stack.Push(n); }
                }
                next++;
            }
        }

        // Walkable neighbours of a node: 4 straight, plus diagonals whose two straight sides are walkable.
        internal void Neighbours(int index, List<int> result)
        {
            result.Clear();
            int x = index % Width, z = index / Width;
            bool Ok(int nx, int nz) => nx >= 0 && nz >= 0 && nx < Width && nz < Depth && nodes[nz * Width + nx].Walkable;
            bool l = Ok(x - 1, z), r = Ok(x + 1, z), d = Ok(x, z - 1), u = Ok(x, z + 1);
            if (l) result.Add(index - 1);
            if (r) result.Add(index + 1);
            if (d) result.Add(index - Width);
            if (u) result.Add(index + Width);
            if (l && d && Ok(x - 1, z - 1)) result.Add(index - Width - 1);
            if (r && d && Ok(x + 1, z - 1)) result.Add(index - Width + 1);
            if (l && u && Ok(x - 1, z + 1)) result.Add(index + Width - 1);
            if (r && u && Ok(x + 1, z + 1)) result.Add(index + Width + 1);
        }

        // Nearest node to a point; optionally only walkable ones, optionally only in one area.
        internal GridNode GetNearest(Vector3 position, bool walkableOnly, long area)
        {
            if (nodes.Length == 0 || nodeSize <= 0f) return null;
            float fx = (position.x - center.x) / nodeSize + Width * 0.5f - 0.5f;
            float fz = (position.z - center.z) / nodeSize + Depth * 0.5f - 0.5f;
            int cx = Math.Clamp((int)Math.Round(fx), 0, Width - 1);
            int cz = Math.Clamp((int)Math.Round(fz), 0, Depth - 1);
            bool Accept(GridNode n) => (!walkableOnly || n.Walkable) && (area < 0 || n.Area == area);
            var home = nodes[cz * Width + cx];
            if (Accept(home)) return home;
            GridNode best = null;
            float bestDist = float.MaxValue;
            int maxRing = Math.Max(Width, Depth);
            for (int ring = 1; ring <= maxRing; ring++)
            {
                for (int z = cz - ring; z <= cz + ring; z++)
                    for (int x = cx - ring; x <= cx + ring; x++)
                    {
                        if (Math.Abs(x - cx) != ring && Math.Abs(z - cz) != ring) continue;
                        if (x < 0 || z < 0 || x >= Width || z >= Depth) continue;
                        var n = nodes[z * Width + x];
                        if (!Accept(n)) continue;
                        float dx = (x - fx), dz = (z - fz);
                        float dist = dx * dx + dz * dz;
                        if (dist < bestDist) { bestDist = dist; best = n; }
                    }
                // nodes farther out in later rings are at least (ring) cells away
                if (best != null && bestDist <= ring * ring) break;
            }
            return best;
        }

        internal List<GridNode> FindPath(GridNode start, GridNode end)
        {
            int count = nodes.Length;
            var g = new float[count];
            var parent = new int[count];
            var closed = new bool[count];
            for (int i = 0; i < count; i++) { g[i] = float.PositiveInfinity; parent[i] = -1; }
            int ex = end.XCoordinateInGrid, ez = end.ZCoordinateInGrid;
            float H(int i)
            {
                int dx = Math.Abs(i % Width - ex), dz = Math.Abs(i / Width - ez);
                return (Math.Max(dx, dz) - Math.Min(dx, dz) + Math.Min(dx, dz) * 1.41421356f) * nodeSize;
            }
            var open = new PriorityQueue<int, float>();
            var neighbours = new List<int>(8);
            g[start.Index] = 0f;
            open.Enqueue(start.Index, H(start.Index));
            while (open.Count > 0)
            {
                int c = open.Dequeue();
                if (closed[c]) continue;
                closed[c] = true;
                if (c == end.Index) break;
                Neighbours(c, neighbours);
                foreach (int n in neighbours)
                {
                    if (closed[n]) continue;
                    bool diagonal = (n % Width != c % Width) && (n / Width != c / Width);
                    float cost = g[c] + (diagonal ? 1.41421356f : 1f) * nodeSize;
                    if (cost < g[n]) { g[n] = cost; parent[n] = c; open.Enqueue(n, cost + H(n)); }
                }
            }
            if (!closed[end.Index]) return null;
            var path = new List<GridNode>();
            for (int i = end.Index; i != -1; i = parent[i]) path.Add(nodes[i]);
            path.Reverse();
            return path;
        }
    }

    public abstract class Path
    {
        private bool m_Done;

        public List<Vector3> vectorPath = new List<Vector3>();
        public List<GraphNode> path = new List<GraphNode>();
        public bool error;
        public string errorLog = "";
        public OnPathDelegate callback;

        public bool IsDone() { return m_Done; }

        internal abstract void Search(GridGraph graph);

        internal void Calculate(GridGraph graph)
        {
            vectorPath.Clear();
            path.Clear();
            error = false;
            errorLog = "";
            Search(graph);
            m_Done = true;
            callback?.Invoke(this);
        }

        protected void Fail(string message) { error = true; errorLog = message; }

        public IEnumerator WaitForPath()
        {
            while (!m_Done) yield return null;
        }

        public float GetTotalLength()
        {
            if (error || vectorPath == null) return float.PositiveInfinity;
            float total = 0f;
            for (int i = 1; i < vectorPath.Count; i++) total += Vector3.Distance(vectorPath[i - 1], vectorPath[i]);
            return total;
        }
    }

    public class ABPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;
        public GraphNode startNode;
        public GraphNode endNode;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            return new ABPath { startPoint = start, endPoint = end, callback = callback };
        }

        // Start snaps to the nearest walkable node; the end to the nearest walkable node reachable from it.
        internal override void Search(GridGraph graph)
        {
            var start = graph.GetNearest(startPoint, true, -1);
            if (start == null) { Fail("Couldn't find a walkable node close to the start point"); return; }
            var end = graph.GetNearest(endPoint, true, start.Area);
            if (end == null) { Fail("Couldn't find a walkable node close to the end point"); return; }
            startNode = start;
            endNode = end;
            var nodes = graph.FindPath(start, end);
            if (nodes == null) { Fail("Searched all reachable nodes, but could not find the target"); return; }
            foreach (var n in nodes) { path.Add(n); vectorPath.Add((Vector3)n.position); }
        }
    }

    public static class PathUtilities
    {
        public static bool IsPathPossible(GraphNode node1, GraphNode node2)
        {
            return node1 != null && node2 != null && node1.Walkable && node2.Walkable && node1.Area == node2.Area;
        }
    }
}
