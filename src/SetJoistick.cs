/*
 * Links this object's FirstPersonControl to the joysticks tagged "left" (movement) and "right"
 * (rotation) at start.
 */
using UnityEngine;

public class SetJoistick : MonoBehaviour {

	FirstPersonControl c;

	void Start () {
	c = gameObject.GetComponent<FirstPersonControl>();
	  c.moveTouchPad = GameObject.FindGameObjectWithTag("left").GetComponent<Joystick>();
	  c.rotateTouchPad = GameObject.FindGameObjectWithTag("right").GetComponent<Joystick>();
	}
	
	void Update () {
	
	}
}
