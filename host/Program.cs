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
			// a name may hold spaces (a card or relic named after its data: "click Soul Jar/ItemInventoryUI/cardButton")
			case "click": Send(Find(line.Substring(6).Trim()), ExecuteEvents.pointerClickHandler); break;
			case "hover": Send(Find(line.Substring(6).Trim()), ExecuteEvents.pointerEnterHandler); break;
			case "unhover": Send(Find(line.Substring(8).Trim()), ExecuteEvents.pointerExitHandler); break;
			case "type":
				GameObject target = Find(arg);
				EventSystem.current.SetSelectedGameObject(target);
				target.GetComponent<InputField>().text = rest;
				Send(target, ExecuteEvents.submitHandler);
				break;
			case "toggle": Find(arg).GetComponent<Toggle>().isOn = rest == "on"; break;
			case "select": Find(arg).GetComponent<Dropdown>().value = int.Parse(rest); break;
			case "slide": Find(arg).GetComponent<Slider>().value = float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture); break;
			default: Console.WriteLine("[host] commands: click|hover|unhover NAME, type NAME TEXT, toggle NAME on|off, select NAME INDEX, slide NAME VALUE, key KEYCODE, frames N, show, quit"); return true;
		}
		StandInPlayer.RunFrames(frames);
		return true;
	}

	static void Send<T>(GameObject go, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
		=> ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current), handler);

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
			camera.AddComponent<Camera>();
		}
		foreach (Component root in built) Fill(root, root.gameObject, shared, false);
		foreach (Component root in built) if (!Hidden.Contains(root.gameObject)) root.gameObject.SetActive(true); // a root panel the scene keeps hidden stays so
		Console.WriteLine("[host] scene " + sceneName + " built");
	}

	static IEnumerable<FieldInfo> SerializedFields(Type type)
	{
		for (Type t = type; t != null && t.Namespace != "UnityEngine" && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
					yield return f;
	}

	static readonly HashSet<GameObject> Hidden = new HashSet<GameObject>();

	static bool IsMissing(object value) => value == null || (value is UnityEngine.Object o && o == null);

	static void Fill(Component component, GameObject owner, Dictionary<Type, Component> shared, bool inPrefab, string ownerKey = null)
	{
		SerializedDefaults(component, 0);
		string cls = component.GetType().Name;
		List<FieldInfo> fields = SerializedFields(component.GetType()).ToList();
		foreach (FieldInfo field in fields)
		{
			Type ft = field.FieldType;
			string key = cls + "." + field.Name;
			object value = field.GetValue(component);
			if (Scenes["empty"] is JArray empty && empty.Values<string>().Contains(key)) continue;
			// plain values the scene sets on this field (data/scenes.json "values": "<owner field key>/<Class.field>" or "<Class.field>")
			if ((Scenes["values"]?[ownerKey + "/" + key] ?? Scenes["values"]?[key]) is JToken set)
			{
				using (JsonReader reader = set.CreateReader()) field.SetValue(component, AssetSerializer.Deserialize(reader, ft));
				continue;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(ft))
			{
				if (IsMissing(value)) field.SetValue(component, SceneAsset(ft, key, field.Name));
			}
			else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
			{
				// several fields of one type on one object are several objects (a menu's buttons, a panel's rows)
				// and a game type data/scenes.json "parts" lists (a card's components) belongs to each owner
				// (or a field it lists: a viewer's own camera is not the main one)
				bool own = fields.Count(f => f.FieldType == ft) > 1 || (Scenes["parts"] as JArray)?.Values<string>().Any(p => p == ft.Name || p == key) == true;
				if (IsMissing(value)) field.SetValue(component, Reference(ft, key, field.Name, owner, shared, inPrefab, own, ownerKey));
				// a panel the scene keeps hidden until the game shows it (data/scenes.json "inactive")
				if (Scenes["inactive"] is JArray hidden && hidden.Values<string>().Contains(key) && field.GetValue(component) is object held)
				{
					GameObject panel = held as GameObject ?? ((Component)held).gameObject;
					panel.SetActive(false);
					Hidden.Add(panel);
				}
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
		// toggles of this object that the scene puts in one ToggleGroup (data/scenes.json "groups": lists of "<Class.field>")
		foreach (JArray group in (Scenes["groups"] as JArray)?.OfType<JArray>() ?? Enumerable.Empty<JArray>())
		{
			List<Toggle> toggles = group.Values<string>().Where(k => k.StartsWith(cls + "."))
				.Select(k => fields.FirstOrDefault(f => cls + "." + f.Name == k)?.GetValue(component) as Toggle).Where(t => t != null).ToList();
			if (toggles.Count == 0) continue;
			ToggleGroup toggleGroup = Child(owner, toggles[0].name + "Group").gameObject.AddComponent<ToggleGroup>();
			foreach (Toggle toggle in toggles) toggle.group = toggleGroup;
		}
	}

	// A GameObject or component a scene object refers to: the game's own managers are shared within a scene (and with
	// the persistent ones), UI controls and plain objects are children named after the field, prefabs are kept apart.
	static object Reference(Type type, string key, string fieldName, GameObject owner, Dictionary<Type, Component> shared, bool inPrefab, bool own = false, string ownerKey = null)
	{
		string name = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
		// an abstract field type (a Graphic) holds the concrete component data/scenes.json "components" lists for it, if any
		if (type.IsAbstract || type.IsInterface)
			return Listed(key, ownerKey) != null ? AddListed(Child(owner, name).gameObject, key, ownerKey).GetComponent(type) : null;
		// a field named as a prefab, or one data/scenes.json "prefabs" lists (a vfx the game instantiates), holds a prefab
		if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || Scenes["prefabs"]?[key] != null) return Prefab(type, key, name);
		if (type == typeof(GameObject)) return AddListed(Child(owner, name).gameObject, key, ownerKey);
		if (type == typeof(Camera) && Camera.main != null && !own) return Camera.main;
		if (type.Assembly == Game && !own)
		{
			if (shared.TryGetValue(type, out Component existing)) return existing;
			if (!inPrefab && UnityEngine.Object.FindObjectOfType(type) is Component alive) return alive;
		}
		if (type == typeof(Transform)) return AddListed(Child(owner, name).gameObject, key, ownerKey).transform;
		if (type == typeof(RectTransform)) return Child(owner, name).gameObject.AddComponent<RectTransform>();
		GameObject child = Child(owner, name).gameObject;
		if (typeof(Selectable).IsAssignableFrom(type)) child.AddComponent<Image>();
		Component created = child.AddComponent(type);
		AddListed(child, key, ownerKey);
		if (type.Assembly == Game && !own) shared[type] = created;
		Fill(created, child, shared, inPrefab, key);
		return created;
	}

	// the other components data/scenes.json "components" lists for the object a field holds ("<owner field key>/<Class.field>" or "<Class.field>")
	static JArray Listed(string key, string ownerKey) => (Scenes["components"]?[ownerKey + "/" + key] ?? Scenes["components"]?[key]) as JArray;

	static GameObject AddListed(GameObject go, string key, string ownerKey)
	{
		foreach (string extra in Listed(key, ownerKey)?.Values<string>() ?? Enumerable.Empty<string>())
			go.AddComponent(Game.GetType(extra) ?? typeof(GameObject).Assembly.GetType(extra) ?? typeof(Button).Assembly.GetType(extra));
		return go;
	}

	static Transform Child(GameObject owner, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(owner.transform, false);
		return child.transform;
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
		Prefabs[key] = prefab;
		Dictionary<Type, Component> inner = new Dictionary<Type, Component>();
		List<Type> types = new List<Type>();
		if (type != typeof(GameObject)) types.Add(type);
		else if (Game.GetType("TG_" + name.Replace("Prefab", "").Replace("prefab", "").TrimStart('_'), false, true) is Type named && typeof(Component).IsAssignableFrom(named)
			&& !key.StartsWith(named.Name + "."))
			types.Add(named); // m_CommanderButtonPrefab holds a TG_CommanderButton (TG_CardDraftingVfx's own vfx prefab does not)
		foreach (string extra in (Scenes["prefabs"]?[key] as JArray)?.Values<string>() ?? Enumerable.Empty<string>())
			types.Add(Game.GetType(extra) ?? Type.GetType(extra) ?? throw new TypeLoadException(extra));
		foreach (Type t in types)
		{
			Component c = t == typeof(Transform) ? prefab.transform : prefab.AddComponent(t);
			if (t.Assembly == Game) { inner[t] = c; Fill(c, prefab, inner, true); }
		}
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
		Type type = json?["type"] != null ? (Game.GetType((string)json["type"]) ?? throw new TypeLoadException((string)json["type"])) : expected;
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
		protected override List<MemberInfo> GetSerializableMembers(Type objectType) => SerializedFields(objectType).Cast<MemberInfo>().ToList();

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
