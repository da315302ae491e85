/*
 * Hides the shared background and destroys its own object when OnAnimEnd is called.
 */
using UnityEngine;

public class RoulletteWinAgent : MonoBehaviour
{
	[HideInInspector]
	public GameObject Darkground;

	public void OnAnimEnd()
	{
		Darkground.SetActive (false);
		Destroy (gameObject);
	}

}
