using System;
using UnityEngine;

/// <summary>
/// Controller buttons, true on the frame they go down. Mapping: rightPadRight is joystick button 1,
/// Select joystick button 6 and Start joystick button 7.
/// </summary>
public static class eInput
{
    public static bool rightPadRight { get { return Input.GetKeyDown(KeyCode.JoystickButton1); } }
    public static bool Select { get { return Input.GetKeyDown(KeyCode.JoystickButton6); } }
    public static bool Start { get { return Input.GetKeyDown(KeyCode.JoystickButton7); } }
}
