// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain engine of our own that keeps Unity's rules the game relies on.
// The player loop that drives it is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Unity writes the full type name with its namespace, as "Cube (UnityEngine.GameObject)",
		/// while this gives the short name, "Cube (GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) PlayerLoop.ScheduleDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) PlayerLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return PlayerLoop.Instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = PlayerLoop.Instantiate(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			return PlayerLoop.FindComponents(type, false).FirstOrDefault();
		}
		public static Object[] FindObjectsOfType(Type type) { return ArrayOf(type, PlayerLoop.FindComponents(type, false).ToList()); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		/// <summary>The objects in an array of the type asked for, as Unity hands them out.</summary>
		internal static Object[] ArrayOf(Type type, IList objects)
		{
			var array = (Object[])Array.CreateInstance(type, objects.Count);
			objects.CopyTo(array, 0);
			return array;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		/// <summary>A blank stand-in for missing scene or prefab content (see DESIGN.md).</summary>
		public bool isPlaceholder;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = PlayerLoop.buildingAssets > 0;
			components.Add(new Transform { gameObjectRef = this });
			PlayerLoop.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			if (!isAsset && wasActive != activeInHierarchy) PlayerLoop.ActiveChanged(this, value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObjectRef = this;
			components.Add(c);
			PlayerLoop.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			Component c = LiveComponents().FirstOrDefault(type.IsInstanceOfType);
			// A placeholder object gets a new component of a missing concrete type and returns it,
			// where Unity would return null.
			if (c == null && isPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
				c = PlayerLoop.AddToPlaceholder(this, type);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return LiveComponents().OfType<T>().ToArray(); }
		internal IEnumerable<Component> LiveComponents() { return components.Where(x => !x.destroyed); }

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive))
					yield return g;
		}
		public T GetComponentInChildren<T>()
		{
			return SelfAndDescendants(false).SelectMany(g => g.LiveComponents()).OfType<T>().FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.LiveComponents()).OfType<T>().ToArray();
		}
		/// <summary>
		/// Inactive parents are searched too, while Unity's GetComponentInParent without an
		/// argument skips inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.LiveComponents().OfType<T>().FirstOrDefault();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>
		/// Only an exact name matches here, while Unity's GameObject.Find also takes a path with
		/// '/'.
		/// </summary>
		public static GameObject Find(string name)
		{
			return PlayerLoop.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// The options argument is ignored, so no error is logged when nothing receives the
		/// message, unlike Unity under RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) PlayerLoop.SendTo(mb, methodName, value == null ? null : new[] { value });
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;
		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				PlayerLoop.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && gameObjectRef.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = PlayerLoop.CallMethod(this, methodName, value == null ? null : new[] { value }) as IEnumerator;
			return routine == null ? null : PlayerLoop.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, c => c.root == routine); }
		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, c => c.methodName == methodName); }
	}

	public class Transform : Component
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value); }
		}
		/// <summary>
		/// Local position, rotation and scale are kept, so the world position moves, while Unity's
		/// parent setter and one-argument SetParent keep the world position.
		/// </summary>
		public void SetParent(Transform value)
		{
			if (parentRef == value) return;
			bool wasActive = gameObject.activeInHierarchy;
			parentRef?.children.Remove(this);
			parentRef = value;
			value?.children.Add(this);
			if (!gameObject.isAsset && wasActive != gameObject.activeInHierarchy)
				PlayerLoop.ActiveChanged(gameObject, !wasActive);
		}
		public Transform root { get { return parentRef == null ? this : parentRef.root; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// On a placeholder, children named child0, child1 and so on are made until the index
		/// exists, where Unity throws for an index out of range.
		/// </summary>
		public Transform GetChild(int index)
		{
			while (gameObject.isPlaceholder && children.Count <= index) PlayerLoop.PlaceholderChild(gameObject, "child" + children.Count);
			return children[index];
		}
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentRef) if (t == p) return true;
			return false;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (next == null && t.gameObject.isPlaceholder) next = PlayerLoop.PlaceholderChild(t.gameObject, part).transform;
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		Vector3 lossyScale { get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); } }
		/// <summary>
		/// Only the parents' scale and position are applied, not their rotation, while Unity uses
		/// the parent's full transform, so the two agree only while no parent is rotated.
		/// </summary>
		public Vector3 position
		{
			get { return parentRef == null ? localPosition : parentRef.position + Vector3.Scale(parentRef.lossyScale, localPosition); }
			set
			{
				if (parentRef == null) { localPosition = value; return; }
				Vector3 s = parentRef.lossyScale, d = value - parentRef.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		/// <summary>
		/// Parent rotations are not combined here, while Unity's rotation is the world rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
}
