// Stand-in for the Unity engine (UnityEngine): the host's door (scenes, frames, messages, cloning, collisions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		// The scene's objects in creation order; prefabs and destroyed objects are not here.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		// While above zero (scene building, cloning) no messages are sent.
		static int hold;
		static string pending;

		public static GameObject[] Roots { get { return objects.Where(g => (object)g.transform.p == null).ToArray(); } }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
				throw new ArgumentException("No scene " + name);
			pending = null;
			Clear();
			Application.loadedLevelName = name;
			hold++;
			try { build(); }
			finally { hold--; }
			Sync(Roots);
		}

		internal static void Pend(string name) { pending = name; }

		public static void ApplyPendingLoad()
		{
			if (pending != null)
				LoadScene(pending);
		}

		public static void Reset()
		{
			hold = 0;
			Clear();
			pending = null;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Input.Clear();
		}

		static void Clear()
		{
			foreach (var g in Roots)
				Destroy(g);
			objects.Clear();
			routines.Clear();
		}

		// Takes an object and its children out of the scene: not found, not updated, only cloned.
		public static GameObject MakePrefab(GameObject g)
		{
			g.transform.SetParent(null, false);
			foreach (var x in Tree(g))
			{
				x.inScene = false;
				objects.Remove(x);
			}
			Sync(g);
			return g;
		}

		internal static void Add(GameObject g)
		{
			g.inScene = true;
			objects.Add(g);
		}

		static List<GameObject> Tree(GameObject g, List<GameObject> all = null)
		{
			all = all ?? new List<GameObject>();
			all.Add(g);
			foreach (var c in g.transform.children.ToArray())
				Tree(c.gameObject, all);
			return all;
		}

		static bool Live(GameObject g) { return g.inScene && !g.dying && g.activeInHierarchy; }
		static bool Runs(Component c) { return !c.destroyed && Live(c.go) && (!(c is Behaviour b) || b.on); }

		// Brings the hierarchies' messages up to date: Awake for all newly active components, then OnEnable/OnDisable.
		internal static void Sync(params GameObject[] roots)
		{
			if (hold > 0)
				return;
			var all = new List<GameObject>();
			foreach (var r in roots)
				Tree(r, all);
			foreach (var g in all)
				foreach (var c in g.comps.ToArray())
					if (!c.awoke && !c.destroyed && Live(g))
					{
						c.awoke = true;
						Send(c, "Awake");
					}
			foreach (var g in all)
				foreach (var c in g.comps.ToArray())
					Refresh(c);
		}

		internal static void Refresh(Component c)
		{
			if (hold > 0 || !c.awoke || Runs(c) == c.running)
				return;
			c.running = !c.running;
			Send(c, c.running ? "OnEnable" : "OnDisable");
		}

		// Calls a message method whatever its access, declared on the type or a base; exceptions propagate.
		internal static void Send(Component c, string message, object arg = null)
		{
			var t = c.GetType();
			if (!methods.TryGetValue((t, message), out var m))
			{
				for (var x = t; x != null && m == null; x = x.BaseType)
					m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(k => k.Name == message);
				methods[(t, message)] = m;
			}
			if (m == null)
				return;
			// Unity logs an exception thrown by a message and goes on with the other objects, but
			// here it ends the whole call or frame.
			var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			if (r is IEnumerator e && c is MonoBehaviour mb)
				mb.StartCoroutine(e);
		}

		/// <summary>
		/// Destruction happens at once here, and OnDisable and OnDestroy are sent during the call,
		/// while Unity's Object.Destroy waits until after the current Update loop.
		/// </summary>
		internal static void Destroy(Object o)
		{
			if (!o)
				return;
			if (o is GameObject g)
			{
				if (g.dying)
					return;
				var all = Tree(g);
				foreach (var x in all)
					x.dying = true;
				foreach (var x in all)
					foreach (var c in x.comps.ToArray())
						if (c.running)
						{
							c.running = false;
							Send(c, "OnDisable");
						}
				foreach (var x in all)
					foreach (var c in x.comps.ToArray())
						if (c.awoke)
							Send(c, "OnDestroy");
				foreach (var x in all)
				{
					x.destroyed = true;
					x.inScene = false;
					objects.Remove(x);
					foreach (var c in x.comps)
						c.destroyed = true;
				}
				var p = g.transform.p;
				if ((object)p != null)
					p.children.Remove(g.transform);
				g.transform.p = null;
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c.running)
				{
					c.running = false;
					Send(c, "OnDisable");
				}
				if (c.awoke)
					Send(c, "OnDestroy");
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
		}

		// Deep copy of the hierarchy; references inside it point at the copies.
		internal static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot)
		{
			if (!o)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var src = o as GameObject ?? ((Component)o).go;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			hold++;
			try
			{
				root = Copy(src, null, map);
				foreach (var kv in map.ToArray())
					if (kv.Key is Component)
						CopyFields(kv.Key, kv.Value, map);
			}
			finally { hold--; }
			root.name = src.name + "(Clone)";
			root.transform.position = place ? pos : src.transform.position;
			root.transform.rotation = place ? rot : src.transform.rotation;
			Sync(root);
			return (Object)map[o];
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, active = s.active };
			if (s.transform is RectTransform)
				g.AddComponent(typeof(RectTransform));
			Transform st = s.transform, t = g.transform;
			t.lp = st.lp;
			t.lr = st.lr;
			t.ls = st.ls;
			if ((object)parent != null)
			{
				t.p = parent;
				parent.children.Add(t);
			}
			map[s] = g;
			map[st] = t;
			foreach (var c in s.comps)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					if (c is Behaviour b)
						((Behaviour)n).on = b.on;
					g.Attach(n);
					map[c] = n;
				}
			foreach (var ch in st.children)
				Copy(ch.gameObject, t, map);
			return g;
		}

		// Public and [SerializeField] fields of serializable kinds, as Unity's serializer copies them.
		static void CopyFields(object s, object d, Dictionary<object, object> map)
		{
			for (var t = s.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && f.Name[0] != '<' && Ser(f.FieldType))
						f.SetValue(d, CopyValue(f.GetValue(s), map));
		}

		static bool Ser(Type t)
		{
			if (t.IsArray)
				return Ser(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out var c) ? c : o;
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			var d = Activator.CreateInstance(v.GetType(), true);
			if (d is IList l)
				foreach (var x in (IList)v)
					l.Add(CopyValue(x, map));
			else
				CopyFields(v, d, map);
			return d;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = owner, frame = Time.frameCount };
			if (routine.MoveNext())
				routines.Add(c);
			else
				c.done = true;
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var c in routines.Where(c => c.owner == (object)owner).ToArray())
			{
				c.done = true;
				routines.Remove(c);
			}
		}

		// One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, layout, then input clears and a pending load runs.
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			var live = objects.SelectMany(g => g.comps).Where(c => c.running).ToList();
			foreach (var c in live)
				if (c.running && !c.started)
				{
					c.started = true;
					Send(c, "Start");
				}
			// FixedUpdate runs exactly once each frame here, while Unity runs it zero or more
			// times per frame to keep its fixed timestep.
			Each(live, "FixedUpdate");
			Each(live, "Update");
			foreach (var r in routines.ToArray())
			{
				if (r.done || r.frame == Time.frameCount)
					continue;
				// Whatever the routine yields, it resumes on the next frame, while Unity waits out
				// WaitForSeconds, nested coroutines and other yield instructions.
				if (r.owner.destroyed || !Live(r.owner.go) || !r.routine.MoveNext())
				{
					r.done = true;
					routines.Remove(r);
				}
			}
			Each(live, "LateUpdate");
			UI.LayoutGroup.LayoutPass();
			Input.Clear();
			ApplyPendingLoad();
		}

		static void Each(List<Component> live, string message)
		{
			foreach (var c in live)
				if (c.running && c.started)
					Send(c, message);
		}

		public static void SetTouch(float dx, float dy)
		{
			Input.touched = true;
			Input.touch = new Vector2(dx, dy);
		}

		public static void SetMouse(float dx, float dy)
		{
			Input.mouse = new Vector2(dx, dy);
			Input.mousePosition += new Vector3(dx, dy, 0);
		}

		/// <summary>
		/// Only OnCollisionEnter is sent, to both objects, and only when this is called, while
		/// Unity's physics also sends OnCollisionStay and OnCollisionExit.
		/// </summary>
		public static void Collide(GameObject a, GameObject b)
		{
			Tell(a, "OnCollisionEnter", new Collision { gameObject = b, collider = b.GetComponent<Collider>() });
			Tell(b, "OnCollisionEnter", new Collision { gameObject = a, collider = a.GetComponent<Collider>() });
		}

		public static void Trigger(GameObject obj, GameObject other, bool enter)
		{
			Tell(obj, enter ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
		}

		static void Tell(GameObject g, string message, object arg)
		{
			if (Live(g))
				foreach (var c in g.comps.ToArray())
					if (!c.destroyed)
						Send(c, message, arg);
		}
	}
}
