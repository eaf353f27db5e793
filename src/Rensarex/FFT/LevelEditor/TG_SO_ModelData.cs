/*
 * Asset describing one model: an ID, a prefab and X/Z sizes that default to 1. The setters are
 * private, so values come from the inspector. TG_ModelViewerManager shows the ID as its label and
 * instantiates the prefab as its preview.
 */
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    [CreateAssetMenu(fileName = "ModelData", menuName = "Data/Level Editor/Model Data")]
    public class TG_SO_ModelData : ScriptableObject
    {
        [SerializeField] private string m_ID;
        [SerializeField] private GameObject m_Prefab;
        [SerializeField] private int m_SizeX = 1;
        [SerializeField] private int m_SizeZ = 1;

        public string ID { get => m_ID; private set => m_ID = value; }
        public GameObject Prefab { get => m_Prefab; private set => m_Prefab = value; }
        public int SizeX { get => m_SizeX; private set => m_SizeX = value; }
        public int SizeZ { get => m_SizeZ; private set => m_SizeZ = value; }
    }
}
