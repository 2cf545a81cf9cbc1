/// <summary>
/// Four battle states; None is zero, so an unset BattleState reads as None.
/// </summary>
public enum BattleState
{
    None,
    Wait,
    Online,
    Offline
}
