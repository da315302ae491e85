// Stand-in for the Unity engine (UnityEngine): time, application, prefs, log, input, physics, camera, audio, light, animation, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// deltaTime is a fixed 1/60 of a second scaled by timeScale, unlike Unity, which gives the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f * timeScale; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		// The new scene replaces the old one at the end of the frame or command.
		public static void LoadLevel(string name) { Engine.Pend(name); }

		public static SystemLanguage systemLanguage
		{
			get
			{
				var c = CultureInfo.CurrentUICulture;
				while (!c.IsNeutralCulture && c.Parent.Name != "")
					c = c.Parent;
				return c.Name == "" ? SystemLanguage.English : Enum.TryParse(c.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	// Kept in memory; Save writes PlayerPrefs.txt in the working folder ("type key value" a line, key and value URI-escaped).
	public static class PlayerPrefs
	{
		const string Name = "PlayerPrefs.txt";
		static Dictionary<string, object> data;

		static Dictionary<string, object> D
		{
			get
			{
				if (data == null)
				{
					data = new Dictionary<string, object>();
					if (File.Exists(Name))
						foreach (var line in File.ReadAllLines(Name))
						{
							var p = line.Split(' ');
							if (p.Length != 3)
								continue;
							string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
							data[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
						}
				}
				return data;
			}
		}

		public static void SetInt(string key, int value) { D[key] = value; }
		public static void SetFloat(string key, float value) { D[key] = value; }
		public static void SetString(string key, string value) { D[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return D.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return D.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return D.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return D.ContainsKey(key); }
		public static void DeleteKey(string key) { D.Remove(key); }
		public static void DeleteAll() { data = new Dictionary<string, object>(); }

		public static void Save()
		{
			File.WriteAllLines(Name, D.Select(kv => (kv.Value is int ? "i " : kv.Value is float ? "f " : "s ")
				+ Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message ?? "Null"); }
		/// <summary>
		/// LogWarning and LogError write the same plain line as Log, unlike Unity, which marks them
		/// as a warning or an error.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 deltaPosition, position;
		public TouchPhase phase;
	}

	// The host sets touch and mouse input for one frame (Engine.SetTouch, Engine.SetMouse).
	public static class Input
	{
		internal static bool touched;
		internal static Vector2 touch, mouse;

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// At most one touch is reported here, while Unity reports every finger on the screen.
		/// </summary>
		public static int touchCount { get { return touched ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount)
				throw new ArgumentException("Index out of bounds.");
			// The phase is always Moved here, unlike Unity, which also reports Began, Stationary,
			// Ended and Canceled.
			return new Touch { deltaPosition = touch, position = mousePosition, phase = TouchPhase.Moved };
		}

		/// <summary>
		/// Only "Mouse X" and "Mouse Y" give a value here and any other name gives 0, while Unity
		/// reads the axes set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouse.x : axisName == "Mouse Y" ? mouse.y : 0f; }

		internal static void Clear()
		{
			touched = false;
			touch = mouse = Vector2.zero;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		// Against each active, enabled collider's box, in the collider's space; the nearest hit at distance >= 0.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = default(RaycastHit);
			var dir = direction.normalized;
			bool found = false;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled)
					continue;
				var t = c.transform;
				var inv = Quaternion.Inverse(t.rotation);
				// A collider of any type is tested as a box here, unlike Unity, which tests each
				// collider's own shape.
				Vector3 o = inv * (origin - t.position) - Vector3.Scale(c.center, t.lossyScale), v = inv * dir, s = Vector3.Scale(c.size, t.lossyScale);
				float[] O = { o.x, o.y, o.z }, V = { v.x, v.y, v.z }, H = { Mathf.Abs(s.x) / 2, Mathf.Abs(s.y) / 2, Mathf.Abs(s.z) / 2 };
				float lo = float.NegativeInfinity, hi = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(V[i]) < 1e-9f)
					{
						if (Mathf.Abs(O[i]) > H[i])
							hi = float.NegativeInfinity;
						continue;
					}
					float a = (-H[i] - O[i]) / V[i], b = (H[i] - O[i]) / V[i];
					lo = Mathf.Max(lo, Mathf.Min(a, b));
					hi = Mathf.Min(hi, Mathf.Max(a, b));
				}
				if (lo <= hi && lo >= 0 && lo <= maxDistance && (!found || lo < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = lo, point = origin + dir * lo };
				}
			}
			return found;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center, size = Vector3.one;
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation, isKinematic;
		public Vector3 velocity;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets isPlaying, which then stays true until Stop and makes no sound, unlike
		/// Unity, which clears it when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public LightShadows shadows = LightShadows.None;
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	// A clip of events only; it ends at its last event.
	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get { return events.Count == 0 ? 0 : events.Max(e => e.time); } }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
		internal IEnumerable<AnimationEvent> Between(float from, float to, bool end) { return events.Where(e => e.time >= from && (e.time < to || end)).ToList(); }
	}

	// Plays its clip over the frames, sending each event to the object's components at its time.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		float t;
		public bool isPlaying { get; private set; }
		public bool Play() { if (clip == null) return false; t = 0; isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }

		void Update()
		{
			if (!isPlaying)
				return;
			float from = t;
			t += Time.deltaTime;
			bool end = t >= clip.length;
			isPlaying = !end;
			foreach (var e in clip.Between(from, t, end))
				gameObject.SendMessage(e.functionName);
		}
	}

	public abstract class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class DisallowMultipleComponent : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }
	// AddComponent adds the required components first.
	public sealed class RequireComponent : Attribute { public readonly Type[] types; public RequireComponent(params Type[] types) { this.types = types; } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke()
		{
			foreach (var c in calls.ToArray())
				c();
		}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
