// Stand-in for cInput (named gamepad keys and axes; none pressed unless the host says so).
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<string> keysDown = new HashSet<string>();

    static cInput()
    {
        EngineLoop.AfterUpdate += keysDown.Clear;
        EngineLoop.OnReset += () =>
        {
            axes.Clear();
            keysDown.Clear();
        };
    }

    public static bool GetKeyDown(string description)
    {
        return keysDown.Contains(description);
    }

    public static bool GetButtonDown(string description)
    {
        return keysDown.Contains(description);
    }

    public static float GetAxis(string description)
    {
        float value;
        return axes.TryGetValue(description, out value) ? value : 0f;
    }

    // Host only: the named input counts as pressed down during the next frame.
    public static void SetKeyDown(string description)
    {
        keysDown.Add(description);
    }

    // Host only: the axis stays at this value until set again.
    public static void SetAxis(string description, float value)
    {
        axes[description] = value;
    }
}
