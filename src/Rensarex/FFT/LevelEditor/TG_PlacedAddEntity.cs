/*
 * MonoBehaviour for an additional entity placed in the editor. It holds a TG_PlacedAddEntityData
 * record of the entity's ID, occupied grid indexes, position and rotation, which
 * TG_MapData.SaveAddEntitiesData collects. Init replaces the whole record, and IsAtGridIndex scans
 * the occupied indexes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_PlacedAddEntity : MonoBehaviour
    {
        /// <summary>
        /// Created up front, but its PlacedGridIndex stays null until Init, so IsAtGridIndex throws
        /// before then.
        /// </summary>
        TG_PlacedAddEntityData m_Data = new TG_PlacedAddEntityData();

        /// <summary>
        /// Set in the inspector and not stored in the data record.
        /// </summary>
        [SerializeField] bool m_IsWalkable;

        public TG_PlacedAddEntityData Data
        {
            get => m_Data;
        }

        public bool IsWalkable => m_IsWalkable;

        public void Init(string ID, List<int> gridIndex, Vector3 pos, Quaternion rotation)
        {
            m_Data = new TG_PlacedAddEntityData();

            m_Data.ID = ID;
            // Copied, so later changes to the caller's list don't alter this entity's indexes.
            m_Data.PlacedGridIndex = new List<int>(gridIndex);
            m_Data.AddEntityPos = pos;
            m_Data.AddEntityRotation = rotation;
        }

        public List<int> GetPlacedGridIndexes()
        {
            return m_Data.PlacedGridIndex;
        }

        public bool IsAtGridIndex(int gridIndex)
        {
            for (int i = 0; i < Data.PlacedGridIndex.Count; i++)
            {
                if(Data.PlacedGridIndex[i] == gridIndex)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
