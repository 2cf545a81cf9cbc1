/// <summary>
/// Six tag names as string constants, each value equal to its field name, including one king tag
/// per team.
/// </summary>
public class TagConstant {
	public const string Fish = "Fish";            // 鱼
	public const string Team1King = "Team1King";  // 蓝队的国王
	public const string Team2King = "Team2King";  // 红队的国王
	public const string Player = "Player";        // 玩家
	public const string Tree = "Tree";            // 树
	public const string Hat = "Hat";              //帽子
}
