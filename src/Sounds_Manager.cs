/*
 * Plays a click sound and drives AudioListener.volume, which Update resets every frame to either
 * zero (muted) or defaultSoundVolume.
 */
using UnityEngine;

public class Sounds_Manager : MonoBehaviour
{
	public AudioSource _as;
	public float defaultSoundVolume = 1;
	private bool setVolume;
	private float volume;

	void Start ()
	{

	}

	public void Click ()
	{
		_as.Play ();
	}

	public void SetSoundVolume (float _volume)
	{
		// Above the ceiling only the listener changes; the mute flag keeps its previous value.
		if (_volume > defaultSoundVolume) {
			AudioListener.volume = defaultSoundVolume;
		} else {
			AudioListener.volume = _volume;
			volume = _volume;
			if (volume == 0) {
				setVolume = true;
				Debug.Log ("!");
			} else {
				setVolume = false;
			}
		}
	}

	void Update ()
	{
		if (setVolume) {
			AudioListener.volume = 0;
		} else {
			AudioListener.volume = defaultSoundVolume;
		}
	}
}
