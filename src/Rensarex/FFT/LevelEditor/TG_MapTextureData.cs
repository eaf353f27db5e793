/*
 * Serializable pairing of a texture ID with an atlas texture and a normal map. The constructor
 * sets all three once, and the properties expose them with private setters. The type is marked
 * obsolete, pointing callers to TG_SO_ThemeData.
 */
using UnityEngine;


namespace Rensarex.FFT.LevelEditor
{
    [System.Obsolete("Use TG_SO_ThemeData Instead")]
    [System.Serializable]
    public class TG_MapTextureData 
    {
        [SerializeField] string m_TextureID;

        [SerializeField] Texture m_TextureAtlas;
        [SerializeField] Texture m_NormalMap;

        public TG_MapTextureData(string m_TextureID, Texture m_TextureAtlas, Texture m_NormalMap)
        {
            // The parameters share the field names, so this. is needed to assign the fields rather
            // than the parameters themselves.
            this.m_TextureID = m_TextureID;
            this.m_TextureAtlas = m_TextureAtlas;
            this.m_NormalMap = m_NormalMap;
        }

        /// <summary>
        /// Property
        /// </summary>
        public string TextureID
        {
            get { return m_TextureID; } 
            private set { m_TextureID = value; }
        }
        public Texture TextureAtlas
        {
            get { return m_TextureAtlas; } 
            private set { m_TextureAtlas = value; }
        }

        public Texture NormalMap  
        {
            get { return m_NormalMap; } 
            private set { m_NormalMap = value; }
        }
    }

}
