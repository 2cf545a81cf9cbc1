namespace TelriNex.Event
{
    /// <summary>
    /// Keys under which EventRegister passes events.
    /// </summary>
    public enum EventDefine
    {
        Ads
    }
}
