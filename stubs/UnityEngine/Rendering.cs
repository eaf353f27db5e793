// Stand-in for Unity's renderer, camera, screen, canvas, animation, particle and audio components (Unity engine core): they hold their values; drawing and sound are no-ops.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
	public enum CursorMode { Auto = 0, ForceSoftware = 1 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_All = new List<Camera>();
		public Camera() { s_All.Add(this); }
		internal override void OnDestroyInternal() { s_All.Remove(this); base.OnDestroyInternal(); }
		/// The first enabled camera tagged "MainCamera".
		public static Camera main => s_All.Find(c => c != null && c.m_Enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

		// Simple projection: orthographic maps orthographicSize to half the screen height; perspective uses fieldOfView.
		float UnitsPerPixel(float dist) => (orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad)) * 2f / pixelHeight;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float u = UnitsPerPixel(p.z);
			Vector3 local = new Vector3((p.x - pixelWidth * 0.5f) * u, (p.y - pixelHeight * 0.5f) * u, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float u = UnitsPerPixel(local.z);
			if (u == 0f) u = 1f;
			return new Vector3(local.x / u + pixelWidth * 0.5f, local.y / u + pixelHeight * 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
		public Ray ScreenPointToRay(Vector3 p)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		static int s_Width = 1920, s_Height = 1080;
		public static int width => s_Width;
		public static int height => s_Height;
		public static bool fullScreen { get; set; } = true;
		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
		/// <summary>
		/// A fixed list of three sizes in this stub, unlike Unity, which lists the modes the
		/// display supports.
		/// </summary>
		public static Resolution[] resolutions => new[]
		{
			new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 },
			new Resolution { width = 1920, height = 1080 },
		};
		/// <summary>
		/// The new size takes effect at once here, unlike Unity, which applies a resolution change
		/// when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, FullScreenMode mode) { s_Width = width; s_Height = height; fullScreenMode = mode; fullScreen = mode != FullScreenMode.Windowed; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
		/// <summary>
		/// Empty in this stub, so the cursor image never changes, unlike Unity.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public static class QualitySettings
	{
		static int s_Level = 2;
		/// <summary>
		/// Three fixed names here, unlike Unity, which lists the quality levels set up in the
		/// project.
		/// </summary>
		public static string[] names => new[] { "Low", "Medium", "High" };
		public static int GetQualityLevel() => s_Level;
		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = Mathf.Clamp(index, 0, names.Length - 1);
	}

	public class Renderer : Component
	{
		Material[] m_Materials = { new Material { name = "Default-Material" } }; // a renderer is made with the default material
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }
		/// <summary>
		/// Returns the shared material itself in this stub, unlike Unity, whose material getter
		/// makes a per-renderer copy on first access.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 size { get; set; } = Vector2.one;
	}
	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];
		public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Hands back the shared mesh in this stub, unlike Unity, which copies it on first access.
		/// </summary>
		public Mesh mesh { get => sharedMesh ?? (sharedMesh = new Mesh()); set => sharedMesh = value; }
	}

	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		public struct MainModule
		{
			internal ParticleSystem m_Owner;
			public float simulationSpeed { get => m_Owner.m_Speed; set => m_Owner.m_Speed = value; }
		}
		internal float m_Speed = 1f;
		public MainModule main => new MainModule { m_Owner = this };
		public bool isPlaying => m_Playing && !m_Paused;
		public void Play() => Play(true);
		public void Play(bool withChildren) { m_Playing = true; m_Paused = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { m_Paused = true; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Pause(false); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { m_Playing = false; m_Paused = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
	}

	// Plays its controller's first clip from the moment its object is active and enabled, and sends the clip's
	// animation events (function names) to its object at their times; nothing is drawn.
	public class Animator : Behaviour
	{
		static readonly List<Animator> s_All = new List<Animator>();
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		bool m_Playing;
		float m_Time;
		public Animator() { s_All.Add(this); }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		/// <summary>
		/// Parameters are only stored here; no state machine reads them, unlike Unity, where they
		/// drive transitions.
		/// </summary>
		public void SetBool(string name, bool value) => m_Params[name] = value;
		public void Rebind() => m_Params.Clear();

		internal static void TickAll()
		{
			foreach (Animator a in s_All.ToArray())
			{
				if (a.m_Destroyed) { s_All.Remove(a); continue; }
				a.Tick(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
			}
		}

		void Tick(float deltaTime)
		{
			if (!enabled || gameObject == null || !gameObject.activeInHierarchy) { m_Playing = false; return; }
			AnimationClip clip = runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0 ? runtimeAnimatorController.animationClips[0] : null;
			float from = m_Playing ? m_Time : -1f;
			if (!m_Playing) { m_Playing = true; m_Time = 0f; }
			m_Time += deltaTime;
			// The time is never wrapped to the clip length, so each event fires at most once per
			// activation, unlike Unity, which replays events on each loop of a looping clip.
			if (clip == null) return;
			foreach (AnimationEvent e in clip.events)
				if (e.time > from && e.time <= m_Time) gameObject.SendMessage(e.functionName);
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		float m_Alpha = 1f;
		public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null) return false;
			Vector3 p = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
			return rect.rect.Contains((Vector2)rect.InverseTransformPoint(p));
		}
	}

	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string s, out Color color)
		{
			color = Color.black;
			if (string.IsNullOrEmpty(s)) return false;
			if (s[0] != '#')
			{
				switch (s.ToLowerInvariant())
				{
					// Only seven color names are known in this stub; Unity also accepts others
					// such as cyan, grey and orange.
					case "red": color = Color.red; return true; case "green": color = Color.green; return true; case "blue": color = Color.blue; return true;
					case "white": color = Color.white; return true; case "black": color = Color.black; return true; case "yellow": color = Color.yellow; return true;
					case "magenta": color = Color.magenta; return true;
					default: return false;
				}
			}
			string h = s.Substring(1);
			if (h.Length == 3 || h.Length == 4) { var e = new char[h.Length * 2]; for (int i = 0; i < h.Length; i++) e[2 * i] = e[2 * i + 1] = h[i]; h = new string(e); }
			if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
			if (h.Length == 6) v = (v << 8) | 0xFF;
			color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
		static int B(float f) => Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255);
		public static string ToHtmlStringRGB(Color c) => B(c.r).ToString("X2") + B(c.g).ToString("X2") + B(c.b).ToString("X2");
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause in this stub, unlike Unity, where it turns
		/// false when a non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		/// <summary>
		/// Plays nothing in this stub, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	/// IMGUI event: the stand-in player has no OnGUI pass, so current stays null.
	public sealed class Event
	{
		public static Event current { get; internal set; }
		public bool isKey { get; set; }
		public bool isMouse { get; set; }
	}
}
