// Stand-in for Unity's player loop: runs frames in a fixed 1/30 s of game time, sends Unity's
// messages by reflection, runs coroutines, loads the scenes the host registers by name, and makes
// the blank placeholders that stand for missing scene and prefab content (see DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives the game's MonoBehaviours frame by frame in place of Unity. Frame advances Time,
	/// sends Start to behaviours not yet started, and sends FixedUpdate, Update, LateUpdate and
	/// OnGUI by reflection. It steps coroutines, each held as a stack of nested enumerators, then
	/// runs queued destroys and any requested scene load. While a scene, clone or placeholder is
	/// being built, Awake and OnEnable wait in a shared list and go out once the build is complete.
	/// Scene and asset builds fill null serialized reference fields with a same-named scene object
	/// or a blank placeholder child.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int stepFrame;
		internal bool done;
	}

	public static class PlayerLoop
	{
		public const float FrameTime = 1f / 30f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static List<MonoBehaviour> deferredAwake;
		static string pendingScene;
		internal static int buildingAssets;

		/// <summary>Exceptions the game's messages and coroutines threw (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static string LoadedScene { get; private set; }
		public static int LoadedSceneIndex { get; private set; }
		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Destroys every object and forgets the game's time and state held here.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); Exceptions.Clear();
			pendingScene = null; LoadedScene = null; QuitRequested = false; deferredAwake = null;
			Time.Reset(); Input.Reset(); GUI.Reset(); Resources.Reset(); PlayerPrefs.Reset(); Random.InitState(0);
		}

		// ---- objects
		internal static void Register(GameObject g) { if (!g.isAsset) objects.Add(g); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<Component> FindComponents(Type type, bool includeInactive)
		{
			return LiveObjects().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.LiveComponents()).Where(type.IsInstanceOfType).ToList();
		}
		/// <summary>The live component of a type, on an object of that name if one is given, preferring one on an active object (the host's "tap").</summary>
		public static Component FindLive(Type type, string name = null)
		{
			Func<Component, bool> named = c => name == null || c.name == name;
			return FindComponents(type, false).FirstOrDefault(named) ?? FindComponents(type, true).FirstOrDefault(named);
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject root, bool includeInactive)
		{
			return root.SelfAndDescendants(includeInactive).SelectMany(g => g.LiveComponents()).OfType<MonoBehaviour>().ToList();
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject g = c.gameObject;
			if (g.isAsset || !(c is MonoBehaviour mb) || !g.activeInHierarchy) return;
			if (deferredAwake != null) deferredAwake.Add(mb); else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			if (mb.enabledFlag && !mb.onEnableSent && mb.gameObject.activeInHierarchy) { mb.onEnableSent = true; Send(mb, "OnEnable"); }
		}

		internal static void ActiveChanged(GameObject g, bool active)
		{
			if (active)
			{
				var list = Behaviours(g, false);
				if (deferredAwake != null) deferredAwake.AddRange(list); else foreach (var mb in list) Wake(mb);
				return;
			}
			foreach (var mb in Behaviours(g, true))
			{
				coroutines.RemoveAll(c => c.owner == mb);
				if (mb.onEnableSent) { mb.onEnableSent = false; Send(mb, "OnDisable"); }
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabledFlag && !mb.onEnableSent) { mb.onEnableSent = true; Send(mb, "OnEnable"); }
			else if (!mb.enabledFlag && mb.onEnableSent) { mb.onEnableSent = false; Send(mb, "OnDisable"); }
		}

		internal static void ScheduleDestroy(Object o) { pendingDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToList()) DestroyComponent(c);
				g.transform.parentRef?.children.Remove(g.transform);
				g.transform.parentRef = null;
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb.destroyed)
			{
				coroutines.RemoveAll(x => x.owner == mb);
				if (mb.onEnableSent) { mb.onEnableSent = false; Send(mb, "OnDisable"); }
				if (mb.awoken) Send(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- blank placeholders
		internal static GameObject PlaceholderChild(GameObject parent, string name)
		{
			if (parent.isAsset) buildingAssets++;
			try
			{
				var child = new GameObject(name) { isPlaceholder = true, layer = parent.layer };
				child.transform.SetParent(parent.transform);
				return child;
			}
			finally { if (parent.isAsset) buildingAssets--; }
		}

		internal static Component AddToPlaceholder(GameObject g, Type type)
		{
			return WakeAfter(() =>
			{
				var c = g.AddComponent(type);
				FillFields(c, !g.isAsset, 0);
				return c;
			});
		}

		/// <summary>Runs build with Awake/OnEnable held back, then sends them (unless an outer build holds them).</summary>
		static T WakeAfter<T>(Func<T> build)
		{
			var outer = deferredAwake;
			if (outer == null) deferredAwake = new List<MonoBehaviour>();
			T result = build();
			if (outer == null)
			{
				var list = deferredAwake; deferredAwake = null;
				foreach (var mb in list) Wake(mb);
			}
			return result;
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
				&& (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static bool IsSceneRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		/// <summary>
		/// Fills the null serialized fields of a scene or placeholder component as the missing scene
		/// data would: with the scene's own object where one fits, else a blank placeholder child.
		/// </summary>
		internal static void FillFields(Component c, bool searchScene, int depth)
		{
			foreach (var f in SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(c);
				if (value != null) continue;
				if (IsSceneRef(t))
				{
					if (depth > 4) continue;
					Object found = searchScene ? FindSceneMatch(t, f.Name, c) : null;
					if (found == null)
					{
						GameObject child = PlaceholderChild(c.gameObject, f.Name);
						found = t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : child.AddComponent(t);
						if (found is Component fc && !(found is Transform)) FillFields(fc, searchScene, depth + 1);
					}
					f.SetValue(c, found);
				}
				else if (Resources.Blank(t, f.Name) is Object blank) f.SetValue(c, blank);
				else if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		static Object FindSceneMatch(Type t, string fieldName, Component owner)
		{
			var named = LiveObjects().Where(g => !g.isPlaceholder && string.Equals(g.name, fieldName, StringComparison.OrdinalIgnoreCase));
			if (t == typeof(GameObject)) return named.FirstOrDefault();
			var byName = named.Select(g => g.components.FirstOrDefault(x => t.IsInstanceOfType(x))).FirstOrDefault(x => x != null);
			if (byName != null) return byName;
			if (t == typeof(Transform) || t.Assembly == typeof(Object).Assembly) return null;
			var all = LiveObjects().Where(g => !g.isPlaceholder).SelectMany(g => g.components).Where(x => t.IsInstanceOfType(x) && x != owner).ToList();
			return all.Count == 1 ? all[0] : null;
		}

		// ---- instantiate
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = WakeAfter(() =>
			{
				GameObject g = CopyTree(source, null, map);
				g.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
				return g;
			});
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { isPlaceholder = source.isPlaceholder, layer = source.layer };
			g.activeSelfFlag = source.activeSelfFlag;
			map[source] = g;
			Transform st = source.transform, t = g.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
			if (parent != null) { t.parentRef = parent; parent.children.Add(t); }
			foreach (Component sc in source.components.Skip(1).Where(x => !x.destroyed))
			{
				var c = (Component)Activator.CreateInstance(sc.GetType());
				// A serialized field holding an instance of a plain serializable class ends up
				// shared by the clone and the original, since the later remap copies only arrays,
				// List<T> and references inside the copied tree. Unity instead gives the clone its
				// own copy of such data.
				foreach (var f in SerializedFields(sc.GetType())) f.SetValue(c, f.GetValue(sc));
				if (sc is Behaviour sb) ((Behaviour)c).enabledFlag = sb.enabledFlag;
				c.gameObjectRef = g;
				g.components.Add(c);
				map[sc] = c;
			}
			foreach (Transform child in st.children.ToList()) CopyTree(child.gameObject, t, map);
			foreach (Component c in g.components.Skip(1)) ComponentAdded(c);
			return g;
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o && map.TryGetValue(o, out Object m)) return m;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(MapValue(e, map));
				return copy;
			}
			return v;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(c.GetType())) f.SetValue(c, MapValue(f.GetValue(c), map));
		}

		// ---- messages
		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null && t != typeof(object); t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethod).ToList();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0)
					?? ms.FirstOrDefault(m => m.GetParameters().All(p => p.IsOptional));
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a method by name as Unity's messages do; a returned IEnumerator runs as a coroutine.</summary>
		internal static object CallMethod(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return null;
			var ps = m.GetParameters();
			object[] call = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				call[i] = args != null && i < args.Length ? args[i] : ps[i].IsOptional ? ps[i].DefaultValue : null;
				if (call[i] != null && !ps[i].ParameterType.IsInstanceOfType(call[i]) && call[i] is IConvertible)
					call[i] = Convert.ChangeType(call[i], ps[i].ParameterType);
			}
			try { return m.Invoke(mb, call); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void SendTo(MonoBehaviour mb, string name, object[] args)
		{
			if (CallMethod(mb, name, args) is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
		}
		static void Send(MonoBehaviour mb, string name, params object[] args) { SendTo(mb, name, args.Length == 0 ? null : args); }

		public static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		static void SendToAll(string name, params object[] args) { Broadcast(name, false, args); }
		static void Broadcast(string name, bool startedOnly, params object[] args)
		{
			foreach (var mb in AllActiveBehaviours())
				if (mb.awoken && !mb.destroyed && mb.isActiveAndEnabled && (mb.started || !startedOnly)) Send(mb, name, args);
		}

		static List<MonoBehaviour> AllActiveBehaviours()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var co in coroutines.Where(c => c.owner == owner && match(c)).ToList()) { co.done = true; coroutines.Remove(co); }
		}

		static void Step(Coroutine co)
		{
			co.waitingOn = null;
			co.stepFrame = Time.frameCount;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); more = false; co.stack.Clear(); break; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = y;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, string phase)
		{
			object w = co.waitingOn;
			switch (w)
			{
				case WaitForEndOfFrame _: return phase == "end";
				case WaitForSeconds _: return phase == "update" && Time.time >= co.resumeAt - 0.0001f;
				case WWW www: return phase == "update" && www.isDone;
				case Coroutine other: return phase == "update" && other.done;
				default: return phase == "update" && Time.frameCount > co.stepFrame;
			}
		}

		static void RunCoroutines(string phase)
		{
			foreach (var co in coroutines.ToList())
				if (!co.done && !co.owner.destroyed && co.owner.gameObject.activeInHierarchy && Ready(co, phase)) Step(co);
		}

		// ---- the frame
		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys, scene loads.</summary>
		public static void Frame()
		{
			Time.Advance();
			foreach (var mb in AllActiveBehaviours())
				if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			// FixedUpdate is sent exactly once per frame, just before Update, so it runs on the
			// same 1/30 s step. Unity instead runs FixedUpdate zero or more times per frame to
			// keep its own fixed timestep.
			Broadcast("FixedUpdate", true);
			Broadcast("Update", true);
			RunCoroutines("update");
			Broadcast("LateUpdate", true);
			GUI.BeginFrame();
			Broadcast("OnGUI", true);
			GUI.EndFrame();
			RunCoroutines("end");
			Input.EndFrame();
			var due = pendingDestroy.ToList();
			pendingDestroy.Clear();
			foreach (var o in due) DestroyNow(o);
			if (pendingScene != null) LoadNow();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		// ---- scenes
		internal static void RequestLoad(string name) { pendingScene = name; }

		/// <summary>Loads a registered scene now (the host's first scene); LoadLevel waits for the frame's end.</summary>
		public static void LoadNow(string name) { pendingScene = name; LoadNow(); }

		static void LoadNow()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			LoadedScene = name;
			LoadedSceneIndex = sceneOrder.IndexOf(name);
			deferredAwake = new List<MonoBehaviour>();
			int before = objects.Count;
			try { scenes[name](); }
			catch (Exception e) { Report(e); }
			var built = objects.Skip(before).ToList();
			foreach (var c in built.SelectMany(g => g.components).ToList())
				if (!(c is Transform) && !c.gameObject.isPlaceholder) FillFields(c, true, 0);
			var woken = deferredAwake;
			deferredAwake = null;
			foreach (var mb in woken) Wake(mb);
			SendToAll("OnLevelWasLoaded", LoadedSceneIndex);
		}

		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

		public static void Quit()
		{
			SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}
	}
}
