/// <summary>
/// Two safe-area directions; left_right is zero and so the default.
/// </summary>
public enum SafeAreaDirection
{
    left_right,
    top_down
}
