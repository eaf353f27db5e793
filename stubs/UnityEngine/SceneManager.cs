// Stand-in for UnityEngine.SceneManagement (Unity engine core): scenes are built by the host when loaded; single-mode loads take effect at the next frame start.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene>
	{
		internal int m_Handle;
		internal static readonly Scene DontDestroyScene = new Scene { m_Handle = -1 };
		internal static readonly List<string> s_Names = new List<string> { "", "DontDestroyOnLoad" };
		internal static readonly HashSet<int> s_Loaded = new HashSet<int>();
		public int handle => m_Handle;
		public string name => m_Handle == -1 ? "DontDestroyOnLoad" : m_Handle > 0 && m_Handle < s_Names.Count ? s_Names[m_Handle] : null;
		public int buildIndex => m_Handle <= 0 ? -1 : SceneManager.BuildIndex(name);
		public bool isLoaded => m_Handle == -1 || s_Loaded.Contains(m_Handle);
		public bool IsValid() => m_Handle != 0;
		public GameObject[] GetRootGameObjects()
		{
			int h = m_Handle;
			return Engine.LiveGameObjects().Where(g => g.transform.parent == null && g.m_Scene.m_Handle == h).ToArray();
		}
		internal static int RootIndex(Transform t) => Array.IndexOf(t.gameObject.m_Scene.GetRootGameObjects(), t.gameObject);
		public bool Equals(Scene other) => m_Handle == other.m_Handle;
		public override bool Equals(object o) => o is Scene s && s.m_Handle == m_Handle;
		public override int GetHashCode() => m_Handle;
		public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
		public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
	}

	public static class SceneManager
	{
		static Scene s_Active;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		/// Scene names in build order (host-settable) for build indices and LoadScene(int).
		public static readonly List<string> BuildScenes = new List<string>();

		internal static int BuildIndex(string name) => BuildScenes.IndexOf(name);
		public static Scene GetActiveScene() => s_Active;
		public static Scene GetSceneByName(string name)
		{
			int i = Scene.s_Names.LastIndexOf(name);
			// Gives a valid scene for any name ever loaded in this stub, unlike Unity, which
			// returns an invalid scene for one that is not loaded.
			return i > 1 ? new Scene { m_Handle = i } : default;
		}

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		/// <summary>
		/// The mode is ignored here, so an additive load still replaces the scene, unlike Unity.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.s_PendingScene = sceneName; }
		public static void LoadScene(int sceneBuildIndex) => LoadScene(BuildScenes[sceneBuildIndex]);

		internal static Scene BeginLoad(string name)
		{
			Scene.s_Loaded.Remove(s_Active.m_Handle);
			Scene.s_Names.Add(name);
			s_Active = new Scene { m_Handle = Scene.s_Names.Count - 1 };
			return s_Active;
		}
		internal static void EndLoad(Scene scene)
		{
			Scene.s_Loaded.Add(scene.m_Handle);
			sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;
		public bool isDone => m_Done;
		internal void Complete() => m_Done = true;
	}
}
