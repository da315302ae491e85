// Stand-in for the mobile-controls asset: the first-person controller's two touch pads, no movement.
using UnityEngine;

public class FirstPersonControl : MonoBehaviour
{
	public Joystick moveTouchPad;
	public Joystick rotateTouchPad;
}
