/*
 * Theme asset holding a name, a texture atlas, a normal map and models sorted into named groups.
 * Models correspond across themes by group name and position in the group. GetModelDataGroupInfo
 * turns a model ID into that pair, and GetModelData turns the pair back into this theme's entry,
 * or null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    [CreateAssetMenu(fileName = "ThemeData", menuName = "Data/Level Editor/Theme Data")]
    public class TG_SO_ThemeData : ScriptableObject
    {
        [System.Serializable]
        public class TG_ModelDataGroup
        {
            [SerializeField] private string m_GroupName;
            [SerializeField] private List<TG_SO_ModelData> m_ModelDataList = new List<TG_SO_ModelData>();

            public string GroupName { get => m_GroupName; private set => m_GroupName = value; }
            public List<TG_SO_ModelData> ModelDataList { get => m_ModelDataList; private set => m_ModelDataList = value; }
        }

        [SerializeField] private string m_ThemeName;
        [SerializeField] private Texture m_TextureAtlas;
        [SerializeField] private Texture m_NormalMap;

        [Header("Models")]
        [SerializeField] private List<TG_ModelDataGroup> m_ModelDataGroupList = new List<TG_ModelDataGroup>();

        public string ThemeName { get => m_ThemeName; private set => m_ThemeName = value; }
        public Texture TextureAtlas { get => m_TextureAtlas; private set => m_TextureAtlas = value; }
        public Texture NormalMap { get => m_NormalMap; private set => m_NormalMap = value; }
        public List<TG_ModelDataGroup> ModelDataGroupList { get => m_ModelDataGroupList; private set => m_ModelDataGroupList = value; }

        // Finds which group (and position in it) a model belongs to, so a model can be swapped for its counterpart in another theme
        public void GetModelDataGroupInfo(string modelId, out string groupName, out int index)
        {
            for (int i = 0; i < m_ModelDataGroupList.Count; i++)
            {
                List<TG_SO_ModelData> modelDataList = m_ModelDataGroupList[i].ModelDataList;
                for (int j = 0; j < modelDataList.Count; j++)
                {
                    // Null entries are skipped. Groups and entries are scanned in list order, so
                    // the first match wins if an ID appears twice.
                    if (modelDataList[j] && modelDataList[j].ID == modelId)
                    {
                        groupName = m_ModelDataGroupList[i].GroupName;
                        index = j;
                        return;
                    }
                }
            }

            // When nothing is found, index -1 makes a later GetModelData call return null.
            groupName = string.Empty;
            index = -1;
        }

        public TG_SO_ModelData GetModelData(string groupName, int index)
        {
            for (int i = 0; i < m_ModelDataGroupList.Count; i++)
            {
                TG_ModelDataGroup group = m_ModelDataGroupList[i];
                // If several groups share a name, the first one long enough for the index wins; a
                // group that is too short is passed over.
                if (group.GroupName == groupName && index >= 0 && index < group.ModelDataList.Count)
                {
                    return group.ModelDataList[index];
                }
            }

            // Also null when no group has the given name.
            return null;
        }
    }
}
