// Stand-in for CN Controls (outside code: the on-screen joystick). The host holds the stick with SetStick.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
    public abstract float GetAxis(string axisName);
}

/// <summary>The joystick that the scene puts on "CNJoystickMovement"; each axis from -1 to 1.</summary>
public class CNJoystick : CNAbstractController
{
    float horizontal, vertical;

    public void SetStick(float horizontalAxis, float verticalAxis)
    {
        horizontal = Math.Clamp(horizontalAxis, -1f, 1f);
        vertical = Math.Clamp(verticalAxis, -1f, 1f);
    }

    public override float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
}
