// Stand-in for Unity's engine (UnityEngine): the frame loop, scene/prefab registry, object lifetime, cloning and
// message dispatch that Unity's native side does. EngineHost is the stand-in's own hook for the host program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();		// live scene objects, creation order
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();	// added during a build: filled, then woken
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, GameObject> s_templates = new Dictionary<string, GameObject>();
		static int s_deferDepth, s_templateDepth;
		static bool s_inStep;
		static string s_pendingLevel;
		static AsyncOperation s_pendingOp;
		const int FillDepthLimit = 2;	// user components (depth 0) and their placeholders (depth 1) get their fields filled
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }
		/// <summary>Base URL ("http://127.0.0.1:7080") that WWW requests for hosts ending in ".example" go to; from CLIENT_WEB_REDIRECT.</summary>
		public static string WebRedirect { get; set; } = Environment.GetEnvironmentVariable("CLIENT_WEB_REDIRECT");
		/// <summary>The platform the game is told it runs on: CLIENT_PLATFORM=Android makes it Android; otherwise this machine's.</summary>
		/// <summary>What the game called on its host page (Application.ExternalCall), in order.</summary>
		public static readonly List<string> PageCalls = new List<string>();
		public static bool Android { get; set; } = Environment.GetEnvironmentVariable("CLIENT_PLATFORM") == "Android";
		/// <summary>Folder of the shipped data files read by Resources.Load as TextAssets.</summary>
		public static string DataRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Every exception a message, coroutine or Invoke threw (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void RegisterScene(string name, Action build)
		{
			s_scenes[name] = build;
		}
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			s_prefabs[path] = build;
			s_templates.Remove(path);
			foreach (string key in new List<string>(s_assets.Keys)) if (key.Contains(":" + path + "|")) s_assets.Remove(key);
		}

		// ---------------- frame ----------------
		/// <summary>One frame: Start, FixedUpdate, the bodies' flight, Update, Invoke timers, coroutines, LateUpdate, then destroys and level loads.</summary>
		public static void Step(float deltaTime)
		{
			s_inStep = true;
			try
			{
				Time.Advance(deltaTime);
				Input.NextFrame();
				for (int pass = 0; pass < 8; pass++)
				{
					bool any = false;
					foreach (MonoBehaviour b in s_behaviours.ToArray())
					{
						if (b.m_started || !IsLive(b)) continue;
						any = true;
						b.m_started = true;
						IEnumerator r = Message(b, "Start") as IEnumerator;
						if (r != null && IsLive(b)) b.StartCoroutine(r);
					}
					if (!any) break;
				}
				// FixedUpdate and the body simulation run exactly once per Step, using the frame's
				// own length. Unity runs them at its fixed timestep, zero or more times a frame.
				RunPhase("FixedUpdate");
				Rigidbody.Simulate(deltaTime);
				RunPhase("Update");
				RunInvokes();
				RunCoroutines();
				RunPhase("LateUpdate");
				foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
					if (d.Value <= Time.time) { s_destroys.Remove(d); DestroyNow(d.Key); }
				if (s_pendingLevel != null)
				{
					string level = s_pendingLevel;
					AsyncOperation op = s_pendingOp;
					s_pendingLevel = null; s_pendingOp = null;
					LoadLevelNow(level);
					if (op != null) op.m_done = true;
				}
			}
			finally { s_inStep = false; }
		}

		static void RunPhase(string message)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_started && IsLive(b)) Message(b, message);
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears time, PlayerPrefs, Input and host flags.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if ((object)go.transform.m_parent == null) DestroyNow(go);
			foreach (Object o in s_assets.Values) if ((object)o != null) o.m_destroyed = true;
			foreach (GameObject t in s_templates.Values) MarkDestroyed(t.transform);
			s_templates.Clear();
			s_objects.Clear(); s_behaviours.Clear(); s_deferred.Clear(); s_destroys.Clear(); s_assets.Clear();
			s_coroutines.Clear(); s_invokes.Clear();
			s_deferDepth = 0; s_templateDepth = 0; s_pendingLevel = null; s_pendingOp = null;
			Time.Clear(); Input.Clear(); PlayerPrefs.DeleteAll();
			Application.s_loadedLevelName = ""; Application.s_logCallback = null;
			QuitRequested = false; PageCalls.Clear();
			lock (Exceptions) Exceptions.Clear();
		}

		// ---------------- levels ----------------
		internal static void RequestLevel(string name, AsyncOperation op)
		{
			if (op == null && !s_inStep && s_deferDepth == 0) { LoadLevelNow(name); return; }
			if (s_pendingOp != null) s_pendingOp.m_done = true;	// superseded: the later request wins
			s_pendingLevel = name;
			s_pendingOp = op;
		}

		/// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the registered scene (an unknown name gives an empty scene).</summary>
		static void LoadLevelNow(string name)
		{
			Action build;
			s_scenes.TryGetValue(name, out build);
			foreach (GameObject go in s_objects.ToArray())
				if ((object)go.transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
			s_destroys.RemoveAll(d => Object.IsNull(d.Key));
			Application.s_loadedLevelName = name;
			// An unregistered name still destroys the current roots and sets loadedLevelName,
			// which leaves an empty scene. Unity logs an error and keeps the current level.
			if (build == null) return;
			int start = BeginDefer();
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EndDefer(start); }
		}

		// ---------------- objects ----------------
		internal static bool BuildingTemplate { get { return s_templateDepth > 0; } }
		internal static void Register(GameObject go) { if (!go.m_template) s_objects.Add(go); }
		internal static GameObject[] SceneObjects() { return s_objects.ToArray(); }

		internal static Component AddComponent(GameObject go, Type type, int depth)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return c;
			b.m_fillDepth = depth;
			if (!go.m_template) s_behaviours.Add(b);
			if (s_deferDepth > 0) { b.m_pending = true; s_deferred.Add(b); }
			else { Fill(b); Refresh(b); }
			return c;
		}

		static int BeginDefer() { s_deferDepth++; return s_deferred.Count; }
		static void EndDefer(int start)
		{
			try { for (int i = start; i < s_deferred.Count; i++) Fill(s_deferred[i]); }
			finally { s_deferDepth--; }
			List<MonoBehaviour> items = s_deferred.GetRange(start, s_deferred.Count - start);
			s_deferred.RemoveRange(start, items.Count);
			foreach (MonoBehaviour b in items) b.m_pending = false;
			foreach (MonoBehaviour b in items) Refresh(b);
		}

		internal static bool IsLive(MonoBehaviour b) { return (object)b != null && b.m_enabledCalled && !b.m_destroyed; }

		/// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity and `enabled`.</summary>
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.m_pending || b.m_destroyed) return;
			GameObject go = b.m_gameObject;
			bool active = !go.m_template && go.activeInHierarchy;
			if (!active) StopCoroutinesOf(b);
			if (active && !b.m_awoken) { b.m_awoken = true; Message(b, "Awake"); }
			bool live = active && b.enabled && !b.m_destroyed && go.activeInHierarchy;
			if (live && !b.m_enabledCalled) { b.m_enabledCalled = true; Message(b, "OnEnable"); }
			else if (!live && b.m_enabledCalled) { b.m_enabledCalled = false; Message(b, "OnDisable"); }
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (MonoBehaviour b in Behaviours(go)) Refresh(b);
		}

		static List<MonoBehaviour> Behaviours(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), true)) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void QueueDestroy(Object obj, float t) { s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ((object)go != null)
			{
				List<MonoBehaviour> list = Behaviours(go);
				foreach (MonoBehaviour b in list) if (b.m_enabledCalled) { b.m_enabledCalled = false; Message(b, "OnDisable"); }
				foreach (MonoBehaviour b in list) if (b.m_awoken && !b.m_destroyed) Message(b, "OnDestroy");
				if (Object.IsNull(go)) return;
				go.transform.SetParentRaw(null);
				MarkDestroyed(go.transform);
			}
			else if ((object)comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					if (b.m_enabledCalled) { b.m_enabledCalled = false; Message(b, "OnDisable"); }
					if (b.m_awoken) Message(b, "OnDestroy");
					Forget(b);
				}
				comp.m_gameObject.m_components.Remove(comp);
				comp.m_destroyed = true;
			}
			else obj.m_destroyed = true;
		}

		static void MarkDestroyed(Transform t)
		{
			GameObject go = t.m_gameObject;
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
				if (c is MonoBehaviour) Forget((MonoBehaviour)c);
			}
			go.m_destroyed = true;
			s_objects.Remove(go);
			foreach (Transform child in t.m_children) MarkDestroyed(child);
		}

		static void Forget(MonoBehaviour b)
		{
			b.m_destroyed = true;
			s_behaviours.Remove(b);
			StopCoroutinesOf(b);
			s_invokes.RemoveAll(i => (object)i.owner == b);
		}

		// ---------------- prefabs and assets ----------------
		/// <summary>Builds a hidden prefab template: not in the scene, never Awake; Instantiate clones it.</summary>
		static GameObject BuildTemplate(Func<GameObject> build)
		{
			GameObject go = null;
			s_templateDepth++;
			int start = BeginDefer();
			try { go = build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EndDefer(start); s_templateDepth--; }
			// A build that throws or returns null yields an empty "Missing Prefab" object. Unity's
			// Resources.Load gives null for a prefab it does not have.
			if ((object)go == null) { s_templateDepth++; go = new GameObject("Missing Prefab"); s_templateDepth--; }
			MarkTemplate(go.transform);
			return go;
		}

		static void MarkTemplate(Transform t)
		{
			GameObject go = t.m_gameObject;
			go.m_template = true;
			s_objects.Remove(go);
			foreach (Component c in go.m_components) if (c is MonoBehaviour) s_behaviours.Remove((MonoBehaviour)c);
			foreach (Transform child in t.m_children) MarkTemplate(child);
		}

		/// <summary>Resources.Load / AssetBundle.Load: registered prefab, shipped text file, else a blank placeholder.</summary>
		internal static Object LoadAsset(string path, Type type, bool fromBundle)
		{
			bool registered = s_prefabs.ContainsKey(path);
			// An untyped bundle load of an unregistered name is taken as a Texture2D request.
			// Unity returns whatever asset the bundle stores under that name.
			if (type == null && fromBundle && !registered) type = typeof(Texture2D);	// untyped bundle loads here are icon textures
			string key = (fromBundle ? "bundle:" : "res:") + path + "|" + (type == null ? "" : type.FullName);
			Object cached;
			if (s_assets.TryGetValue(key, out cached) && !Object.IsNull(cached)) return cached;
			bool wantsObject = type == null || type == typeof(Object) || type == typeof(GameObject);
			bool wantsComponent = type != null && typeof(Component).IsAssignableFrom(type);
			string leaf = path.Substring(path.LastIndexOf('/') + 1);
			Object result;
			string file;
			if (registered && (wantsObject || wantsComponent))
			{
				GameObject go;
				if (!s_templates.TryGetValue(path, out go) || Object.IsNull(go)) s_templates[path] = go = BuildTemplate(s_prefabs[path]);
				result = wantsComponent ? go.GetComponent(type) : go;
			}
			else if (!fromBundle && (type == null || type == typeof(Object) || type == typeof(TextAsset)) && (file = DataFile(path)) != null)
				result = new TextAsset(leaf, File.ReadAllBytes(file));
			else if (type == typeof(TextAsset)) result = null;
			else if (wantsObject) result = BuildTemplate(() => new GameObject(leaf));
			else if (wantsComponent && !type.IsAbstract) result = BuildTemplate(() => { GameObject g = new GameObject(leaf); g.AddComponent(type); return g; }).GetComponent(type);
			else result = MakeBlank(type, leaf);
			// Only a TextAsset request for an absent file gives null. Every other unknown path is
			// cached as an empty object or a blank asset, where Unity's Resources.Load returns
			// null.
			s_assets[key] = result;
			return result;
		}

		static string DataFile(string path)
		{
			foreach (string ext in new[] { ".txt", ".bytes", ".csv", ".json", ".xml", "" })
			{
				string f = Path.Combine(DataRoot, path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		/// <summary>A blank engine asset (Texture2D, Material, AudioClip ...) standing in for missing art.</summary>
		internal static Object MakeBlank(Type type, string name)
		{
			if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			Object o = null;
			try { o = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException)
			{
				ConstructorInfo best = null;
				foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (best == null || c.GetParameters().Length < best.GetParameters().Length) best = c;
				if (best == null) return null;
				ParameterInfo[] ps = best.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
				o = (Object)best.Invoke(args);
			}
			o.name = name;
			return o;
		}

		// ---------------- Instantiate ----------------
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).m_gameObject;
			if ((object)src == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			int start = BeginDefer();
			GameObject root;
			try
			{
				root = CloneTree(src, map);
				root.name = src.name + "(Clone)";
				root.transform.localPosition = position ?? src.transform.position;
				root.transform.localRotation = rotation ?? src.transform.rotation;
				foreach (KeyValuePair<object, object> kv in map)
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			}
			finally { EndDefer(start); }
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[src] = go; map[st] = t;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				go.m_components.Add(n);
				map[c] = n;
				if (c is Behaviour) ((Behaviour)n).SetEnabledSilently(((Behaviour)c).enabled);
				MonoBehaviour b = n as MonoBehaviour;
				if (b == null) continue;
				b.m_fillDepth = ((MonoBehaviour)c).m_fillDepth;
				b.m_pending = true;
				s_deferred.Add(b);
				if (!go.m_template) s_behaviours.Add(b);
			}
			foreach (Transform child in st.m_children)
				if (!child.m_destroyed) CloneTree(child.m_gameObject, map).transform.SetParentRaw(t);
			return go;
		}

		static bool IsCoreBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				&& !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		/// <summary>Copies serialized fields (all fields of engine components), remapping references into the clone.</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && !IsCoreBase(t) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(AnyInstance))
				{
					if (f.IsLiteral || (!engine && !IsSerialized(f))) continue;
					bool ok;
					object v = CloneValue(f.GetValue(src), map, engine, 0, out ok);
					if (ok) f.SetValue(dst, v);
				}
			}
		}

		static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object CloneValue(object v, Dictionary<object, object> map, bool engine, int depth, out bool ok)
		{
			ok = true;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type type = v.GetType();
			if (type.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				if (!type.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) { bool k; a.SetValue(CloneValue(a.GetValue(i), map, engine, depth + 1, out k), i); }
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) { bool k; list.Add(CloneValue(e, map, engine, depth + 1, out k)); }
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && depth < 4)
			{
				object copy = s_memberwise.Invoke(v, null);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(AnyInstance))
					{
						bool k;
						object fv = CloneValue(f.GetValue(v), map, engine, depth + 1, out k);
						if (k) f.SetValue(copy, fv);
					}
				return copy;
			}
			ok = engine;	// engine-side state is shared; other unserializable values keep the clone's own initial value
			return v;
		}

		// ---------------- placeholders for scene references ----------------
		/// <summary>
		/// Gives null serialized GameObject/Transform/Component fields a blank child object (what a scene would have set),
		/// null arrays/lists an empty one, strings "", art (Texture, Material ...) a blank asset, [Serializable] classes an instance. A field whose type is a singleton-style MonoBehaviour (a static member of its
		/// own type) gets the live instance if one exists, never a second instance.
		/// </summary>
		static void Fill(MonoBehaviour b)
		{
			// Unity leaves an unassigned object reference null. Here a null GameObject, Transform
			// or component field instead gets a new empty child object carrying that component,
			// nested at most FillDepthLimit levels deep.
			if (b.m_fillDepth >= FillDepthLimit || b.m_destroyed) return;
			for (Type t = b.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AnyInstance))
				{
					if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(b) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (ft == typeof(GameObject)) v = Placeholder(b, f.Name);
					else if (ft == typeof(Transform)) v = Placeholder(b, f.Name).transform;
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))
					{
						// Unity never assigns these. Here such a field gets the first live
						// instance found in s_behaviours, or stays null when there is none.
						if (typeof(MonoBehaviour).IsAssignableFrom(ft) && IsSingleton(ft)) v = FindLive(ft);
						else v = AddComponent(Placeholder(b, f.Name), ft, b.m_fillDepth + 1);
					}
					else if (ft == typeof(string)) v = "";
					else if (typeof(Object).IsAssignableFrom(ft) && ft.Assembly == typeof(Object).Assembly && ft != typeof(TextAsset) && ft != typeof(AssetBundle)
						&& !typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject)) v = MakeBlank(ft, f.Name);	// art: Texture, Material, AudioClip ...
					else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly != typeof(object).Assembly
						&& ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
					if (v != null) f.SetValue(b, v);
				}
		}

		static GameObject Placeholder(MonoBehaviour owner, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParentRaw(owner.transform);
			if (owner.m_gameObject.m_template && !go.m_template) MarkTemplate(go.transform);
			return go;
		}

		static readonly Dictionary<Type, bool> s_singleton = new Dictionary<Type, bool>();
		static bool IsSingleton(Type type)
		{
			bool r;
			if (s_singleton.TryGetValue(type, out r)) return r;
			const BindingFlags st = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && !r && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(st)) r |= OwnType(f.FieldType, type);
				foreach (PropertyInfo p in t.GetProperties(st)) r |= OwnType(p.PropertyType, type);
			}
			return s_singleton[type] = r;
		}
		static bool OwnType(Type member, Type type)
		{
			return typeof(MonoBehaviour).IsAssignableFrom(member) && member != typeof(MonoBehaviour) && member.IsAssignableFrom(type);
		}
		static MonoBehaviour FindLive(Type type)
		{
			foreach (MonoBehaviour b in s_behaviours) if (type.IsInstanceOfType(b) && !b.m_destroyed) return b;
			return null;
		}

		// ---------------- messages by name ----------------
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<string, List<MethodInfo>> s_methods = new Dictionary<string, List<MethodInfo>>();

		/// <summary>Calls a parameterless Unity message (Awake, Update ...) declared anywhere in the class chain.</summary>
		static object Message(MonoBehaviour b, string name)
		{
			Type type = b.GetType();
			Dictionary<string, MethodInfo> table;
			if (!s_messages.TryGetValue(type, out table)) s_messages[type] = table = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!table.TryGetValue(name, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null);
				table[name] = m;
			}
			return m == null ? null : Call(b, m, null);
		}

		/// <summary>The method a SendMessage/Invoke/StartCoroutine(string) reaches: parameterless or one parameter.</summary>
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			string key = type.AssemblyQualifiedName + "::" + name;
			List<MethodInfo> list;
			if (!s_methods.TryGetValue(key, out list))
			{
				list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(AnyInstance))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				s_methods[key] = list;
			}
			MethodInfo best = null;
			foreach (MethodInfo m in list)
			{
				ParameterInfo[] ps = m.GetParameters();
				bool fits = value == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value);
				if (fits) return m;
				if (best == null) best = m;
			}
			return best;
		}

		/// <summary>Invokes a method by reflection; an exception is logged (Unity goes on with the next receiver).</summary>
		internal static object Call(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object a = value;
				if (a == null || !pt.IsInstanceOfType(a))
				{
					try { a = a == null ? null : Convert.ChangeType(a, pt); } catch { a = null; }
					if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
				}
				args = new object[] { a };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		/// <summary>SendMessage to one object: every MonoBehaviour on it that has the method. True if any had it.</summary>
		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), name, value);
				if (m == null) continue;
				any = true;
				Call(b, m, value);
			}
			return any;
		}

		internal static string RedirectUrl(string url)
		{
			Uri uri;
			if (string.IsNullOrEmpty(WebRedirect) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) return url;
			if ((uri.Scheme != "http" && uri.Scheme != "https") || !uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase)) return url;
			return WebRedirect.TrimEnd('/') + uri.PathAndQuery;
		}
	}
}
