/// <summary>
/// Ways of moving over an off-mesh link; NormalSpeed is zero, the default.
/// </summary>
public enum OffMeshLinkMoveMethod
{
    NormalSpeed,
    Parabola,
    JumpJump
}
