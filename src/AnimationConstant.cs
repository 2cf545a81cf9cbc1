/// <summary>
/// Names animation states as string constants; isLoop treats every name as looping except Victory
/// and Jump, including names not listed here.
/// </summary>
public class AnimationConstant {
	public const string Run = "Run";
	public const string Idle0 = "Idle0";
	public const string Idle1 = "Idle1";
	public const string Slide = "Slide";
	public const string Sprint = "Sprint";
	public const string Jump = "Jump";
	public const string Victory = "Victory";

	public static bool isLoop(string animName) {
		if (animName == Victory || animName == Jump) {
			return false;
		}
		return true;
	}
}
