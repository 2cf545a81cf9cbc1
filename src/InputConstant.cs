/// <summary>
/// Input names as string constants: one naming the controller platform, and seven for movement,
/// throwing and action bindings.
/// </summary>
public class InputConstant {
	public const string Switch = "NintendoSwitch";
	public const string MoveJoystick = "MoveJoystick";
	public const string Jump = "Jump";
	public const string Sprint = "Sprint";
	public const string BoomAttack = "BoomAttack";
	public const string SnowAttack = "SnowAttack";
	public const string AntiAttack = "AntiAttack";
	public const string ThrowJoystick = "ThrowJoystick";
}
