// Stand-in for UnityEngine asset types (Unity engine core): Texture/Texture2D/RenderTexture, Sprite, Material, Shader, Mesh, AudioClip, TextAsset, AssetBundle — hold their values, no GPU.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		byte[] m_Encoded;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// Keeps the bytes; reads PNG width/height from the header when present.
		public bool LoadImage(byte[] data) => LoadImage(data, false);
		/// <summary>
		/// Unlike Unity, which decodes the image and returns false when it cannot, any non-null
		/// bytes are accepted and true is returned; data that is not PNG keeps the earlier width
		/// and height.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (data == null) return false;
			m_Encoded = data;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}
		/// <summary>
		/// Unity re-encodes the pixels; here the bytes last loaded come back as they were, whatever
		/// their format, and a fixed placeholder comes back if nothing was loaded.
		/// </summary>
		public byte[] EncodeToPNG() => m_Encoded ?? PlaceholderPng;
		static readonly byte[] PlaceholderPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
		public void Compress(bool highQuality) { }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; }
		public int depth { get; set; }
		public bool Create() => true;
		public void Release() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
		public static void SetGlobalFloatArray(string name, float[] values) => s_Globals[name] = values?.ToArray();
		public static void SetGlobalFloatArray(string name, List<float> values) => s_Globals[name] = values?.ToArray();
		public static void SetGlobalVectorArray(string name, Vector4[] values) => s_Globals[name] = values?.ToArray();
		public static void SetGlobalVectorArray(string name, List<Vector4> values) => s_Globals[name] = values?.ToArray();
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Color color { get => m_Props.TryGetValue("_Color", out var v) && v is Color c ? c : Color.white; set => SetColor("_Color", value); }
		public void SetFloat(string name, float value) => m_Props[name] = value;
		public void SetColor(string name, Color value) => m_Props[name] = value;
		public void SetTexture(string name, Texture value) => m_Props[name] = value;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; }
		public void RecalculateTangents() { }
		/// <summary>
		/// Unity computes normals from the triangles; here every vertex gets straight up.
		/// </summary>
		public void RecalculateNormals() => normals = Enumerable.Repeat(Vector3.up, vertices.Length).ToArray();
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public string text => Encoding.UTF8.GetString(m_Bytes);
		public byte[] bytes => m_Bytes;
		public override string ToString() => text;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class AnimationClip : Object
	{
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public class AssetBundle : Object
	{
		/// Host hook: names to assets of a bundle loaded from a path (file content unused).
		public static Func<string, Dictionary<string, Object>> Loader;
		Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
		public static AssetBundle LoadFromFile(string path)
		{
			Dictionary<string, Object> assets = Loader?.Invoke(path);
			// A file that exists but gets no result from Loader still opens as an empty bundle,
			// where Unity fails to read a file that is not a bundle.
			if (assets == null && !File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			return new AssetBundle { name = Path.GetFileName(path), m_Assets = assets ?? new Dictionary<string, Object>() };
		}
		public T[] LoadAllAssets<T>() where T : Object => m_Assets.Values.OfType<T>().ToArray();
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
