/// <summary>
/// Game target kinds; none is zero and therefore the default value.
/// </summary>
public enum GameTargetType
{
    none,
    collection,
    limitPlayerNum,
    limitTime,
    limitWeight
}
