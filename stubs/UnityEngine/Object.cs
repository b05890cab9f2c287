// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject and the attributes the scripts use). Not Unity's code: a plain
// replacement that lets the game's scripts run under Host.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return m_Id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }

		public override int GetHashCode() { return m_Id; }

		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Host.Clone(original, null, null, parent); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Host.Clone(original, position, rotation, null);
		}

		public static void Destroy(Object obj, float t = 0) { Host.Destroy(obj, t); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Gathers only components of live, active GameObjects, so asking for GameObject or
			// ScriptableObject yields an empty array here, whereas Unity returns active
			// GameObjects and loaded ScriptableObjects.
			return Host.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			AttachTransform(new Transform());
			Host.Register(this);
			foreach (var t in components)
				AddComponent(t);
		}

		internal void AttachTransform(Transform t)
		{
			t.gameObject = this;
			if (transform != null) {
				m_Components.Remove(transform);
				t.TakeOver(transform);
			}
			transform = t;
			m_Components.Insert(0, t);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && !m_IsAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf)
				return;
			var before = transform.Walk().Select(x => x.gameObject).Where(g => g.activeInHierarchy).ToList();
			m_ActiveSelf = value;
			Host.ActivationChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null)
						AddComponent(req);
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (!type.IsInstanceOfType(transform))
					AttachTransform((Transform)Activator.CreateInstance(type));
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			AddRaw(c);
			Host.Awaken(c);
			return c;
		}

		internal void AddRaw(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb)
				Host.RegisterBehaviour(mb);
		}

		public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type t) { return m_Components.FirstOrDefault(t.IsInstanceOfType); }
		public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.Walk().Where(x => includeInactive || x.gameObject.activeInHierarchy)
				.SelectMany(x => x.gameObject.m_Components).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T GetComponentInParent<T>()
		{
			// Walks up through inactive objects too, whereas Unity's GetComponentInParent without
			// includeInactive skips inactive GameObjects.
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, whereas Unity's GameObject.Find treats a name
			// containing '/' as a path through the hierarchy.
			return Host.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Gives null for any tag no live object carries, while Unity throws a UnityException
			// when the tag is not defined in its tag manager.
			return Host.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (gameObject.activeInHierarchy && this is MonoBehaviour mb)
					Host.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(c => c.m_Owner == this && c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(c => c == routine); }
		public void StopAllCoroutines() { Host.StopCoroutines(c => c.m_Owner == this); }
		public void Invoke(string method, float time) { Host.Invoke(this, method, time, -1); }
		public void InvokeRepeating(string method, float time, float repeatRate) { Host.Invoke(this, method, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvoke(this, null); }
		public void CancelInvoke(string method) { Host.CancelInvoke(this, method); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var o = (T)Activator.CreateInstance(typeof(T), true);
			// Only Awake is sent here, while Unity also calls OnEnable on a ScriptableObject after
			// creating it.
			Host.Call(o, "Awake");
			return o;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// These constructors drop their arguments, while Unity's attributes keep them, such as
	/// RangeAttribute in its min and max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t0, Type t1 = null, Type t2 = null) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
	}
}
