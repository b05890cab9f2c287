// Stand-in for Unity's holder components and services: Camera, Animator, AudioSource, Light,
// ParticleSystem, renderers, Cloth, Canvas, NavMeshAgent, the UI components, UnityEvent,
// PlayerPrefs (in memory), Resources, Application, Debug and Gizmos. Plain holders: nothing is
// drawn or played. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		readonly Dictionary<Transform, (Vector3, Quaternion)> m_Bones = new Dictionary<Transform, (Vector3, Quaternion)>();
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;

		/// <summary>
		/// deltaPosition and deltaRotation stay zero and identity here, whereas Unity gives the
		/// root motion of the last evaluated frame.
		/// </summary>
		public Vector3 deltaPosition { get { return Vector3.zero; } }
		public Quaternion deltaRotation { get { return Quaternion.identity; } }

		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out var v) && (bool)v; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out var v) ? (float)v : 0; }
		/// <summary>
		/// A trigger stays true here until it is set otherwise, since no state machine consumes it
		/// as Unity's would.
		/// </summary>
		public void SetTrigger(string name) { m_Parameters[name] = true; }

		/// <summary>The child named after the bone; its pose at first request is the animated pose.</summary>
		public Transform GetBoneTransform(HumanBodyBones bone)
		{
			var t = transform.Walk().FirstOrDefault(x => x.name == bone.ToString());
			if (t != null && !m_Bones.ContainsKey(t))
				m_Bones[t] = (t.localPosition, t.localRotation);
			return t;
		}

		/// <summary>Each frame an enabled animator writes its bones' pose back before LateUpdate.</summary>
		internal static void ResetBones()
		{
			foreach (var a in FindObjectsOfType<Animator>())
				if (a.enabled)
					foreach (var b in a.m_Bones)
						if (b.Key)
							(b.Key.localPosition, b.Key.localRotation) = b.Value;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas in Unity it turns false by itself
		/// when a non-looping clip ends. PlayClipAtPoint plays nothing here.
		/// </summary>
		public void Play() { isPlaying = true; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
		public void Stop() { isPlaying = false; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class ParticleSystem : Component { }

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Cloth : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out var v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void DeleteAll() { s_Values.Clear(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		/// <summary>
		/// Host member: the scene's assets. A GameObject added here becomes a prefab: out of the scene,
		/// and its copies start active.
		/// </summary>
		public static void Add(string path, Object asset)
		{
			s_Assets[path] = asset;
			if (asset is GameObject go && !go.m_IsAsset) {
				var before = go.transform.Walk().Select(x => x.gameObject).Where(g => g.activeInHierarchy).ToList();
				go.m_IsAsset = true;
				Host.ActivationChanged(go, before);
				go.m_ActiveSelf = true;
			}
		}

		public static T Load<T>(string path) where T : Object
		{
			if (!s_Assets.TryGetValue(path, out var asset))
				return null;
			return asset as T ?? (asset is GameObject go ? go.GetComponent<T>() : null);
		}

		/// <summary>The scene's assets go with the scene.</summary>
		internal static void Reset()
		{
			foreach (var asset in s_Assets.Values)
				asset.m_Destroyed = true;
			s_Assets.Clear();
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		// A 1x1 blank PNG: nothing is rendered here.
		static readonly byte[] s_BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public static void CaptureScreenshot(string filename, int superSize = 0)
		{
			// superSize is ignored and the file is written at once, while Unity writes the
			// rendered frame at the end of the frame.
			System.IO.File.WriteAllBytes(filename, s_BlankPng);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updateRotation = true;
		public bool updatePosition = true;
		public Vector3 destination { get; set; }

		/// <summary>
		/// SetDestination always returns true here, and nothing moves the transform. Unity's agent
		/// can fail the request, and it moves its object along the navmesh when updatePosition is
		/// set.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		/// <summary>Straight at the destination at full speed, zero within the stopping distance.</summary>
		public Vector3 desiredVelocity
		{
			get {
				var d = destination - transform.position;
				return d.magnitude <= Mathf.Max(stoppingDistance, 0.01f) ? Vector3.zero : d.normalized * speed;
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_Listeners = new List<Delegate>();

		public void RemoveAllListeners() { m_Listeners.Clear(); }

		protected void Add(Delegate d) { m_Listeners.Add(d); }
		protected void Remove(Delegate d) { m_Listeners.Remove(d); }
		protected IEnumerable<T> Listeners<T>() { return m_Listeners.OfType<T>().ToList(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (var l in Listeners<UnityAction>()) l(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (var l in Listeners<UnityAction<T0>>()) l(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (var l in Listeners<UnityAction<T0, T1>>()) l(arg0, arg1); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	[RequireComponent(typeof(RectTransform))]
	public class Button : Behaviour
	{
		[Serializable]
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class VerticalLayoutGroup : Behaviour { }

	public class ContentSizeFitter : Behaviour { }

	public class ToggleGroup : Behaviour { }
}

// Namespaces that the files' using lines name; nothing in them is called.
namespace UnityEngine.SceneManagement { internal class Namespace { } }

namespace UnityStandardAssets.ImageEffects { internal class Namespace { } }

namespace RootMotion.Dynamics { internal class Namespace { } }
