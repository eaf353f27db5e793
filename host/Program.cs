// The start: plays the Unity player's part for the game's scripts. It builds each scene the game loads from
// data/scenes.json (the scene's managers; their serialized fields get UI children, assets from data/assets, prefabs,
// blank art), runs frames, and reads typed commands on standard input (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	static readonly Assembly Game = typeof(TG_SceneNames).Assembly;
	static string DataDir;
	static JObject Scenes;
	static readonly Dictionary<string, ScriptableObject> Assets = new Dictionary<string, ScriptableObject>();
	const int FramesPerCommand = 30;

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : TG_SceneNames.SPLASHSCENE);
		string line;
		while (!StandInPlayer.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { if (!Command(line)) break; }
			catch (Exception e) { Console.WriteLine("[host] " + e); }
		}
		Console.WriteLine("[host] stopped");
		return 0;
	}

	// The player's start: the init scene once, then the first scene (tests start here too).
	public static void Start(string firstScene)
	{
		if (DataDir == null)
		{
			DataDir = FindDataDir();
			Scenes = JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "scenes.json")));
			StandInPlayer.SceneBuilder = BuildScene;
			AssetBundle.Loader = LoadBundle;
			CopyMissing(Path.Combine(DataDir, "player"), Application.RootFolder);
			BuildScene(TG_SceneNames.INITSCENE);
		}
		StandInPlayer.LoadFirstScene(firstScene);
		StandInPlayer.RunFrames(FramesPerCommand);
	}

	static string FindDataDir()
	{
		string env = Environment.GetEnvironmentVariable("TG_DATA_DIR");
		if (!string.IsNullOrEmpty(env)) return env;
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "data", "scenes.json"))) return Path.Combine(d.FullName, "data");
		throw new DirectoryNotFoundException("data/scenes.json not found (set TG_DATA_DIR)");
	}

	static void CopyMissing(string from, string to)
	{
		if (!Directory.Exists(from)) return;
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			if (File.Exists(target)) continue;
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	#region Commands

	public static bool Command(string line)
	{
		string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1] : null;
		string rest = parts.Length > 2 ? parts[2] : "";
		int frames = FramesPerCommand;
		switch (parts[0])
		{
			case "quit": return false;
			case "frames": frames = int.Parse(arg); break;
			case "show": Show(); return true;
			case "key": StandInPlayer.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
			case "click": Send(Find(arg), ExecuteEvents.pointerClickHandler); break;
			case "hover": Send(Find(arg), ExecuteEvents.pointerEnterHandler); break;
			case "drag": Drag(Find(arg), rest); break;
			case "mouse": StandInPlayer.SetMousePosition(Point(arg + " " + rest)); break;
			case "unhover": Send(Find(arg), ExecuteEvents.pointerExitHandler); break;
			case "type":
				GameObject target = Find(arg);
				EventSystem.current.SetSelectedGameObject(target);
				target.GetComponent<InputField>().text = rest;
				Send(target, ExecuteEvents.submitHandler);
				break;
			case "toggle": Find(arg).GetComponent<Toggle>().isOn = rest == "on"; break;
			case "select": Find(arg).GetComponent<Dropdown>().value = int.Parse(rest); break;
			case "slide": Find(arg).GetComponent<Slider>().value = float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture); break;
			default: Console.WriteLine("[host] commands: click|hover|unhover NAME, drag NAME X Y, mouse X Y, type NAME TEXT, toggle NAME on|off, select NAME INDEX, slide NAME VALUE, key KEYCODE, frames N, show, quit"); return true;
		}
		StandInPlayer.RunFrames(frames);
		return true;
	}

	static void Send<T>(GameObject go, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
		=> ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current), handler);

	static Vector2 Point(string xy)
	{
		string[] p = xy.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		return new Vector2(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
	}

	// The mouse presses on an object, drags it to a screen point (X Y) and lets go there.
	static void Drag(GameObject go, string to)
	{
		Vector2 point = Point(to);
		Send(go, ExecuteEvents.pointerEnterHandler);
		Send(go, ExecuteEvents.pointerDownHandler);
		StandInPlayer.RunFrames(1);
		StandInPlayer.SetMousePosition(point);
		EventSystem.current.pointerOverGameObject = null; // at the drop point the pointer is over no other UI
		PointerEventData data = new PointerEventData(EventSystem.current) { position = point };
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.dragHandler);
		StandInPlayer.RunFrames(1);
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
	}

	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	public static GameObject Find(string name)
	{
		int nth = 1, hash = name.LastIndexOf('#');
		if (hash > 0) { nth = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
		List<GameObject> live = StandInPlayer.AllGameObjects().Where(g => g != null).ToList();
		GameObject found = live.Where(g => g.activeInHierarchy && (g.name == name || PathOf(g.transform).EndsWith("/" + name))).Skip(nth - 1).FirstOrDefault()
			?? live.FirstOrDefault(g => g.name == name);
		if (found == null) throw new ArgumentException("no object named " + name);
		return found;
	}

	static void Show()
	{
		foreach (GameObject go in StandInPlayer.AllGameObjects().Where(g => g != null && g.activeInHierarchy))
		{
			string path = PathOf(go.transform);
			foreach (Component c in go.GetComponents<Component>())
			{
				string shown = c switch
				{
					Button b => "button" + (b.interactable ? "" : " (disabled)"),
					Toggle t => "toggle " + (t.isOn ? "on" : "off"),
					InputField f => "field \"" + f.text + "\"",
					Dropdown d => "dropdown " + d.value + "/" + d.options.Count,
					Slider s => "slider " + s.value,
					Text t when !string.IsNullOrEmpty(t.text) => "text \"" + t.text + "\"",
					TMPro.TMP_Text t when !string.IsNullOrEmpty(t.text) => "text \"" + t.text + "\"",
					_ => null
				};
				if (shown != null) Console.WriteLine("  " + path + ": " + shown);
			}
		}
	}

	#endregion

	#region Scenes

	// Builds a scene's managers under inactive roots, fills their serialized fields, then activates them
	// (Awake/OnEnable run with every reference in place, as when Unity loads a scene).
	static void BuildScene(string sceneName)
	{
		JArray roots = Scenes["scenes"]?[sceneName] as JArray;
		if (roots == null) { Console.WriteLine("[host] no scene named " + sceneName); return; }
		List<Component> built = new List<Component>();
		Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
		foreach (string typeName in roots.Values<string>())
		{
			Type type = Game.GetType(typeName) ?? throw new TypeLoadException(typeName);
			if (shared.ContainsKey(type)) continue;
			GameObject go = new GameObject(typeName);
			go.SetActive(false);
			shared[type] = go.AddComponent(type);
			// a scene's own singletons are set to go with their scene; only the init scene's persist
			if (sceneName != TG_SceneNames.INITSCENE) type.GetField("singletonDestroyOnLoad")?.SetValue(shared[type], true);
			built.Add(shared[type]);
		}
		if (sceneName != TG_SceneNames.INITSCENE)
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			Camera lens = camera.AddComponent<Camera>();
			// where the scene places its main camera (data/scenes.json "cameras": scene -> position, eulerAngles, orthographicSize)
			if (Scenes["cameras"]?[sceneName] is JObject placed)
			{
				camera.transform.position = placed["position"].ToObject<Vector3>(AssetSerializer);
				camera.transform.eulerAngles = placed["eulerAngles"].ToObject<Vector3>(AssetSerializer);
				lens.orthographic = placed["orthographicSize"] != null;
				if (lens.orthographic) lens.orthographicSize = (float)placed["orthographicSize"];
			}
		}
		foreach (Component root in built) Fill(root, root.gameObject, shared, false);
		foreach (Component root in built) root.gameObject.SetActive(true);
		Console.WriteLine("[host] scene " + sceneName + " built");
	}

	static IEnumerable<FieldInfo> SerializedFields(Type type)
	{
		for (Type t = type; t != null && t.Namespace != "UnityEngine" && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
					yield return f;
	}

	static readonly Stack<string> PrefabScope = new Stack<string>();
	static readonly string[] Sections = { "wiring", "lists", "prefabs", "empty", "components", "values", "self", "inactive", "animations", "types" };

	// A field's key in data/scenes.json: "<prefab key>/<Class.field>" when a rule is written for it inside the prefab it is in
	// (a squad prefab's unit prefab), else "<Class.field>".
	static string RuleKey(string key)
	{
		foreach (string scope in PrefabScope)
		{
			string scoped = scope + "/" + key;
			if (Sections.Any(s => Scenes[s] is JObject o ? o[scoped] != null : Scenes[s] is JArray a && a.Values<string>().Contains(scoped))) return scoped;
		}
		return key;
	}

	static bool IsMissing(object value) => value == null || (value is UnityEngine.Object o && o == null);

	static void Fill(Component component, GameObject owner, Dictionary<Type, Component> shared, bool inPrefab)
	{
		SerializedDefaults(component, 0);
		string cls = component.GetType().Name;
		List<FieldInfo> fields = SerializedFields(component.GetType()).ToList();
		foreach (FieldInfo field in fields)
		{
			Type ft = field.FieldType;
			string key = RuleKey(cls + "." + field.Name);
			object value = field.GetValue(component);
			if (Scenes["empty"] is JArray empty && empty.Values<string>().Contains(key)) continue;
			// plain values the scene or prefab sets on this field (data/scenes.json "values": "<Class.field>" or "<prefab key>/<Class.field>")
			if (Scenes["values"]?[key] is JToken set)
			{
				using (JsonReader reader = set.CreateReader()) field.SetValue(component, AssetSerializer.Deserialize(reader, ft));
				continue;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(ft))
			{
				if (IsMissing(value)) field.SetValue(component, SceneAsset(ft, key, field.Name));
			}
			else if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) && Scenes["self"] is JArray self && self.Values<string>().Contains(key))
			{
				// the object itself (a panel that is its own UI), or a component on it (a projectile's rigidbody)
				if (IsMissing(value)) field.SetValue(component, ft == typeof(GameObject) ? owner : (object)(owner.GetComponent(ft) ?? owner.AddComponent(ft)));
			}
			else if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) && field.IsDefined(typeof(Sirenix.OdinInspector.ReadOnlyAttribute)))
			{
				// shown read-only in the inspector: runtime state (the enemy base found, a squad's leader), empty in a scene
			}
			else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
			{
				// several fields of one type on one object are several objects (a menu's buttons, a panel's rows)
				bool own = fields.Count(f => f.FieldType == ft) > 1;
				if (IsMissing(value)) field.SetValue(component, Reference(ft, key, field.Name, owner, shared, inPrefab, own));
			}
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Scenes["lists"]?[key] != null)
			{
				IList list = (IList)(value ?? Activator.CreateInstance(ft));
				Type item = ft.GetGenericArguments()[0];
				int count = (int)Scenes["lists"][key];
				for (int i = list.Count; i < count; i++)
					list.Add(Reference(item, key, field.Name + " " + i, owner, new Dictionary<Type, Component>(shared), inPrefab, own: true));
				field.SetValue(component, list);
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && !ft.IsAbstract && IsMissing(value))
			{
				field.SetValue(component, Blank(ft, field.Name));
			}
		}
	}

	// A GameObject or component a scene object refers to: the game's own managers are shared within a scene (and with
	// the persistent ones), UI controls and plain objects are children named after the field, prefabs are kept apart.
	static object Reference(Type type, string key, string fieldName, GameObject owner, Dictionary<Type, Component> shared, bool inPrefab, bool own = false)
	{
		if (Scenes["types"]?[key] != null) type = ComponentType((string)Scenes["types"][key]); // a concrete control for an abstract field
		if (type.IsAbstract || type.IsInterface) return null;
		string name = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
		if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0) return Prefab(type, key, name);
		if (type == typeof(GameObject))
		{
			GameObject plain = Child(owner, name).gameObject;
			foreach (string extra in (Scenes["components"]?[key] as JArray)?.Values<string>() ?? Enumerable.Empty<string>())
				plain.AddComponent(ComponentType(extra));
			if (Scenes["inactive"] is JArray hidden && hidden.Values<string>().Contains(key)) plain.SetActive(false); // saved inactive
			return plain;
		}
		if (type == typeof(Camera) && Camera.main != null) return Camera.main;
		if (type.Assembly == Game && !own)
		{
			if (shared.TryGetValue(type, out Component existing)) return existing;
			if (!inPrefab && UnityEngine.Object.FindObjectOfType(type) is Component alive) return alive;
		}
		if (type == typeof(Transform)) return Child(owner, name);
		if (type == typeof(RectTransform)) return Child(owner, name);
		GameObject child = Child(owner, name).gameObject;
		if (typeof(Selectable).IsAssignableFrom(type)) child.AddComponent<Image>();
		Component created = child.AddComponent(type);
		foreach (string extra in (Scenes["components"]?[key] as JArray)?.Values<string>() ?? Enumerable.Empty<string>())
			child.AddComponent(ComponentType(extra));
		if (type.Assembly == Game && !own) shared[type] = created;
		if (Scenes["inactive"] is JArray inactive && inactive.Values<string>().Contains(key)) child.SetActive(false); // saved inactive
		// an animation on the object: data/scenes.json "animations" -> key -> { function: time } (its clip's events)
		if (Scenes["animations"]?[key] is JObject clip)
			child.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip {
				events = clip.Properties().Select(p => new AnimationEvent { functionName = p.Name, time = (float)p.Value }).ToArray() } } };
		Fill(created, child, shared, inPrefab);
		return created;
	}

	// A component type named in data/scenes.json: the game's, or a stand-in's.
	static Type ComponentType(string name) => Game.GetType(name) ?? typeof(GameObject).Assembly.GetType(name) ?? typeof(Button).Assembly.GetType(name);

	// A child object named after a field; it has a RectTransform, as the objects of a scene's canvases have.
	static Transform Child(GameObject owner, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(owner.transform, false);
		return child.AddComponent<RectTransform>();
	}

	static GameObject PrefabHolder;
	static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

	// A prefab: a hierarchy under an inactive holder kept across scenes (not updated, not found) that the game instantiates; it holds the
	// component its field names, or the components data/scenes.json lists for it, with their own references inside.
	// One prefab per field, as a prefab is one asset (a prefab that refers to itself gets itself).
	static object Prefab(Type type, string key, string name)
	{
		if (Prefabs.TryGetValue(key, out GameObject known)) return type == typeof(GameObject) ? known : known.GetComponent(type);
		if (PrefabHolder == null)
		{
			PrefabHolder = new GameObject("[prefabs]");
			PrefabHolder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(PrefabHolder);
		}
		GameObject prefab = new GameObject(name);
		prefab.transform.SetParent(PrefabHolder.transform, false);
		prefab.AddComponent<RectTransform>(); // (a Transform all the same for 3D prefabs)
		Prefabs[key] = prefab;
		Dictionary<Type, Component> inner = new Dictionary<Type, Component>();
		List<Type> types = new List<Type>();
		if (type != typeof(GameObject)) types.Add(type);
		else if (Game.GetType("TG_" + name.Replace("Prefab", "").Replace("prefab", "").TrimStart('_'), false, true) is Type named && typeof(Component).IsAssignableFrom(named)
			&& !key.StartsWith(named.Name + "."))
			types.Add(named); // m_CommanderButtonPrefab holds a TG_CommanderButton (TG_CardDraftingVfx's own vfx prefab does not)
		foreach (string extra in (Scenes["prefabs"]?[key] as JArray)?.Values<string>() ?? Enumerable.Empty<string>())
			types.Add(Game.GetType(extra) ?? Type.GetType(extra) ?? throw new TypeLoadException(extra));
		PrefabScope.Push(key);
		foreach (Type t in types)
		{
			Component c = t == typeof(Transform) ? prefab.transform : prefab.AddComponent(t);
			if (t.Assembly == Game) { inner[t] = c; Fill(c, prefab, inner, true); }
		}
		PrefabScope.Pop();
		return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
	}

	static UnityEngine.Object Blank(Type type, string name)
	{
		ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).First();
		object[] args = ctor.GetParameters().Select(p => p.ParameterType == typeof(int) ? 1 : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
		UnityEngine.Object blank = (UnityEngine.Object)ctor.Invoke(args);
		blank.name = name;
		return blank;
	}

	#endregion

	#region Assets

	// An asset bundle file (under data/player/...) lists the names of the assets it holds, one a line.
	static Dictionary<string, UnityEngine.Object> LoadBundle(string path)
	{
		if (!File.Exists(path)) return null;
		return File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0)
			.ToDictionary(n => n, n => (UnityEngine.Object)LoadAsset(n, typeof(ScriptableObject)));
	}

	static string AssetFile(string name) => Path.Combine(DataDir, "assets", name + ".json");

	// Which asset a scene field gets: the wiring entry, else the asset named after the field, else after its type,
	// else one fresh instance per type shared by every scene.
	static ScriptableObject SceneAsset(Type type, string key, string fieldName)
	{
		string bare = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
		string byField = bare.Length > 0 ? char.ToUpperInvariant(bare[0]) + bare.Substring(1) : bare;
		string name = (string)Scenes["wiring"]?[key]
			?? (File.Exists(AssetFile(byField)) ? byField : File.Exists(AssetFile(type.Name)) ? type.Name : null);
		return name != null ? LoadAsset(name, type) : type.IsAbstract ? null : LoadAsset("#" + type.FullName, type);
	}

	public static ScriptableObject LoadAsset(string name, Type expected)
	{
		if (Assets.TryGetValue(name, out ScriptableObject cached)) return cached;
		string file = AssetFile(name);
		JObject json = name.StartsWith("#") || !File.Exists(file) ? null : JObject.Parse(File.ReadAllText(file));
		Type type = json?["type"] != null ? (Game.GetType((string)json["type"]) ?? typeof(GameObject).Assembly.GetType((string)json["type"]) ?? throw new TypeLoadException((string)json["type"])) : expected;
		ScriptableObject asset = ScriptableObject.CreateInstance(type);
		asset.name = name.TrimStart('#');
		Assets[name] = asset;
		if (json == null && !name.StartsWith("#")) Console.WriteLine("[host] asset " + name + " not found: a blank " + type.Name);
		if (json?["fields"] is JObject fields)
			using (JsonReader reader = fields.CreateReader()) AssetSerializer.Populate(reader, asset);
		SerializedDefaults(asset, 0);
		return asset;
	}

	// Unity's serializer never leaves a serialized string, list, array or [Serializable] class null.
	static void SerializedDefaults(object target, int depth)
	{
		if (depth > 6) return;
		foreach (FieldInfo f in SerializedFields(target.GetType()))
		{
			Type ft = f.FieldType;
			object value = f.GetValue(target);
			if (value == null)
			{
				if (ft == typeof(string)) value = "";
				else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
				else if (ft.IsClass && ft.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null && ft != target.GetType()) value = Activator.CreateInstance(ft);
				if (value == null) continue;
				f.SetValue(target, value);
			}
			if (ft.IsClass && ft.IsSerializable && ft != typeof(string) && !(value is IEnumerable) && !typeof(UnityEngine.Object).IsAssignableFrom(ft)) SerializedDefaults(value, depth + 1);
			}
	}

	static readonly JsonSerializer AssetSerializer = JsonSerializer.Create(new JsonSerializerSettings
	{
		ContractResolver = new FieldResolver(),
		Converters = { new AssetReferenceConverter() },
		ObjectCreationHandling = ObjectCreationHandling.Replace,
	});

	class FieldResolver : DefaultContractResolver
	{
		// Unity's own value types (Vector3, Quaternion, Color, LayerMask...) are written as their public and serialized fields
		protected override List<MemberInfo> GetSerializableMembers(Type objectType) => (objectType.IsValueType && objectType.Namespace == "UnityEngine"
			? objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
			: SerializedFields(objectType)).Cast<MemberInfo>().ToList();

		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract contract = base.CreateObjectContract(objectType);
			if (!objectType.IsValueType && objectType.GetConstructor(Type.EmptyTypes) == null)
				contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
			return contract;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = property.Writable = true;
			return property;
		}
	}

	// Asset files name other assets by their file name, TextAssets by a path under data/, art by any name (a blank).
	class AssetReferenceConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => typeof(UnityEngine.Object).IsAssignableFrom(objectType);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null) return null;
			string name = (string)reader.Value;
			if (typeof(ScriptableObject).IsAssignableFrom(objectType)) return LoadAsset(name, objectType);
			if (objectType == typeof(TextAsset)) return new TextAsset(File.ReadAllText(Path.Combine(DataDir, name)));
			if (objectType == typeof(GameObject) || typeof(Component).IsAssignableFrom(objectType)) return Prefab(objectType, name, name);
			return Blank(objectType, name);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
	}

	#endregion
}
