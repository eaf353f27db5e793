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

	// The init scene's managers: the build's own (data/scenes.json "inits" names a first scene's, else the one of "scenes").
	static JArray InitRoots;
	static readonly List<GameObject> InitObjects = new List<GameObject>();

	// The player's start: the player folder's files, the init scene of the first scene's build once, then the first scene
	// (tests start here too; a start of another build, the level editor's, takes its own init in place of the one there).
	public static void Start(string firstScene)
	{
		if (DataDir == null)
		{
			DataDir = FindDataDir();
			Scenes = JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "scenes.json")));
			StandInPlayer.SceneBuilder = BuildScene;
			AssetBundle.Loader = LoadBundle;
		}
		CopyMissing(Path.Combine(DataDir, "player"), Application.RootFolder);
		JArray init = Scenes["inits"]?[firstScene] as JArray ?? (JArray)Scenes["scenes"][TG_SceneNames.INITSCENE];
		if (!JToken.DeepEquals(init, InitRoots))
		{
			// another build: its own init scene, its assets as their files give them
			foreach (GameObject go in InitObjects) UnityEngine.Object.DestroyImmediate(go);
			InitObjects.Clear();
			foreach (KeyValuePair<string, ScriptableObject> asset in Assets) Reload(asset.Key, asset.Value);
			InitRoots = init;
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
			case "hold": StandInPlayer.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true), true); break;
			case "release": StandInPlayer.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true), false); break;
			case "mouse": StandInPlayer.SetMousePosition(Point(arg + " " + rest)); break;
			case "drag": // the last two words are the point; the name before them may hold spaces ("drag 3Skeleton Warriors 0 600")
				int point = line.LastIndexOf(' ', line.LastIndexOf(' ') - 1);
				Drag(Find(line.Substring(5, point - 5).Trim()), line.Substring(point + 1));
				break;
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
			default: Console.WriteLine("[host] commands: click|hover|unhover NAME, type NAME TEXT, toggle NAME on|off, select NAME INDEX, slide NAME VALUE, key|hold|release KEYCODE (Mouse0 = left button), mouse X Y (screen pixels), drag NAME X Y, frames N, show, quit"); return true;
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
		// a player can only touch what is shown: active objects only; a name, a path as show prints it, or the end of one
		GameObject found = live.Where(g => g.activeInHierarchy && ("/" + PathOf(g.transform)).EndsWith("/" + name)).Skip(nth - 1).FirstOrDefault();
		if (found == null) throw new ArgumentException("no active object named " + name);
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
		JArray roots = sceneName == TG_SceneNames.INITSCENE ? InitRoots : Scenes["scenes"]?[sceneName] as JArray;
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
			if (sceneName == TG_SceneNames.INITSCENE) InitObjects.Add(go);
		}
		if (sceneName != TG_SceneNames.INITSCENE)
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			Camera cam = camera.AddComponent<Camera>();
			// the scene's camera pose where data/scenes.json "cameras" gives one
			if (Scenes["cameras"]?[sceneName] is JObject pose)
			{
				camera.transform.position = Vector(pose["position"]);
				camera.transform.eulerAngles = Vector(pose["eulerAngles"]);
				cam.orthographic = (bool?)pose["orthographic"] ?? pose["orthographicSize"] != null;
				cam.orthographicSize = (float?)pose["orthographicSize"] ?? cam.orthographicSize;
			}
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

	static Vector3 Vector(JToken v) => v == null ? Vector3.zero : new Vector3((float)v["x"], (float)v["y"], (float)v["z"]);

	// The keys of the fields (and prefabs) whose objects are being filled, innermost first: a rule written
	// "<Owner.field>/<Class.field>" holds inside the object that field holds (a squad card's icon, a squad prefab's unit prefab).
	static readonly Stack<string> Scopes = new Stack<string>();

	static string Scoped(string section, string key) => Scopes.Select(scope => scope + "/" + key).FirstOrDefault(k => Scenes[section]?[k] != null);

	// What data/scenes.json's section gives a field: inside an enclosing field ("Owner.field/Class.field"), by the name of the
	// object that holds it ("object.field"), else by "Class.field" for every object of that class.
	static JToken Given(string section, string objectField, string key) => Scenes[section]?[Scoped(section, key) ?? objectField] ?? Scenes[section]?[key];

	static bool Listed(string section, string key) => Scenes[section] is JArray list && list.Values<string>().Any(k => k == key || Scopes.Any(scope => k == scope + "/" + key));

	static readonly HashSet<GameObject> Hidden = new HashSet<GameObject>();

	static Type TypeNamed(string name) => Game.GetType(name) ?? Type.GetType(name) ?? typeof(GameObject).Assembly.GetType(name) ?? typeof(Button).Assembly.GetType(name) ?? throw new TypeLoadException(name);

	static bool IsMissing(object value) => value == null || (value is UnityEngine.Object o && o == null);

	static void Fill(Component component, GameObject owner, Dictionary<Type, Component> shared, bool inPrefab)
	{
		SerializedDefaults(component, 0);
		string cls = component.GetType().Name;
		List<FieldInfo> fields = SerializedFields(component.GetType()).ToList();
		// data/scenes.json "inside": "Class.field": the field of this object whose object holds the field's (a panel), else a holder's name
		string Inside(FieldInfo f) => (string)Given("inside", owner.name + "." + f.Name, cls + "." + f.Name);
		int Depth(FieldInfo f) => fields.FirstOrDefault(g => g.Name == Inside(f)) is FieldInfo box ? 1 + Depth(box) : 0;
		foreach (FieldInfo field in fields.OrderBy(Depth)) // a panel is filled before what sits inside it
		{
			Type ft = field.FieldType;
			string key = cls + "." + field.Name;
			object value = field.GetValue(component);
			string objectField = owner.name + "." + field.Name;
			if (Listed("empty", key)) continue;
			string into = Inside(field);
			object box = fields.FirstOrDefault(f => f.Name == into)?.GetValue(component);
			GameObject parent = into == null ? owner : box as GameObject ?? (box as Component)?.gameObject ?? owner.transform.Find(into)?.gameObject ?? Child(owner, into).gameObject;
			// a value the scene sets on the field (numbers, names, lists, asset names), written as in asset files
			if (Given("values", objectField, key) is JToken given)
			{
				field.SetValue(component, ft == typeof(LayerMask) ? (LayerMask)(int)given : given.ToObject(ft, AssetSerializer));
				continue;
			}
			string wired = (string)Given("wiring", objectField, key);
			if (typeof(ScriptableObject).IsAssignableFrom(ft))
			{
				if (IsMissing(value)) field.SetValue(component, SceneAsset(ft, wired, field.Name));
			}
			else if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) && Listed("self", key))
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
				// several fields of one type on one object are several objects (a menu's buttons, a panel's rows),
				// as is a part data/scenes.json "own" names (a field, or a game type such as a card's components)
				bool own = fields.Count(f => f.FieldType == ft) > 1 || Listed("own", key) || Listed("own", ft.Name);
				// an abstract field (a MaskableGraphic) holds the type data/scenes.json "types" names for it
				Type concrete = Given("types", objectField, key) is JToken named ? TypeNamed((string)named) : ft;
				if (IsMissing(value)) field.SetValue(component, Reference(concrete, key, field.Name, parent, shared, inPrefab, own));
				// a panel the scene keeps hidden until the game shows it (data/scenes.json "inactive")
				if (Listed("inactive", key) && field.GetValue(component) is object held)
				{
					GameObject panel = held as GameObject ?? ((Component)held).gameObject;
					panel.SetActive(false);
					Hidden.Add(panel);
				}
			}
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Given("lists", objectField, key) is JToken counted)
			{
				IList list = (IList)(value ?? Activator.CreateInstance(ft));
				Type item = ft.GetGenericArguments()[0];
				int count = (int)counted;
				for (int i = list.Count; i < count; i++)
					list.Add(Reference(item, key, field.Name + " " + i, parent, new Dictionary<Type, Component>(shared), inPrefab, own: true));
				field.SetValue(component, list);
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && !ft.IsAbstract && IsMissing(value))
			{
				// a wiring entry names what the field holds as an asset file does (a TextAsset by its path under data/)
				field.SetValue(component, wired != null ? Referenced(ft, wired) : Blank(ft, field.Name));
			}
		}
		// a field of the object one field holds gets the object another field holds
		// (data/scenes.json "links": "Class.field.inner" or "object.field.inner": "otherField"; "field.middle.inner" goes one object further)
		foreach (JProperty link in (Scenes["links"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
		{
			string prefix = new[] { cls, owner.name }.FirstOrDefault(p => link.Name.StartsWith(p + "."));
			if (prefix == null) continue;
			string[] at = link.Name.Substring(prefix.Length + 1).Split('.');
			object held = fields.FirstOrDefault(f => f.Name == at[0])?.GetValue(component);
			FieldInfo inner = null;
			Component target = null;
			foreach (string step in at.Skip(1))
			{
				if (target != null) held = inner.GetValue(target);
				target = (held as GameObject ?? (held as Component)?.gameObject)?.GetComponents<Component>()
					.FirstOrDefault(c => (inner = c.GetType().GetField(step, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) != null);
			}
			inner?.SetValue(target, fields.First(f => f.Name == (string)link.Value).GetValue(component));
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
	static object Reference(Type type, string key, string fieldName, GameObject owner, Dictionary<Type, Component> shared, bool inPrefab, bool own = false)
	{
		if (type.IsAbstract || type.IsInterface) return null;
		string name = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
		// a field named as a prefab, or one data/scenes.json "prefabs" lists (a vfx the game instantiates), holds a prefab
		if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || Given("prefabs", "", key) != null) return Prefab(type, Scoped("prefabs", key) ?? key, name);
		if (type == typeof(GameObject)) return AddListed(Child(owner, name).gameObject, key, shared, inPrefab);
		if (type == typeof(Camera) && Camera.main != null && !own) return Camera.main; // a viewer's own camera is listed in "own"
		if (type.Assembly == Game && !own)
		{
			if (shared.TryGetValue(type, out Component existing)) return existing;
			if (!inPrefab && UnityEngine.Object.FindObjectOfType(type) is Component alive) return alive;
		}
		if (type == typeof(Transform)) return AddListed(Child(owner, name).gameObject, key, shared, inPrefab).transform;
		if (type == typeof(RectTransform)) return Child(owner, name);
		GameObject child = Child(owner, name).gameObject;
		if (typeof(Selectable).IsAssignableFrom(type)) child.AddComponent<Image>();
		Component created = child.AddComponent(type);
		AddListed(child, key, shared, inPrefab);
		if (type.Assembly == Game && !own) shared[type] = created;
		// an animation on the object: data/scenes.json "animations" -> key -> { function: time } (its clip's events)
		if (Given("animations", "", key) is JObject clip)
			child.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip {
				events = clip.Properties().Select(p => new AnimationEvent { functionName = p.Name, time = (float)p.Value }).ToArray() } } };
		Scopes.Push(key);
		Fill(created, child, shared, inPrefab);
		Scopes.Pop();
		return created;
	}

	// the other components data/scenes.json "components" lists for the object a field holds (the game's own with their fields filled)
	static GameObject AddListed(GameObject go, string key, Dictionary<Type, Component> shared, bool inPrefab)
	{
		foreach (string extra in (Given("components", "", key) as JArray)?.Values<string>() ?? Enumerable.Empty<string>())
			if (go.AddComponent(TypeNamed(extra)) is Component added && added.GetType().Assembly == Game) Fill(added, go, shared, inPrefab);
		return go;
	}

	// A child object named after a field; it has a RectTransform, as the objects of a scene's canvases have.
	static RectTransform Child(GameObject owner, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(owner.transform, false);
		return Placed(child).AddComponent<RectTransform>();
	}

	// An object (or prefab) sits where data/scenes.json "layout" places an object of its name (its local position, scale, layer).
	static GameObject Placed(GameObject go)
	{
		if (Scenes["layout"]?[go.name] is JObject at)
		{
			if (at["localPosition"] != null) go.transform.localPosition = Vector(at["localPosition"]);
			if (at["localScale"] != null) go.transform.localScale = Vector(at["localScale"]);
			if (at["layer"] != null) go.layer = (int)at["layer"];
		}
		return go;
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
		GameObject prefab = Placed(new GameObject(name));
		prefab.transform.SetParent(PrefabHolder.transform, false);
		prefab.AddComponent<RectTransform>(); // (a Transform all the same for 3D prefabs)
		Prefabs[key] = prefab;
		Dictionary<Type, Component> inner = new Dictionary<Type, Component>();
		List<Type> types = new List<Type>();
		List<Type> listed = ((Scenes["prefabs"]?[key] as JArray)?.Values<string>() ?? Enumerable.Empty<string>())
			.Select(TypeNamed).ToList();
		if (type != typeof(GameObject)) types.Add(type);
		else if (Game.GetType("TG_" + name.Replace("Prefab", "").Replace("prefab", "").TrimStart('_'), false, true) is Type named && typeof(Component).IsAssignableFrom(named)
			&& !key.StartsWith(named.Name + ".") && !listed.Any(named.IsAssignableFrom))
			types.Add(named); // m_CommanderButtonPrefab holds a TG_CommanderButton (TG_CardDraftingVfx's own vfx prefab does not; a listed subclass stands for it)
		types.AddRange(listed);
		Scopes.Push(key);
		foreach (Type t in types)
		{
			Component c = t == typeof(Transform) ? prefab.transform : prefab.AddComponent(t);
			if (t.Assembly == Game) { inner[t] = c; Fill(c, prefab, inner, true); }
		}
		Scopes.Pop();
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
	static ScriptableObject SceneAsset(Type type, string wired, string fieldName)
	{
		string bare = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
		string byField = bare.Length > 0 ? char.ToUpperInvariant(bare[0]) + bare.Substring(1) : bare;
		string name = wired
			?? (File.Exists(AssetFile(byField)) ? byField : File.Exists(AssetFile(type.Name)) ? type.Name : null);
		return name != null ? LoadAsset(name, type) : type.IsAbstract ? null : LoadAsset("#" + type.FullName, type);
	}

	public static ScriptableObject LoadAsset(string name, Type expected)
	{
		if (Assets.TryGetValue(name, out ScriptableObject cached)) return cached;
		JObject json = AssetJson(name);
		Type type = json?["type"] != null ? (Game.GetType((string)json["type"]) ?? typeof(GameObject).Assembly.GetType((string)json["type"]) ?? throw new TypeLoadException((string)json["type"])) : expected;
		ScriptableObject asset = ScriptableObject.CreateInstance(type);
		asset.name = name.TrimStart('#');
		Assets[name] = asset;
		if (json == null && !name.StartsWith("#")) Console.WriteLine("[host] asset " + name + " not found: a blank " + type.Name);
		Populate(asset, json);
		return asset;
	}

	static JObject AssetJson(string name) => name.StartsWith("#") || !File.Exists(AssetFile(name)) ? null : JObject.Parse(File.ReadAllText(AssetFile(name)));

	static void Populate(ScriptableObject asset, JObject json)
	{
		if (json?["fields"] is JObject fields)
			using (JsonReader reader = fields.CreateReader()) AssetSerializer.Populate(reader, asset);
		SerializedDefaults(asset, 0);
	}

	// The same asset object (scenes and prefabs keep it) with each field back to its default, then to its file's value.
	static void Reload(string name, ScriptableObject asset)
	{
		ScriptableObject fresh = ScriptableObject.CreateInstance(asset.GetType());
		for (Type t = asset.GetType(); t != typeof(ScriptableObject); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly) f.SetValue(asset, f.GetValue(fresh));
		Populate(asset, AssetJson(name));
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
	static object Referenced(Type type, string name)
	{
		if (typeof(ScriptableObject).IsAssignableFrom(type)) return LoadAsset(name, type);
		if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(Path.Combine(DataDir, name)));
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return Prefab(type, name, name);
		return Blank(type, name);
	}

	class AssetReferenceConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => typeof(UnityEngine.Object).IsAssignableFrom(objectType);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return reader.TokenType == JsonToken.Null ? null : Referenced(objectType, (string)reader.Value);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
	}

	#endregion
}
