// Stand-in for Steamworks.NET's SteamManager helper component: reports the (stand-in) Steam client as up.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static bool s_ClientUp = true;

    public static bool Initialized => s_ClientUp;

    // Only tests (InternalsVisibleTo) may take the client down.
    internal static void SetClientUpForTest(bool up) { s_ClientUp = up; }
}
