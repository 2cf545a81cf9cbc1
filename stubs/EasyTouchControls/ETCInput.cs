// Stand-in for Easy Touch Controls' ETCInput (axes and buttons of the on-screen controls, by name).
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<string> buttonsDown = new HashSet<string>();

    static ETCInput()
    {
        EngineLoop.AfterUpdate += buttonsDown.Clear;
        EngineLoop.OnReset += () =>
        {
            axes.Clear();
            buttonsDown.Clear();
        };
    }

    public static float GetAxis(string axisName)
    {
        float value;
        return axes.TryGetValue(axisName, out value) ? value : 0f;
    }

    public static bool GetButtonDown(string buttonName)
    {
        return buttonsDown.Contains(buttonName);
    }

    // Host only: the stick axis stays at this value until set again (0 lets go).
    public static void SetAxis(string axisName, float value)
    {
        axes[axisName] = value;
    }

    // Host only: the button counts as pressed down during the next frame.
    public static void SetButtonDown(string buttonName)
    {
        buttonsDown.Add(buttonName);
    }
}
