/*
 * Holds one grid cell's editable state for the level editor: its index, top and side paint
 * indexes, top paint rotation, availability and walkability flags. It also keeps lists of vertex
 * indexes for the top and for each of six faces. A cell can be built empty, from an index, or
 * copied from another cell; a copy takes the source's scalar values but shares all seven vertex
 * lists with it. The Get*TopVertexIndexes helpers read entries 1 and 2 of a face list, so that
 * list must hold at least three indexes.
 */
using System.Collections.Generic;
using UnityEngine;

using Sirenix.OdinInspector;

namespace Rensarex.FFT.LevelEditor
{
    [System.Serializable]
    public class TG_GridData 
    {
        [SerializeField] int m_GridIndex;

        [HideInInspector][SerializeField] int m_TopPaintIndex;
        [HideInInspector][SerializeField] int m_TopPaintRotation;
        [HideInInspector][SerializeField] int m_SidePaintIndex;

        /// <summary>
        /// New cells start available and walkable; the copy constructor takes the source's values
        /// instead.
        /// </summary>
        [HideInInspector][SerializeField] bool m_IsAvailable = true;
        [HideInInspector][SerializeField] bool m_IsWalkable = true;

        /// <summary>
        /// The lists start empty, so each Get*TopVertexIndexes helper throws
        /// ArgumentOutOfRangeException until its face list has at least three entries.
        /// </summary>
        [HideInInspector][SerializeField] List<int> m_TopVertexIndexes = new List<int>();
        [HideInInspector][SerializeField] List<int> m_TopFaceVertexIndexes = new List<int>();
        [HideInInspector][SerializeField] List<int> m_FrontFaceVertexIndexes = new List<int>();
        [HideInInspector][SerializeField] List<int> m_RightFaceVertexIndexes = new List<int>();
        [HideInInspector][SerializeField] List<int> m_BottomFaceVertexIndexes = new List<int>();
        [HideInInspector][SerializeField] List<int> m_BackFaceVertexIndexes = new List<int>();
        [HideInInspector][SerializeField] List<int> m_LeftFaceVertexIndexes = new List<int>();

        /// <summary>
        /// Constructor
        /// </summary>
        public TG_GridData() { }

        public TG_GridData(int index)
        {
            m_GridIndex = index;
        }

        /// <summary>
        /// The lists are assigned by reference, so adding or removing indexes through either cell
        /// changes both. A null source throws NullReferenceException.
        /// </summary>
        public TG_GridData(TG_GridData dataSource)
        {
            m_GridIndex = dataSource.GridIndex;
            m_IsAvailable = dataSource.m_IsAvailable;
            m_IsWalkable = dataSource.m_IsWalkable;
            m_TopPaintIndex = dataSource.m_TopPaintIndex;
            m_TopPaintRotation = dataSource.m_TopPaintRotation;
            m_SidePaintIndex = dataSource.m_SidePaintIndex;
            m_TopVertexIndexes = dataSource.TopVertexIndexes;
            m_TopFaceVertexIndexes= dataSource.TopFaceVertexIndexes;
            m_FrontFaceVertexIndexes = dataSource.FrontFaceVertexIndexes;
            m_RightFaceVertexIndexes= dataSource.RightFaceVertexIndexes;
            m_BottomFaceVertexIndexes = dataSource.BottomFaceVertexIndexes;
            m_BackFaceVertexIndexes = dataSource.BackFaceVertexIndexes;
            m_LeftFaceVertexIndexes = dataSource.LeftFaceVertexIndexes;
        }

        /// <summary>
        /// Property
        /// </summary>

        public int GridIndex => m_GridIndex;

        public bool IsAvailable
        {
            get => m_IsAvailable;
            set => m_IsAvailable = value;
        }

        public bool IsWalkable
        {
            get => m_IsWalkable;
            set => m_IsWalkable = value;
        }

        /// <summary>
        /// Get-only, but these return the live list, so callers can still change its contents.
        /// </summary>
        public List<int> TopVertexIndexes => m_TopVertexIndexes;
        public List<int> TopFaceVertexIndexes => m_TopFaceVertexIndexes;

        public List<int> FrontFaceVertexIndexes
        {
            get => m_FrontFaceVertexIndexes;
            set => m_FrontFaceVertexIndexes = value;
        }

        public List<int> RightFaceVertexIndexes
        {
            get => m_RightFaceVertexIndexes;
            set => m_RightFaceVertexIndexes = value;
        }

        public List<int> BottomFaceVertexIndexes
        {
            get => m_BottomFaceVertexIndexes;
            set => m_BottomFaceVertexIndexes = value;
        }

        public List<int> BackFaceVertexIndexes
        {
            get => m_BackFaceVertexIndexes;
            set => m_BackFaceVertexIndexes = value;            
        }

        public List<int> LeftFaceVertexIndexes
        {
            get => m_LeftFaceVertexIndexes;
            set => m_LeftFaceVertexIndexes = value;            
        }

        public int TopPaintIndex { get => m_TopPaintIndex; set => m_TopPaintIndex = value; }
        public int SidePaintIndex { get => m_SidePaintIndex; set => m_SidePaintIndex = value; }
        public int TopPaintRotation { get => m_TopPaintRotation; set => m_TopPaintRotation = value; }

        /// <summary>
        /// Function
        /// </summary>
        /// <returns></returns>

        public List<int> GetLeftTopVertexIndexes()
        {
            // Builds a new two-item list from entries 1 and 2 of the left face list, so changing
            // the result leaves the cell alone. For example, a left face list {8, 9, 12, 13} gives
            // {9, 12}.
            return new List<int>() { m_LeftFaceVertexIndexes[1], m_LeftFaceVertexIndexes[2] };
        }

        public List<int> GetRightTopVertexIndexes()
        {
            return new List<int>() {m_RightFaceVertexIndexes[1], m_RightFaceVertexIndexes[2]};
        }

        public List<int> GetFrontTopVertexIndexes()
        {
            return new List<int>() {m_FrontFaceVertexIndexes[1], m_FrontFaceVertexIndexes[2]};
        }

        public List<int> GetBackTopVertexIndexes()
        {
            return new List<int>() {m_BackFaceVertexIndexes[1], m_BackFaceVertexIndexes[2]};
        }
    }
}
