using UnityEngine;

/// <summary>
/// Knows the last game version whose save data the current build still reads as is.
/// </summary>
[CreateAssetMenu(fileName = "VersionControl", menuName = "Data/VersionControl")]
public class TG_SO_VersionControl : ScriptableObject
{
    [SerializeField] private string m_LastStableVersion = "";

    public string LastStableVersion { get => m_LastStableVersion; set => m_LastStableVersion = value; }

    /// <summary>True when a save of this version needs no confirmation to load.</summary>
    public bool CheckGamedataVersion(string saveVersion)
    {
        if (string.IsNullOrEmpty(saveVersion))
            return false;
        return TG_SaveDataManager.CompareVersion(saveVersion, m_LastStableVersion);
    }
}
