// Stand-in for the car-physics asset (RCC): the car controller's settings, inputs and upgrade hooks; no physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public GameObject insideCam;
	public float engineTorque;
	public float maxspeed;
	public float steerInput;
	public float gasInput;
	public float brakeInput;

	public void SetNewCorpus (int _level)
	{
		Debug.Log (name + ": body upgrade level " + _level);
	}

	public void SetNewWheels (int _level)
	{
		Debug.Log (name + ": wheels upgrade level " + _level);
	}
}
