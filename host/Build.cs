using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file would hold, placed by code: plain objects, UI objects, labels and prefabs.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// A plain object under parent, at a local position.
	/// </summary>
	static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		var go = new GameObject (name);
		if (tag != null)
			go.tag = tag;
		go.transform.SetParent (parent, false);
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>
	/// A UI object with a RectTransform of the given size.
	/// </summary>
	static GameObject Ui (string name, Transform parent, float w = 100, float h = 30, bool active = true)
	{
		var go = new GameObject (name, typeof (RectTransform));
		go.transform.SetParent (parent, false);
		((RectTransform)go.transform).sizeDelta = new Vector2 (w, h);
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// A UI object with a Text.
	/// </summary>
	static Text Label (string name, Transform parent, string text = "", bool active = true)
	{
		var t = Ui (name, parent, 160, 30, active).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	/// <summary>
	/// A button: an Image with a Button.
	/// </summary>
	static GameObject Btn (string name, Transform parent, bool active = true)
	{
		var go = Ui (name, parent, 160, 40, active);
		go.AddComponent<Image> ();
		go.AddComponent<Button> ();
		return go;
	}

	/// <summary>
	/// Settings_Manager's controls: quality labels, the sound slider and the shadows labels, under the given parents.
	/// </summary>
	static void SettingsControls (Settings_Manager set, Transform quality, GameObject slider, Transform shadows)
	{
		set.txLow = Label ("txLow", quality, "Low", false).gameObject;
		set.txNorm = Label ("txNorm", quality, "Normal").gameObject;
		set.txHight = Label ("txHight", quality, "High", false).gameObject;
		set.sound_slider = Add<Slider> (slider);
		set.sound_slider.value = 1;
		set.shadows_no = Label ("shadows_no", shadows, "Shadows off").gameObject;
		set.shadows_yes = Label ("shadows_yes", shadows, "Shadows on", false).gameObject;
	}

	static T Add<T> (GameObject go) where T : Component
	{
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// A blank placeholder sprite of the given size.
	/// </summary>
	static Sprite Blank (float w, float h)
	{
		return new Sprite (new Rect (0, 0, w, h));
	}

	/// <summary>
	/// Takes an object out of the scene: it is only cloned.
	/// </summary>
	static GameObject Prefab (GameObject go)
	{
		Engine.MakePrefab (go);
		return go;
	}
}
