/*
 * MonoBehaviour that tags a placed prop with a TG_PlacedPropsData record of its ID, occupied grid
 * indexes, position and rotation; TG_MapData.SavePropsData gathers these records. Init must run
 * first: until then Data is null, and GetPlacedGridIndexes and IsAtGridIndex throw
 * NullReferenceException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_PlacedProp : MonoBehaviour
    {
        TG_PlacedPropsData m_Data;

        /// <summary>
        /// Property
        /// </summary>
        /// <returns></returns>
        public TG_PlacedPropsData Data => m_Data;

        /// <summary>
        /// Function
        /// </summary>
        /// <param name="propID"></param>
        /// <param name="gridIndexes"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        public void Init(string propID, List<int> gridIndexes, Vector3 position, Quaternion rotation) 
        {
            // Each call makes a new record, so a record already saved into a TG_MapData keeps its
            // old values.
            m_Data = new TG_PlacedPropsData();

            m_Data.ID = propID;
            // Copied, so later changes to the caller's list don't change the prop's indexes.
            m_Data.PlacedGridIndex = new List<int>(gridIndexes);
            m_Data.PropPosition = position;
            m_Data.PropRotation = rotation;
        }

        public List<int> GetPlacedGridIndexes()
        {
            return m_Data.PlacedGridIndex;
        }

        public bool IsAtGridIndex(int gridIndex)
        {

            // Linear scan. For a prop covering indexes {4, 5}, IsAtGridIndex(5) returns true and
            // IsAtGridIndex(6) returns false.
            for(int i = 0; i < Data.PlacedGridIndex.Count; i++)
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
