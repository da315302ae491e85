// Stand-in for the mobile-controls asset: a touch pad, empty.
using UnityEngine;

public class Joystick : MonoBehaviour
{
}
