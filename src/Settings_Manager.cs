/*
 * Keeps three player settings and applies them: sound volume, a three-step quality choice and
 * directional-light shadows, all stored through ObscuredPrefs. Start calls GetSettings.
 * GetSettings loads each stored value, or writes a default when none is stored (volume 1, shadows
 * off, quality step 2), then updates the slider, the label objects and the engine. While
 * nowSetSettings is true, Update passes the slider value to Sounds_Manager every frame.
 * SaveSettings writes volume, quality and shadows back and flushes them with Save, and ChoseQality
 * and ChoseShadows change values from UI buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class Settings_Manager : MonoBehaviour
{
	public GameObject txLow;
	public GameObject txNorm;
	public GameObject txHight;
	/// <summary>
	/// Quality step 1, 2 or 3, which maps to engine quality level 0, 2 or 5 respectively.
	/// </summary>
	private int qality = 2;
	public Sounds_Manager sound_manager;
	private float sound_value = 1f;
	public Slider sound_slider;
	/// <summary>
	/// True while the settings screen is live; only then does Update read the slider.
	/// </summary>
	public bool nowSetSettings;
	private bool shadows = true;
	public GameObject shadows_no;
	public GameObject shadows_yes;

	/// <summary>
	/// Passing false mutes through SetSoundVolume(0). Sounds_Manager then holds the listener at
	/// zero until a nonzero volume is set.
	/// </summary>
	public  void SetSettingsNow (bool _set)
	{
		nowSetSettings = _set;
		if (!_set) {
			sound_manager.SetSoundVolume (0);
		}
	}

	/// <summary>
	/// Cycles the step 1 to 2 to 3 and back to 1, shows only the matching label, applies the engine
	/// level and saves the step at once. A value outside 1–3 falls through every branch and is
	/// saved unchanged.
	/// </summary>
	public void ChoseQality ()
	{
		Debug.Log("" + qality);
		if (qality == 1) {
			qality = 2;
		} else if (qality == 2) {
			qality = 3;
		} else  if (qality == 3) {
			qality = 1;
		}

		if (qality == 1) {
			if (txLow) {
				txLow.SetActive (true);
			}

			if (txNorm) {
				txNorm.SetActive (false);
			}
			if (txHight) {
				txHight.SetActive (false);
			}
			QualitySettings.SetQualityLevel (0);
		} else if (qality == 2) {
			if (txLow) {
				txLow.SetActive (false);
			}
			if (txNorm) {
				txNorm.SetActive (true);
			}
			if (txHight) {
				txHight.SetActive (false);
			}
			QualitySettings.SetQualityLevel (2);
		} else if (qality == 3) {
			if (txLow) {
				txLow.SetActive (false);
			}
			if (txNorm) {
				txNorm.SetActive (false);
			}
			if (txHight) {
				txHight.SetActive (true);
			}
			QualitySettings.SetQualityLevel (5);
		}

		ObscuredPrefs.SetInt ("qality", qality);
		ObscuredPrefs.Save ();
	}

	void Start ()
	{
		GetSettings ();
	}

	void Update ()
	{
		if (nowSetSettings && sound_slider) {
			sound_manager.SetSoundVolume (sound_value);
			sound_value = sound_slider.value;
		}


		// Keeps Sounds_Manager's ceiling equal to the current volume every frame, so its own
		// Update holds the listener at this value.
		if (sound_manager) {
			sound_manager.defaultSoundVolume = sound_value;
		}
	}



	/// <summary>
	/// sound_slider is read without a null check, so it must be assigned. The slider value becomes
	/// both the ceiling and the current level in Sounds_Manager.
	/// </summary>
	public void SaveSettings ()
	{
		ObscuredPrefs.SetFloat ("value_sound", sound_slider.value);
		Debug.Log ("_volume " + sound_slider.value);
		if (sound_manager) {
			sound_manager.defaultSoundVolume = sound_slider.value;
			sound_manager.SetSoundVolume (sound_slider.value);
		}

		ObscuredPrefs.SetInt ("qality", qality);

		if (qality == 1) {
			QualitySettings.SetQualityLevel (0);
		} else if (qality == 2) {
			QualitySettings.SetQualityLevel (2);
		} else if (qality == 3) {
			QualitySettings.SetQualityLevel (5);
		}

		ObscuredPrefs.SetBool ("shadows", shadows);

		ObscuredPrefs.Save ();
	}

	/// <summary>
	/// Flips the flag, swaps the two indicator objects and sets hard or no shadows on each
	/// directional light now in the scene. The new value is stored only when SaveSettings runs.
	/// </summary>
	public void ChoseShadows ()
	{
		shadows = !shadows;

		shadows_no.SetActive (!shadows);
		shadows_yes.SetActive (shadows);

		Light[] lights = FindObjectsOfType<Light> ();
		foreach (Light light in lights) {
			if (light.type == LightType.Directional) {
				if (shadows) {
					light.shadows = LightShadows.Hard;
				} else {
					light.shadows = LightShadows.None;
				}
			}
		}
	}

	/// <summary>
	/// In the scene named Menu nothing happens: no lights or indicators change.
	/// </summary>
	void SetShadows (bool _shadows)
	{
		if (Application.loadedLevelName != "Menu") {
			Light[] lights = FindObjectsOfType<Light> ();
			foreach (Light light in lights) {
				if (light.type == LightType.Directional) {
					if (_shadows) {
						light.shadows = LightShadows.Hard;
					} else {
						light.shadows = LightShadows.None;
					}
				}
			}
			if (shadows_yes) {
				shadows_yes.SetActive (_shadows);
			}
			if (shadows_no) {
				shadows_no.SetActive (!_shadows);
			}
			Debug.Log (_shadows);
		}
	}


	public  void GetSettings ()
	{
		if (ObscuredPrefs.HasKey ("value_sound")) {
			float _volume = ObscuredPrefs.GetFloat ("value_sound");
			sound_value = _volume;
			// The ceiling is set before SetSoundVolume runs, because that call clamps any volume
			// above defaultSoundVolume.
			if (sound_manager) {
				sound_manager.defaultSoundVolume = _volume;
			}
			if (sound_slider) {
				sound_slider.value = _volume;
			}
			if (sound_manager) {
				sound_manager.SetSoundVolume (_volume);	
			}


			Debug.Log ("_volume " + _volume);
		} else {
			// First run stores full volume; sound_value keeps its field default of 1.
			ObscuredPrefs.SetFloat ("value_sound", 1);
			if (sound_manager) {
				sound_manager.defaultSoundVolume = 1;
			}
			if (sound_slider) {
				sound_slider.value = 1;
			}
		}


		if (ObscuredPrefs.HasKey ("shadows")) {
			shadows = ObscuredPrefs.GetBool ("shadows");
		} else {
			// On first run shadows default to off, overriding the field's initial true.
			ObscuredPrefs.SetBool ("shadows", false);
			shadows = false;
		}
		SetShadows (shadows);


		// A stored step outside 1–3 matches no branch, so the labels and engine level stay as they
		// are.
		if (ObscuredPrefs.HasKey ("qality")) {
			qality = ObscuredPrefs.GetInt ("qality");

			if (qality == 1) {
				if (txLow) {
					txLow.SetActive (true);
				}

				if (txNorm) {
					txNorm.SetActive (false);
				}
				if (txHight) {
					txHight.SetActive (false);
				}
				QualitySettings.SetQualityLevel (0);
			} else if (qality == 2) {
				if (txLow) {
					txLow.SetActive (false);
				}
				if (txNorm) {
					txNorm.SetActive (true);
				}
				if (txHight) {
					txHight.SetActive (false);
				}
				QualitySettings.SetQualityLevel (2);
			} else if (qality == 3) {
				if (txLow) {
					txLow.SetActive (false);
				}
				if (txNorm) {
					txNorm.SetActive (false);
				}
				if (txHight) {
					txHight.SetActive (true);
				}
				QualitySettings.SetQualityLevel (5);
			}
		} else {
			if (txLow) {
				txLow.SetActive (false);
			}
			if (txNorm) {
				txNorm.SetActive (true);
			}
			if (txHight) {
				txHight.SetActive (false);
			}
			// First run uses quality step 2, which is engine level 2.
			ObscuredPrefs.SetInt ("qality", 2);
			QualitySettings.SetQualityLevel (2);
		}
		ObscuredPrefs.Save ();
	}
}
