// Replacement for the standard assets' cross-platform input (not its code): virtual axes and
// buttons; a button is "down" in the one frame after SetButtonDown and "up" in the one after
// SetButtonUp.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> s_Pressed = new Dictionary<string, int>(), s_Released = new Dictionary<string, int>();

		public static float GetAxis(string name) { return s_Axes.TryGetValue(name, out var v) ? v : 0; }
		public static void SetAxis(string name, float value) { s_Axes[name] = value; }
		public static bool GetButtonDown(string name) { return s_Pressed.TryGetValue(name, out var f) && f == Time.frameCount - 1; }
		public static bool GetButtonUp(string name) { return s_Released.TryGetValue(name, out var f) && f == Time.frameCount - 1; }

		public static void SetButtonDown(string name)
		{
			if (!s_Pressed.ContainsKey(name))
				s_Pressed[name] = Time.frameCount;
		}

		internal static void Reset()
		{
			s_Axes.Clear();
			s_Pressed.Clear();
			s_Released.Clear();
		}

		public static void SetButtonUp(string name)
		{
			if (s_Pressed.Remove(name))
				s_Released[name] = Time.frameCount;
		}
	}
}
