// Stand-in for the Unity engine (UnityEngine): Object and GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string nm = "";
		internal bool destroyed;

		public virtual string name { get { return nm; } set { nm = value; } }

		// A destroyed object compares equal to null and is false, as in Unity.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, default, default); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, false, default, default); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, true, position, rotation); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var g in Engine.objects)
				if (g.activeInHierarchy)
				{
					if (g is T x)
						r.Add(x);
					r.AddRange(g.comps.OfType<T>());
				}
			return r.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool inScene, dying, active = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Attach(new Transform());
			Engine.Add(this);
			foreach (var t in components)
				AddComponent(t);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { var p = transform.p; return active && ((object)p == null || p.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Sync(this);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); }

		public T GetComponent<T>()
		{
			foreach (var c in comps)
				if (c is T t)
					return t;
			return default(T);
		}
		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (includeInactive || activeInHierarchy)
			{
				var c = GetComponent<T>();
				if (c != null)
					return c;
			}
			foreach (var ch in transform.children)
			{
				var c = ch.gameObject.GetComponentInChildren<T>(includeInactive);
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				// Swap the Transform for a RectTransform, keeping its place and values.
				var o = transform;
				if (o is RectTransform)
					return o;
				var r = new RectTransform { lp = o.lp, lr = o.lr, ls = o.ls, p = o.p, children = o.children };
				foreach (var ch in r.children)
					ch.p = r;
				if ((object)o.p != null)
					o.p.children[o.p.children.IndexOf(o)] = r;
				r.go = this;
				comps[0] = r;
				o.destroyed = true;
				return r;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in rc.types)
					if (GetComponent(t) == null)
						AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Sync(this);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in comps.ToArray())
				if (!c.destroyed)
					Engine.Send(c, methodName, value);
		}

		/// <summary>
		/// A name containing '/' is compared whole here, unlike Unity, which reads it as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		// The newest match: a clone made at run time is found before the scene's own objects.
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).LastOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
