/// <summary>
/// Four wind directions and none; none comes last, so the default value is up.
/// </summary>
public enum WindDirection
{
    up,
    down,
    left,
    right,
    none
}
