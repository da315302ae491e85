using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour
{
	// The loading screen shows for one frame, then the level that MenuManager chose is loaded.
	IEnumerator Start ()
	{
		yield return null;
		Application.LoadLevel (PlayerPrefs.GetString ("loadLevel", "level1"));
	}
}
