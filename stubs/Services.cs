// Stand-in for the Unity engine's services (UnityEngine): time, input, screen, immediate-mode GUI that
// records what is drawn, saved preferences in memory, the application, the Android activity indicator,
// the log and plain box raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time => (float)Host.time;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.key == key;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 here, unlike Unity, which reports the device's real screen size.
		/// </summary>
		public static int width = 1920, height = 1080, sleepTimeout;
	}

	/// <summary>
	/// Records each draw in screen coordinates; a Button returns true once for a pending host click
	/// inside its rect.
	/// </summary>
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 origin;

		static Rect Record(string kind, Rect r, string name, string text)
		{
			var s = matrix.scale;
			var rect = new Rect((origin.x + r.x) * s.x, (origin.y + r.y) * s.y, r.width * s.x, r.height * s.y);
			Host.drawn.Add(new Drawn(kind, rect, name, text));
			return rect;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			var r = Record("button", position, style.name, text);
			if (!(Host.click is Vector2 c) || c.x < r.x || c.x > r.x + r.width || c.y < r.y || c.y > r.y + r.height)
				return false;
			Host.click = null;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, style.name, text);
		public static void DrawTexture(Rect position, Texture image) => Record("texture", position, image.name, "");
		public static void Box(Rect position, Texture image, GUIStyle style) => Record("box", position, image.name, "");

		public static void BeginGroup(Rect position)
		{
			Record("group", position, "", "");
			groups.Push(origin);
			origin = new Vector2(origin.x + position.x, origin.y + position.y);
		}

		public static void EndGroup() => origin = groups.Pop();
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
	}

	public static class Application
	{
		public static int loadedLevel => Host.level;
		public static string loadedLevelName => Host.scenes[Host.level].name;
		public static void LoadLevel(int index) => Host.next = index;
		public static void LoadLevel(string name) => Host.next = Host.scenes.First(s => s.Value.name == name).Key;
		public static void LoadLevelAsync(int index) => LoadLevel(index);
		public static void OpenURL(string url) => Host.Write("[url] " + url);

		public static void Quit()
		{
			Host.Write("[quit]");
			Host.quit = true;
		}
	}

	public enum AndroidActivityIndicatorStyle { Large = 0, Small = 2 }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => Host.Write("[indicator] " + style);
		public static void StartActivityIndicator() => Host.Write("[indicator] start");
		public static void StopActivityIndicator() => Host.Write("[indicator] stop");
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Write(message + "");
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest collider box that the ray enters within maxDistance; boxes it starts inside are
		/// passed over.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (var c in Host.Colliders())
			{
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				// Each box is taken as axis-aligned at its object's position, ignoring the
				// object's rotation, unlike Unity, whose box colliders turn with their object.
				var p = c.transform.position;
				for (int i = 0; i < 3; i++)
				{
					float lo = p[i] - c.size[i] / 2, hi = p[i] + c.size[i] / 2;
					if (direction[i] == 0)
					{
						if (origin[i] < lo || origin[i] > hi)
							near = float.PositiveInfinity;
						continue;
					}
					float t1 = (lo - origin[i]) / direction[i], t2 = (hi - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > 0 && near <= far && near <= best)
				{
					best = hitInfo.distance = near;
					found = true;
				}
			}
			return found;
		}
	}
}
