// Stand-in for Steamworks.NET (Steam client API): stats and achievements kept in memory; no DLC is ever installed unless a test's own call says so.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace Steamworks
{
    public struct AppId_t : System.IEquatable<AppId_t>
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
        public static explicit operator uint(AppId_t that) { return that.m_AppId; }
        public bool Equals(AppId_t other) { return m_AppId == other.m_AppId; }
        public override bool Equals(object other) { return other is AppId_t a && Equals(a); }
        public override int GetHashCode() { return m_AppId.GetHashCode(); }
        public override string ToString() { return m_AppId.ToString(); }
    }

    public static class SteamApps
    {
        private static readonly HashSet<uint> s_InstalledDlc = new HashSet<uint>();

        public static bool BIsDlcInstalled(AppId_t appID) { return s_InstalledDlc.Contains(appID.m_AppId); }

        // Only tests (InternalsVisibleTo) may mark a DLC installed.
        internal static void SetDlcInstalledForTest(AppId_t appID, bool installed)
        {
            if (installed) s_InstalledDlc.Add(appID.m_AppId); else s_InstalledDlc.Remove(appID.m_AppId);
        }
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> s_IntStats = new Dictionary<string, int>();
        private static readonly HashSet<string> s_Achievements = new HashSet<string>();

        public static int StoreCount { get; private set; }
        public static IReadOnlyCollection<string> UnlockedAchievements => s_Achievements;

        public static bool GetStat(string pchName, out int pData)
        {
            s_IntStats.TryGetValue(pchName, out pData);
            return SteamManager.Initialized;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamManager.Initialized) return false;
            s_IntStats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_Achievements.Contains(pchName);
            return SteamManager.Initialized;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            s_Achievements.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            s_Achievements.Remove(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            if (!SteamManager.Initialized) return false;
            StoreCount++;
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamManager.Initialized) return false;
            s_IntStats.Clear();
            if (bAchievementsToo) s_Achievements.Clear();
            return true;
        }
    }
}
