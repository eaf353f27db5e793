// Stand-in for Steamworks.NET (Steam client API): stats and achievements kept in a file under the player root folder and logged; no DLC is ever installed unless a test's own call says so.
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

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
        // Kept in one file in the player folder, read at each call (the folder may change between starts).
        private class Saved
        {
            public Dictionary<string, int> Stats = new Dictionary<string, int>();
            public HashSet<string> Achievements = new HashSet<string>();
        }
        private static string FilePath => Path.Combine(UnityEngine.Application.RootFolder, "SteamUserStats.json");
        private static Saved Read() => File.Exists(FilePath) ? JsonConvert.DeserializeObject<Saved>(File.ReadAllText(FilePath)) : new Saved();
        private static bool Write(Saved saved, string log)
        {
            Directory.CreateDirectory(UnityEngine.Application.RootFolder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(saved, Formatting.Indented));
            if (log != null) UnityEngine.Debug.Log("[Steam] " + log);
            return true;
        }

        public static int StoreCount { get; private set; }
        public static IReadOnlyCollection<string> UnlockedAchievements => Read().Achievements;

        public static bool GetStat(string pchName, out int pData)
        {
            // Unlike Steam, which returns false for a stat name it does not know, any name
            // succeeds while the client is up, an unknown one giving 0.
            Read().Stats.TryGetValue(pchName, out pData);
            return SteamManager.Initialized;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamManager.Initialized) return false;
            Saved saved = Read();
            saved.Stats[pchName] = nData;
            return Write(saved, "stat " + pchName + " = " + nData + " stored");
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = Read().Achievements.Contains(pchName);
            return SteamManager.Initialized;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            Saved saved = Read();
            saved.Achievements.Add(pchName);
            return Write(saved, "achievement " + pchName + " set");
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            Saved saved = Read();
            saved.Achievements.Remove(pchName);
            return Write(saved, null);
        }

        public static bool StoreStats()
        {
            if (!SteamManager.Initialized) return false;
            // Unlike Steam, where SetStat and SetAchievement change only local values until
            // StoreStats uploads them, here those calls already wrote the file, so this only
            // counts calls.
            StoreCount++;
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamManager.Initialized) return false;
            Saved saved = Read();
            saved.Stats.Clear();
            if (bAchievementsToo) saved.Achievements.Clear();
            return Write(saved, null);
        }
    }
}
