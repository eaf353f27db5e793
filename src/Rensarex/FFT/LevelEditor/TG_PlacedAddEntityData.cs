/*
 * Serializable record of one placed additional entity: an ID string, the grid indexes it covers,
 * and its world position and rotation, each behind a plain get/set property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    [System.Serializable]
    public class TG_PlacedAddEntityData
    {
        [SerializeField] protected string m_ID;
        /// <summary>
        /// Null until assigned; TG_PlacedAddEntity.Init sets it to a copy of the caller's list.
        /// </summary>
        [SerializeField] protected List<int> m_PlacedGridIndex;
        [SerializeField] protected Vector3 m_AddEntityPos;
        /// <summary>
        /// Private, unlike the fields above, so subclasses reach rotation only through the
        /// property.
        /// </summary>
        [SerializeField] Quaternion m_AddEntityRotation;

        public string ID
        {
            get => m_ID;
            set => m_ID = value;
        }
        public List<int> PlacedGridIndex 
        {
            get => m_PlacedGridIndex;
            set => m_PlacedGridIndex = value;
        }

        public Vector3 AddEntityPos 
        {
            get => m_AddEntityPos;
            set => m_AddEntityPos = value;
        }

        public Quaternion AddEntityRotation 
        {
            get => m_AddEntityRotation;
            set => m_AddEntityRotation = value;
        }
    }
}
