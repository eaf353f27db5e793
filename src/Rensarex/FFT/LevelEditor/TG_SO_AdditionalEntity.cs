/*
 * Asset that pairs an ID string with a prefab, created from the Data/Level Editor menu. The
 * setters are private, so values are set in the inspector.
 */
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    [CreateAssetMenu(fileName = "AdditionalEntity", menuName = "Data/Level Editor/Additional Entity")]
    public class TG_SO_AdditionalEntity : ScriptableObject
    {
        [SerializeField] private string m_AddEntityID;
        [SerializeField] private GameObject m_EntityPrefab;

        public string AddEntityID { get => m_AddEntityID; private set => m_AddEntityID = value; }
        public GameObject EntityPrefab { get => m_EntityPrefab; private set => m_EntityPrefab = value; }
    }
}
