// Stand-ins for the asset-store scripts the game uses, which are not here: only the members the
// game calls.
using System;
using UnityEngine;

/// <summary>The on-screen joystick. The touch screen is a device, so Move and Release play the finger's part.</summary>
public class EasyJoystick : MonoBehaviour
{
    public static event Action<MovingJoystick> On_JoystickMove;
    public static event Action<MovingJoystick> On_JoystickMoveEnd;

    public void Move(Vector2 axis) => On_JoystickMove?.Invoke(new MovingJoystick { joystickName = gameObject.name, joystickAxis = axis });

    public void Release() => On_JoystickMoveEnd?.Invoke(new MovingJoystick { joystickName = gameObject.name });
}

/// <summary>What a joystick event tells its handlers.</summary>
public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;
}

/// <summary>The path mover that walks a passenger while it is enabled.</summary>
public class hoMove : MonoBehaviour
{
}

/// <summary>The camera that follows the vehicle.</summary>
public class VehicleCamera : MonoBehaviour
{
    public float distance;
    public float height;
    public float Angle;
    public float yRotation;
}

/// <summary>The marker that shows a point on the map while it is active.</summary>
public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}
