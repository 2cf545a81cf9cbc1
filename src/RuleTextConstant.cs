/*
 * Rule text templates, each holding a % mark where a value goes.
 */
using UnityEngine;

public class RuleTextConstant {
	public const string Collection = "在游戏中收集 % 颗星星";
	public const string LimitTime = "在 % 秒内赢得比赛";
	public const string LimitPlayerNum = "使用不多于 % 只企鹅赢得比赛";
	public const string LimitWeight = "我们的国王体重不超过 %kg";
}
