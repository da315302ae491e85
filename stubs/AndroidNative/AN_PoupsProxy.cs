// Stand-in for the Android native plugin: the app rate page is only written to the log.
using UnityEngine;

public static class AN_PoupsProxy
{
	public static void OpenAppRatePage (string url)
	{
		Debug.Log ("Open app rate page: " + url);
	}
}
