/*
 * Seven layer names held as string constants, each value equal to its field name.
 */
using UnityEngine;

public class LayerConstant {
	public const string Fish = "Fish";
	public const string Player = "Player";
	public const string Tree = "Tree";
	public const string Water = "Water";
	public const string Ice = "Ice";
	public const string NPC = "NPC";
	public const string Hat = "Hat";
}
