// Stand-in for the car-physics asset (RCC): a touch pedal or steering button, input 1 while pressed.
using UnityEngine;

public class RCCUIController : MonoBehaviour
{
	public float input;

	public void OnPointerDown ()
	{
		input = 1f;
	}

	public void OnPointerUp ()
	{
		input = 0f;
	}
}
