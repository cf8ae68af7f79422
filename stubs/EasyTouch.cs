// Stand-in for Easy Touch (Hedgehog Team): a joystick held at an axis value in -1..1. While it is held it sends
// On_JoystickMoveStart, then On_JoystickMove each frame, and On_JoystickMoveEnd on release, to its receiver.
using UnityEngine;

public class MovingJoystick
{
	public Vector2 joystickAxis;
	public Vector2 joystickValue;
}

public class EasyJoystick : MonoBehaviour
{
	public GameObject receiverGameObject;
	public Vector2 speed = new Vector2(1, 1);
	public Vector2 JoystickAxis;
	bool moving;

	void Update()
	{
		bool held = JoystickAxis != Vector2.zero;
		string message = held ? (moving ? "On_JoystickMove" : "On_JoystickMoveStart") : (moving ? "On_JoystickMoveEnd" : null);
		moving = held;
		if (message != null)
			receiverGameObject.SendMessage(message, new MovingJoystick { joystickAxis = JoystickAxis, joystickValue = JoystickAxis * speed });
	}

	// Lets go of the finger that holds the joystick.
	public void ResetTouchIndex() { JoystickAxis = Vector2.zero; }
}
