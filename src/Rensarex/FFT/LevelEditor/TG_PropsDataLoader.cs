/*
 * Loads every TG_SO_ModelData from the propsdata asset bundle in StreamingAssets into a static
 * array once. Lookups by ID are served from that array, and the bundle can be released so it can
 * be loaded again.
 */
using System.IO;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_PropsDataLoader
    {
        private const string propsDataBundleName = "propsdata";

        private static TG_SO_ModelData[] m_PropSOList;
        private static bool m_IsPropsDataLoaded = false;
        private static AssetBundle m_LoadedPropsBundle;

        public static void LoadPropsData()
        {
            // Once the data is loaded, later calls do nothing; a failed load leaves the flag
            // false, so the next call retries.
            if (!m_IsPropsDataLoaded)
            {
                m_LoadedPropsBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, propsDataBundleName));
                if (m_LoadedPropsBundle == null)
                {
                    Debug.LogError("FAILED TO LOAD ASSET BUNDLE! (propsdata)");
                    m_IsPropsDataLoaded = false;
                }
                else
                {
                    Debug.Log("ASSET BUNDLE LOADED! (propsdata)");
                    m_IsPropsDataLoaded = true;
                    m_PropSOList = m_LoadedPropsBundle.LoadAllAssets<TG_SO_ModelData>();
                }
            }
        }

        public static void UnloadPropsData()
        {
            m_PropSOList = null;
            m_IsPropsDataLoaded = false;
            // Unload(true) also destroys the assets taken from the bundle. This call needs an
            // earlier successful load, or the bundle field is null.
            m_LoadedPropsBundle.Unload(true);
        }

        public static TG_SO_ModelData GetPropsSOByID(string id)
        {
            // Linear search that returns the first ID match; it returns null when nothing is
            // loaded or no ID matches.
            if (m_IsPropsDataLoaded)
                for (int i = 0; i < m_PropSOList.Length; i++)
                    if (m_PropSOList[i].ID == id)
                        return m_PropSOList[i];
            return null;
        }
    }
}
