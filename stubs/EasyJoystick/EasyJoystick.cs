// Stand-in for the joystick kit's EasyJoystick: an on-screen stick that only keeps whether it is activated.
using UnityEngine;

public class EasyJoystick : MonoBehaviour {
	public bool isActivated = true;
}
