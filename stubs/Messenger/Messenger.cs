// Stand-in for the Messenger event library: listeners kept by message name, broadcasts dispatched to them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MessengerInternal
{
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate> ();

	public static void Add (string name, Delegate listener)
	{
		Delegate d;
		eventTable.TryGetValue (name, out d);
		eventTable [name] = Delegate.Combine (d, listener);
	}

	public static void Remove (string name, Delegate listener)
	{
		Delegate d;
		// Removing from a message that has no listeners returns quietly here, while the Messenger
		// library throws a listener exception.
		if (!eventTable.TryGetValue (name, out d)) {
			return;
		}
		d = Delegate.Remove (d, listener);
		if (d == null) {
			eventTable.Remove (name);
		} else {
			eventTable [name] = d;
		}
	}

	// The listeners of the message as they are now; none (and a log line) if no listener takes these arguments.
	public static Delegate[] Listeners (string name, Type type, params object[] args)
	{
		Delegate d;
		// Listeners registered with other argument types count as none here, while the library
		// throws a broadcast signature exception.
		if (eventTable.TryGetValue (name, out d) && d.GetType () == type) {
			return d.GetInvocationList ();
		}
		Debug.Log ("Messenger: no listener for \"" + name + "\"(" + string.Join (", ", Array.ConvertAll (args, a => a == null ? "null" : a.ToString ())) + ")");
		return new Delegate[0];
	}

	// False once the listener has been removed, also during the dispatch.
	public static bool Listening (string name, Delegate listener)
	{
		Delegate d;
		return eventTable.TryGetValue (name, out d) && Array.IndexOf (d.GetInvocationList (), listener) >= 0;
	}
}

public static class Messenger
{
	public static void AddListener (string name, Action listener) { MessengerInternal.Add (name, listener); }
	public static void RemoveListener (string name, Action listener) { MessengerInternal.Remove (name, listener); }

	public static void Broadcast (string name)
	{
		foreach (Action a in MessengerInternal.Listeners (name, typeof (Action))) {
			// The library calls the whole delegate taken at the start, so a listener removed
			// mid-broadcast still runs there.
			if (MessengerInternal.Listening (name, a)) {
				a ();
			}
		}
	}
}

public static class Messenger<T>
{
	public static void AddListener (string name, Action<T> listener) { MessengerInternal.Add (name, listener); }
	public static void RemoveListener (string name, Action<T> listener) { MessengerInternal.Remove (name, listener); }

	public static void Broadcast (string name, T arg1)
	{
		foreach (Action<T> a in MessengerInternal.Listeners (name, typeof (Action<T>), arg1)) {
			if (MessengerInternal.Listening (name, a)) {
				a (arg1);
			}
		}
	}
}

public static class Messenger<T, U>
{
	public static void AddListener (string name, Action<T, U> listener) { MessengerInternal.Add (name, listener); }
	public static void RemoveListener (string name, Action<T, U> listener) { MessengerInternal.Remove (name, listener); }

	public static void Broadcast (string name, T arg1, U arg2)
	{
		foreach (Action<T, U> a in MessengerInternal.Listeners (name, typeof (Action<T, U>), arg1, arg2)) {
			if (MessengerInternal.Listening (name, a)) {
				a (arg1, arg2);
			}
		}
	}
}

public static class Messenger<T, U, V>
{
	public static void AddListener (string name, Action<T, U, V> listener) { MessengerInternal.Add (name, listener); }
	public static void RemoveListener (string name, Action<T, U, V> listener) { MessengerInternal.Remove (name, listener); }

	public static void Broadcast (string name, T arg1, U arg2, V arg3)
	{
		foreach (Action<T, U, V> a in MessengerInternal.Listeners (name, typeof (Action<T, U, V>), arg1, arg2, arg3)) {
			if (MessengerInternal.Listening (name, a)) {
				a (arg1, arg2, arg3);
			}
		}
	}
}
