/*
 * Prefs are cleared and written, and Random seeded, before the GameHost is built, so they are in
 * place when it starts; only scenes other than Menu get a load command.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A game started as the host starts it, from empty prefs and a fixed seed, driven by host commands.
/// </summary>
public class Play
{
	public readonly GameHost host;

	public Play (string scene = "Menu", params string[] prefs)
	{
		PlayerPrefs.DeleteAll ();
		// Pairs are read as key then value; a trailing key with no value is skipped, e.g.
		// ("money", "5", "x") stores only money.
		for (int i = 0; i + 1 < prefs.Length; i += 2)
			ObscuredPrefs.SetInt (prefs [i], int.Parse (prefs [i + 1]));
		Random.InitState (1);
		host = new GameHost (TextWriter.Null);
		if (scene != "Menu")
			Run ("load " + scene);
	}

	public Play Run (params string[] lines)
	{
		foreach (string line in lines)
			host.Run (line);
		return this;
	}

	public GameObject Obj (string name)
	{
		return host.Find (name);
	}

	public T Get<T> (string name) where T : Component
	{
		return host.Find (name).GetComponent<T> ();
	}

	public string Text (string name)
	{
		return Get<Text> (name).text;
	}

	public bool Active (string name)
	{
		return host.Find (name).activeInHierarchy;
	}

	public static int Pref (string key)
	{
		return ObscuredPrefs.GetInt (key);
	}
}
