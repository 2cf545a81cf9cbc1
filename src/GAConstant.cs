/*
 * Event codes "100" through "107" held as text, one per named metric, numbered in sequence.
 */
using UnityEngine;

public class GAConstant {
	public const string OnlineTime = "100";
	public const string StartCount = "101";
	public const string NewBieLevel1 = "102";
	public const string NewBieLevel2 = "103";
    public const string NewAccount = "104";
	public const string TotalStarCount = "105";
	public const string TotalPenguinsCount = "106";
    public const string CurrentLevelCount = "107";
}
