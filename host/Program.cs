/*
 * Drives the scenes from text commands instead of a player. The constructor fixes the culture,
 * registers the three scene builders and runs the first frame of Menu. Main feeds each stdin line
 * to Run, prints failures, and saves PlayerPrefs when input ends. Run dispatches on the first word
 * and then runs frames. Find, Convert and Send turn words into objects, typed values and Messenger
 * broadcasts through reflection, and Show prints the active hierarchy to the writer the
 * constructor was given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part: registers the scenes, loads "Menu", runs one frame after each command.
/// </summary>
public class GameHost
{
	readonly TextWriter output;

	public GameHost (TextWriter _output)
	{
		output = _output;
		// Without this, float.Parse in the touch and mouse commands, and the vectors Show prints,
		// would follow the machine's locale; "1.5" could then fail to parse or print with a comma.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset ();
		Engine.AddScene ("Menu", Scenes.Menu);
		Engine.AddScene ("loadLevel", Scenes.LoadLevel);
		Engine.AddScene ("level1", Scenes.Level1);
		Engine.LoadScene ("Menu");
		Engine.Frame ();
	}

	public static void Main ()
	{
		var host = new GameHost (Console.Out);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				host.Run (line);
			} catch (Exception e) {
				// A failing command prints one line and the loop goes on. Because Run throws
				// before ApplyPendingLoad, that command also runs no frames.
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
		}
		// Unity saves the prefs on quit.
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Runs one command line, then one frame.
	/// </summary>
	public void Run (string line)
	{
		// Runs of spaces and tabs count as one separator, so blank lines and lines starting with #
		// return without running a frame.
		string[] w = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0].StartsWith ("#"))
			return;
		int frames = 1;
		switch (w [0]) {
		case "click":
			// "click OBJ" taps OBJ's Button. "click OBJ Method" calls a public method with no
			// argument, and any words after the method name are joined with single spaces into one
			// argument, so "click X M a b" passes "a b".
			if (w.Length == 2)
				Press (Find (w [1]));
			else
				Click (Find (w [1]), w [2], w.Length > 3 ? string.Join (" ", w.Skip (3)) : null);
			break;
		case "send":
			Send (w [1], w.Skip (2).ToArray ());
			break;
		case "frames":
			// Replaces the default of one frame: "frames 0" runs none and "frames 3" runs three.
			frames = int.Parse (w [1]);
			break;
		case "touch":
			Engine.SetTouch (float.Parse (w [1]), float.Parse (w [2]));
			break;
		case "mouse":
			Engine.SetMouse (float.Parse (w [1]), float.Parse (w [2]));
			break;
		case "collide":
			Engine.Collide (Find (w [1]), Find (w [2]));
			break;
		case "enter":
		case "exit":
			Engine.Trigger (Find (w [1]), Find (w [2]), w [0] == "enter");
			break;
		case "load":
			Engine.LoadScene (w [1]);
			break;
		case "show":
			// With a name, prints that object's subtree, or nothing if the object itself is
			// inactive; without one, prints each active root.
			if (w.Length > 1)
				Show (Find (w [1]).transform, 0);
			else
				foreach (GameObject root in Engine.Roots)
					if (root.activeSelf)
						Show (root.transform, 0);
			break;
		default:
			throw new ArgumentException ("unknown command " + w [0]);
		}
		// Runs between the command and its frames, even when frames is 0.
		Engine.ApplyPendingLoad ();
		for (int i = 0; i < frames; i++)
			Engine.Frame ();
	}

	/// <summary>
	/// An object of the scene by name, or by path "Parent/Child"; an active one comes first.
	/// </summary>
	public GameObject Find (string name)
	{
		// The match is not anchored at a root: "UI_Manager/txReward" picks the label under
		// UI_Manager and ignores the txReward in the ManTask window. OrderBy is stable, so among
		// active matches, and then among inactive ones, walk order decides.
		IEnumerable<Transform> all = Engine.Roots.Where (g => g).SelectMany (g => Walk (g.transform));
		string[] path = name.Split ('/');
		var found = all.Where (t => t.name == path [path.Length - 1] && PathMatches (t, path))
			.OrderBy (t => t.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault ();
		if (found == null)
			throw new ArgumentException ("no object " + name);
		return found.gameObject;
	}

	static bool PathMatches (Transform t, string[] path)
	{
		// Checks parents from the nearest one up: for "a/b/c", c's parent must be named b and b's
		// parent a. A plain name skips the loop and always matches.
		for (int i = path.Length - 2; i >= 0; i--) {
			t = t.parent;
			if (t == null || t.name != path [i])
				return false;
		}
		return true;
	}

	static IEnumerable<Transform> Walk (Transform t)
	{
		yield return t;
		for (int i = 0; i < t.childCount; i++)
			foreach (Transform c in Walk (t.GetChild (i)))
				yield return c;
	}

	void Click (GameObject go, string method, string arg)
	{
		// Components are searched in GetComponents order, and the first public instance method
		// whose name and parameter count (0 or 1) fit wins. Unlike Press, this ignores whether the
		// object is active.
		foreach (Component c in go.GetComponents<Component> ()) {
			MethodInfo m = c.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == (arg == null ? 0 : 1));
			if (m != null) {
				Invoke (m, c, arg == null ? new object[0] : new[] { Convert (arg, m.GetParameters () [0].ParameterType) });
				return;
			}
		}
		throw new ArgumentException ("no method " + method + " on " + go.name);
	}

	/// <summary>
	/// A tap on OBJ's Button: its onClick runs only while the Button is enabled and the object active.
	/// </summary>
	static void Press (GameObject go)
	{
		var button = go.GetComponent<UnityEngine.UI.Button> ();
		if (button == null)
			throw new ArgumentException ("no Button on " + go.name);
		// A disabled Button or inactive object makes the tap do nothing, without an error.
		if (button.enabled && go.activeInHierarchy)
			button.onClick.Invoke ();
	}

	static void Invoke (MethodInfo m, object target, object[] args)
	{
		try {
			m.Invoke (target, args);
		} catch (TargetInvocationException e) {
			// Rethrows the game code's own exception with its stack, so Main prints its message
			// rather than the reflection wrapper's.
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
		}
	}

	/// <summary>
	/// A broadcast typed after the message's listeners; with none, after the words themselves.
	/// </summary>
	void Send (string message, string[] args)
	{
		Delegate d;
		Type[] types;
		// A registered listener fixes the types, e.g. string and GameObject, so a word is resolved
		// with Find. Missing words become null and extra words are dropped. With no listener,
		// "send foo 3 true" broadcasts an int and a bool.
		if (MessengerInternal.eventTable.TryGetValue (message, out d) && d != null)
			types = d.GetType ().GetGenericArguments ();
		else
			types = args.Select (a => Guess (a).GetType ()).ToArray ();
		object[] values = new object[types.Length];
		for (int i = 0; i < types.Length; i++)
			values [i] = i < args.Length ? Convert (args [i], types [i]) : null;
		// The generic Messenger class is looked up by arity in Messenger's assembly; Broadcast is
		// the first overload taking the message plus one value per type.
		Type messenger = types.Length == 0 ? typeof (Messenger)
			: typeof (Messenger).Assembly.GetType ("Messenger`" + types.Length).MakeGenericType (types);
		MethodInfo broadcast = messenger.GetMethods ().First (m => m.Name == "Broadcast" && m.GetParameters ().Length == types.Length + 1);
		Invoke (broadcast, null, new object[] { message }.Concat (values).ToArray ());
	}

	object Guess (string word)
	{
		// "null" comes back as null, so "" stands in only to give it the type string; Convert then
		// still passes null for that word.
		object v = Convert (word, typeof (object));
		return v ?? "";
	}

	object Convert (string word, Type type)
	{
		if (word == "null")
			return null;
		if (type == typeof (string))
			return word;
		// Strings, ints, floats, bools and GameObjects are converted directly; any other type gets
		// the same guess as Guess: int, then bool, then an object by name, else the word itself.
		if (type == typeof (int) || type == typeof (float) || type == typeof (bool))
			return System.Convert.ChangeType (word, type, CultureInfo.InvariantCulture);
		if (type == typeof (GameObject))
			return Find (word);
		int i;
		bool b;
		if (int.TryParse (word, out i))
			return i;
		if (bool.TryParse (word, out b))
			return b;
		try {
			return Find (word);
		} catch (ArgumentException) {
			return word;
		}
	}

	/// <summary>
	/// Active objects, indented, with each Text's text and each RectTransform's position and size.
	/// </summary>
	void Show (Transform t, int depth)
	{
		if (!t.gameObject.activeSelf)
			return;
		// Two spaces per depth level; newlines in a Text are escaped so each object stays on one
		// line.
		string line = new string (' ', depth * 2) + t.name;
		var text = t.GetComponent<UnityEngine.UI.Text> ();
		if (text)
			line += " \"" + text.text.Replace ("\n", "\\n") + "\"";
		var rect = t as RectTransform;
		// UI objects print their anchored position and size; the others print world position.
		if (rect)
			line += " pos " + rect.anchoredPosition + " size " + rect.sizeDelta;
		else
			line += " at " + t.position;
		var light = t.GetComponent<Light> ();
		if (light)
			line += " shadows " + light.shadows;
		if (t.GetComponent<AudioListener> ())
			line += " volume " + AudioListener.volume;
		if (t.localEulerAngles != Vector3.zero)
			line += " rot " + t.localEulerAngles;
		output.WriteLine (line);
		for (int i = 0; i < t.childCount; i++)
			Show (t.GetChild (i), depth + 1);
	}
}
