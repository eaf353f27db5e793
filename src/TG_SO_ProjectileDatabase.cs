/*
 * Asset listing projectile prefabs beside a folder path string; the context-menu command removes
 * entries that are null or whose objects were destroyed, walking backwards so RemoveAt skips
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ProjectileDatabase", menuName = "Database/Projectile Database")]
public class TG_SO_ProjectileDatabase : ScriptableObject
{
    public string ProjectileDataFolderPath;

    public List<GameObject> m_ProjectileList;

    [ContextMenu("Clean Null Projectile Data")]
    public void CleanProjectileDatabase()
    {
        for (int i = (m_ProjectileList.Count - 1); i >= 0; i--)
        {
            if (m_ProjectileList[i] == null)
            {
                m_ProjectileList.RemoveAt(i);
            }
        }
    }
}
