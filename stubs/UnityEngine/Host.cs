// Stand-in for the Unity player loop: Host.Step runs whole frames (Start, FixedUpdate with the
// physics step, Update, Invoke, coroutines, LateUpdate, OnAnimatorMove, destruction), Host.Clear
// empties the scene. Also Time, Input, coroutines and the Instantiate copy. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static float s_FixedDebt;
		static bool s_Clearing, s_InFrame;

		class InvokeCall { public MonoBehaviour owner; public string method; public float due, rate; public int frame; }

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour mb) { s_Behaviours.Add(mb); }
		internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }

		/// <summary>Runs whole frames of the player loop.</summary>
		public static void Step(int frames = 1)
		{
			s_InFrame = true;
			try {
				for (int i = 0; i < frames; i++)
					Frame();
			} finally {
				s_InFrame = false;
			}
		}

		/// <summary>Destroys every object and resets the clock, input, prefs and resources.</summary>
		public static void Clear()
		{
			s_Clearing = true;
			foreach (var g in s_Objects.ToList())
				if (g.transform.parent == null)
					DestroyNow(g);
			s_Clearing = false;
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_FixedDebt = 0;
			Time.Reset();
			Input.Reset();
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
			PlayerPrefs.DeleteAll();
			Resources.Reset();
			Physics.Reset();
			Random.InitState(0);
		}

		static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			foreach (var mb in Live())
				if (!mb.m_Started && mb.isActiveAndEnabled) {
					mb.m_Started = true;
					Call(mb, "Start");
				}
			// deltaTime equals fixedDeltaTime, so each frame at timeScale 1 runs exactly one fixed
			// step. At timeScale 0.5 the debt grows by 0.01 per frame and reaches 0.02 every
			// second frame, giving one step then. Unity instead runs its steps by real elapsed
			// time.
			s_FixedDebt += Time.fixedDeltaTime * Time.timeScale;
			while (s_FixedDebt >= Time.fixedDeltaTime - 1e-6f) {
				s_FixedDebt -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate();
				RunCoroutines(c => c.m_Wait is WaitForFixedUpdate);
			}
			Broadcast("Update");
			foreach (var inv in s_Invokes.ToList())
				if (inv.frame < Time.frameCount && Time.time >= inv.due - 1e-5f && s_Invokes.Contains(inv)) {
					if (inv.rate < 0)
						s_Invokes.Remove(inv);
					else
						inv.due += inv.rate;
					Call(inv.owner, inv.method);
				}
			RunCoroutines(c => !(c.m_Wait is WaitForFixedUpdate) && (!(c.m_Wait is WaitForSeconds w) || Time.time >= w.m_Until - 1e-5f));
			Animator.ResetBones();
			Broadcast("LateUpdate");
			// OnAnimatorMove runs here after LateUpdate, whereas Unity calls it in its animation
			// update, before LateUpdate.
			foreach (var mb in Live())
				if (mb.isActiveAndEnabled && mb.GetComponent<Animator>() != null)
					Call(mb, "OnAnimatorMove");
			foreach (var d in s_Destroys.ToList())
				if (Time.time >= d.time - 1e-5f) {
					s_Destroys.Remove(d);
					DestroyNow(d.obj);
				}
		}

		static List<MonoBehaviour> Live() { return s_Behaviours.Where(b => !b.m_Destroyed).ToList(); }

		static void Broadcast(string message)
		{
			foreach (var mb in Live())
				if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
					Call(mb, message);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!s_Methods.TryGetValue((type, name), out var m)) {
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name);
				s_Methods[(type, name)] = m;
			}
			return m;
		}

		internal static void Call(object target, string name, params object[] args)
		{
			var m = Method(target.GetType(), name);
			if (m == null)
				return;
			try {
				var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator e && target is MonoBehaviour mb)
					StartCoroutine(mb, e);
			} catch (TargetInvocationException ex) {
				// Scene teardown goes on whatever a script's OnDisable or OnDestroy throws.
				if (s_Clearing)
					return;
				// A script's exception ends Step here, while Unity logs it and goes on with the
				// frame.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			}
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			if (message == "OnDisable")
				StopCoroutines(c => c.m_Owner == mb && !mb.gameObject.activeInHierarchy);
			Call(mb, message);
		}

		/// <summary>Sends a message to every behaviour on the object, enabled or not (collision and trigger messages).</summary>
		internal static void SendToObject(GameObject go, string message, object arg)
		{
			if (go.activeInHierarchy)
				foreach (var mb in go.GetComponents<MonoBehaviour>())
					if (!mb.m_Destroyed)
						Call(mb, message, arg);
		}

		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy && !mb.m_Awoken) {
				mb.m_Awoken = true;
				Call(mb, "Awake");
				if (mb.enabled && !mb.m_Destroyed)
					Send(mb, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject root, List<GameObject> before)
		{
			foreach (var t in root.transform.Walk().ToList()) {
				var go = t.gameObject;
				bool now = go.activeInHierarchy, was = before.Contains(go);
				if (now == was)
					continue;
				foreach (var mb in go.GetComponents<MonoBehaviour>()) {
					if (now && !mb.m_Awoken)
						Awaken(mb);
					else if (mb.m_Awoken && mb.enabled)
						Send(mb, now ? "OnEnable" : "OnDisable");
				}
				if (!now)
					StopCoroutines(c => c.m_Owner.gameObject == go);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { m_Owner = owner, m_Routine = routine };
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (!s_Coroutines.Contains(c))
				return;
			if (!c.m_Routine.MoveNext()) {
				Finish(c);
				return;
			}
			c.m_Frame = Time.frameCount;
			c.m_Wait = c.m_Routine.Current;
			if (c.m_Wait is WaitForSeconds w)
				w.m_Until = Time.time + w.m_Seconds;
			else if (c.m_Wait is IEnumerator nested)
				c.m_Wait = StartCoroutine(c.m_Owner, nested);
		}

		static void Finish(Coroutine c)
		{
			s_Coroutines.Remove(c);
			c.m_Done = true;
		}

		static void RunCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (var c in s_Coroutines.ToList())
				if (c.m_Frame < Time.frameCount && !(c.m_Wait is Coroutine sub && !sub.m_Done) && ready(c))
					Advance(c);
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (var c in s_Coroutines.Where(which).ToList())
				Finish(c);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_Invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.time + time, rate = rate, frame = Time.frameCount });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static void Destroy(Object obj, float t)
		{
			// Called between frames (from the host's side), the frame is already over.
			if (!s_InFrame && t <= 0)
				DestroyNow(obj);
			else if (!ReferenceEquals(obj, null))
				s_Destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow(Object obj, bool farewell = true)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go) {
				var components = go.transform.Walk().Reverse().SelectMany(t => t.gameObject.m_Components.ToList()).ToList();
				// Every OnDestroy of the object runs while its other components are still there.
				foreach (var mb in components.OfType<MonoBehaviour>())
					if (!mb.m_Destroyed)
						Farewell(mb);
				foreach (var c in components)
					DestroyNow(c, false);
				foreach (var t in go.transform.Walk().ToList())
					t.gameObject.m_Destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.m_Children.Remove(go.transform);
				return;
			}
			if (obj is Component comp && !(comp is Transform)) {
				if (farewell && comp is MonoBehaviour mb)
					Farewell(mb);
				comp.gameObject.m_Components.Remove(comp);
			}
			obj.m_Destroyed = true;
		}

		static void Farewell(MonoBehaviour mb)
		{
			if (mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy)
				Send(mb, "OnDisable");
			if (mb.m_Awoken)
				Call(mb, "OnDestroy");
			StopCoroutines(c => c.m_Owner == mb);
			CancelInvoke(mb, null);
		}

		// ---- Instantiate: a new object of each component type, then its serialized fields copied,
		// with references into the copied hierarchy pointing at the copies.

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original is ScriptableObject so) {
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				CopyFields(so, copy, new Dictionary<Object, Object>());
				return copy;
			}
			var srcRoot = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var root = CloneObject(srcRoot, map);
			root.m_ActiveSelf = false;
			foreach (var pair in map.ToList())
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			root.name = srcRoot.name + "(Clone)";
			if (parent != null)
				root.transform.SetParent(parent, false);
			if (position.HasValue) {
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			if (srcRoot.m_ActiveSelf || srcRoot.m_IsAsset)
				root.SetActive(true);
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.m_ActiveSelf = false;
			map[src] = go;
			if (src.transform.GetType() != typeof(Transform))
				go.AttachTransform((Transform)Activator.CreateInstance(src.transform.GetType()));
			map[src.transform] = go.transform;
			foreach (var c in src.m_Components.Skip(1)) {
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AddRaw(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform) {
				var cg = CloneObject(child.gameObject, map);
				cg.transform.SetParent(go.transform, false);
			}
			go.m_ActiveSelf = src.m_ActiveSelf;
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			// Readonly fields that pass these tests are copied too, which Unity's serializer
			// skips.
			for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false))
						if (Serializable(f.FieldType))
							f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1;
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v) {
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string _:
					return v;
				case Events.UnityEventBase e:
					return Activator.CreateInstance(e.GetType());
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList list:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var item in list)
						nl.Add(CopyValue(item, map));
					return nl;
			}
			var type = v.GetType();
			if (type.IsValueType)
				return v;
			var copy = Activator.CreateInstance(type, true);
			CopyFields(v, copy, map);
			return copy;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// deltaTime is a fixed 0.02 s times timeScale rather than a measured frame time.
		/// fixedDeltaTime is fixed at 0.02 s with no setter, while Unity lets a script set it.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float unscaledDeltaTime { get { return 0.02f; } }

		internal static void Reset()
		{
			timeScale = 1;
			time = 0;
			frameCount = 0;
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Last = new HashSet<KeyCode>();
		static readonly HashSet<int> s_Buttons = new HashSet<int>(), s_ButtonsDown = new HashSet<int>(), s_ButtonsLast = new HashSet<int>();

		public static Vector3 acceleration { get; set; }

		/// <summary>Host member: holds or releases a key from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool held) { if (held) s_Held.Add(key); else s_Held.Remove(key); }

		/// <summary>Host member: holds or releases a mouse button from the next frame on.</summary>
		public static void SetMouseButton(int button, bool held) { if (held) s_Buttons.Add(button); else s_Buttons.Remove(button); }

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_ButtonsDown.Contains(button); }

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_Held.Except(s_Last));
			s_Last.Clear();
			s_Last.UnionWith(s_Held);
			s_ButtonsDown.Clear();
			s_ButtonsDown.UnionWith(s_Buttons.Except(s_ButtonsLast));
			s_ButtonsLast.Clear();
			s_ButtonsLast.UnionWith(s_Buttons);
		}

		internal static void Reset()
		{
			foreach (var s in new[] { s_Held, s_Down, s_Last })
				s.Clear();
			foreach (var s in new[] { s_Buttons, s_ButtonsDown, s_ButtonsLast })
				s.Clear();
			acceleration = Vector3.zero;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal int m_Frame;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		internal float m_Until;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
