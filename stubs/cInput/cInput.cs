// Stand-in for cInput (named gamepad keys and axes): there is no gamepad here, so none is pressed.
public static class cInput
{
    public static bool GetKeyDown(string description)
    {
        return false;
    }

    public static bool GetButtonDown(string description)
    {
        return false;
    }

    public static float GetAxis(string description)
    {
        return 0f;
    }
}
