// A stand-in for the Unity engine: objects, components, messages and transforms, with the host's
// frame loop (Engine) at the end. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a && !b) || ReferenceEquals(a, b) && a; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Unity's Destroy waits until the end of the frame; here it acts at once, just like
		/// DestroyImmediate.
		/// </summary>
		public static void Destroy(Object o) { DestroyImmediate(o); }
		public static void DestroyImmediate(Object o)
		{
			if (!o) return;
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				foreach (Transform c in g.transform.children.ToArray()) DestroyImmediate(c.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyImmediate(c);
				if (g.transform.parent) g.transform.parent.children.Remove(g.transform);
				Engine.objects.Remove(g);
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				if (c.gameObject.activeInHierarchy && c.awoken) c.Send("OnDestroy");
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.All(type, false).FirstOrDefault();
		}
	}

	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			Object[] all = Engine.All(type, true).ToArray();
			Array a = Array.CreateInstance(type, all.Length);
			Array.Copy(all, a, all.Length);
			// Only components on scene objects are searched here, unlike Unity, which also returns
			// assets, GameObjects and other loaded objects.
			return (Object[])a;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.All(typeof(T), true).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
		}

		public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) c.Activate();
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			bool was = activeInHierarchy;
			// Deactivating sends nothing here, while Unity calls OnDisable on the object's enabled
			// components.
			activeSelf = value;
			if (!was && activeInHierarchy)
				foreach (Component c in transform.GetComponentsInChildren<Component>(false)) c.Activate();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform c in t.children) Collect(c, includeInactive, found);
		}

		internal bool isActive { get { return gameObject.activeInHierarchy && (!(this is Behaviour) || ((Behaviour)this).enabled); } }

		internal void Activate()
		{
			if (!awoken) { awoken = true; Send("Awake"); }
			if (isActive) Send("OnEnable");
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal void Send(string message)
		{
			(Type, string) key = (GetType(), message);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m != null) m.Invoke(this, null);
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (value == _enabled) return;
				// Disabling sends no OnDisable, unlike Unity.
				_enabled = value;
				if (value && gameObject.activeInHierarchy) Activate();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		public void StartCoroutine(IEnumerator routine)
		{
			// The first step runs at once and later steps once per frame after Update, whatever
			// was yielded; Unity honours yields such as WaitForSeconds and returns a Coroutine.
			if (routine.MoveNext()) Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent) _parent.children.Remove(this);
			_parent = p;
			if (p) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		public Vector3 position
		{
			get { return parent ? parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parent ? parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}
		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		internal Vector3 lossyScale { get { return parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale; } }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// The rect here comes from sizeDelta alone, centred on the pivot; in Unity it also depends
		/// on anchors and pivot.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	/// <summary>
	/// These attributes do nothing here; in Unity RequireComponent makes AddComponent add the named
	/// component too.
	/// </summary>
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public sealed class MultilineAttribute : Attribute { }
	public sealed class NotConvertedAttribute : Attribute { }

	/// <summary>The host's part of the engine: the frame loop and a reset between runs.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static float fixedLeft;

		internal static IEnumerable<Object> All(Type type, bool includeInactive)
		{
			return objects.ToArray().SelectMany(g => g.components.ToArray()).Where(c => type.IsInstanceOfType(c) && (includeInactive || c.isActive)).Cast<Object>();
		}

		static void SendAll(string message)
		{
			foreach (Component c in All(typeof(MonoBehaviour), false).ToArray())
				if (c && c.isActive) c.Send(message);
		}

		/// <summary>Runs one frame of dt seconds as Unity orders it.</summary>
		public static void Step(float dt)
		{
			Time.time += dt;
			Time.unscaledDeltaTime = dt;
			foreach (Component c in All(typeof(MonoBehaviour), false).ToArray())
				if (!c.started && c.isActive) { c.started = true; c.Send("Start"); }
			for (fixedLeft += dt; fixedLeft >= Time.fixedDeltaTime - 1e-6f; fixedLeft -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				SendAll("FixedUpdate");
				Rigidbody.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			SendAll("Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> co in coroutines.ToArray())
			{
				if (!co.Key || !co.Key.isActive) continue;
				if (!co.Value.MoveNext()) coroutines.Remove(co);
			}
			SendAll("LateUpdate");
			// OnGUI runs once a frame here; Unity calls it once per GUI event, usually several
			// times a frame.
			SendAll("OnGUI");
			Input.EndFrame();
		}

		/// <summary>Clears all engine state, as between two runs of the program.</summary>
		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			fixedLeft = 0;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Input.SetTouches();
			Input.mousePosition = Vector3.zero;
			Screen.width = 640;
			Screen.height = 1136;
			Application.systemLanguage = SystemLanguage.English;
			Application.quitRequested = false;
			Random.InitState(0);
			PlayerPrefs.Forget();
			Handheld.vibrations = 0;
			GUI.lastLabel = null;
		}
	}
}
