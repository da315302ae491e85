// Stand-in for the SmartLocalization library: texts read from Resources/Language.<code>.txt (key=text lines).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string> ();

		public static LanguageManager Instance {
			get {
				if (!instance) {
					instance = new GameObject ("LanguageManager").AddComponent<LanguageManager> ();
				}
				return instance;
			}
		}

		public void ChangeLanguage (string code)
		{
			texts.Clear ();
			// The library loads a Resources asset, but this reads a file on disk, and a missing
			// file leaves every key absent.
			string path = Path.Combine (AppContext.BaseDirectory, "Resources", "Language." + code + ".txt");
			if (!File.Exists (path)) {
				Debug.LogWarning ("LanguageManager: no file " + path);
				return;
			}
			foreach (string line in File.ReadAllLines (path)) {
				int i = line.IndexOf ('=');
				if (i > 0) {
					texts [line.Substring (0, i).Trim ()] = line.Substring (i + 1).Replace ("\\n", "\n");
				}
			}
		}

		public bool HasKey (string key)
		{
			return key != null && texts.ContainsKey (key);
		}

		public string GetTextValue (string key)
		{
			string text;
			return key != null && texts.TryGetValue (key, out text) ? text : null;
		}
	}

	public class SmartCultureInfo
	{
	}
}
