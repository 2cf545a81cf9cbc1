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
}
