// Stand-in for UnityEngine.Application (Unity engine core): version, data paths under one root folder (env UNITY_PLAYER_ROOT, default "player" beside the program), Quit flag, OpenURL log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{

	public static class Application
	{
		static string s_Version;
		internal static bool s_QuitRequested;
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string version { get => s_Version ?? Environment.GetEnvironmentVariable("TG_APP_VERSION") ?? "1.0.0"; set => s_Version = value; }
		public static string RootFolder
		{
			get
			{
				string r = Environment.GetEnvironmentVariable("UNITY_PLAYER_ROOT");
				return string.IsNullOrEmpty(r) ? Path.Combine(AppContext.BaseDirectory, "player") : Path.GetFullPath(r);
			}
		}
		static string Dir(string sub) { string d = Path.Combine(RootFolder, sub); Directory.CreateDirectory(d); return d.Replace('\\', '/'); }
		public static string dataPath => Dir("Data");
		public static string persistentDataPath => Dir("PersistentData");
		public static string streamingAssetsPath => Dir(Path.Combine("Data", "StreamingAssets"));

		public static void Quit() => Quit(0);
		public static void Quit(int exitCode)
		{
			// Unlike Unity, which closes the player, this only records the request once, and the
			// exit code is dropped.
			if (s_QuitRequested) return;
			s_QuitRequested = true;
		}
		public static void OpenURL(string url) { OpenedURLs.Add(url); Console.Out.WriteLine("OpenURL: " + url); }
	}
}
