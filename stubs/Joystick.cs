// Stand-in for the standard assets' touch pad (Joystick): the host sets its position from input.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
}
