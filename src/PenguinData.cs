/*
 * One penguin's type, hat index, relive time and attack type; defaults are 0, 0, 5 and 1, and the
 * full constructor defaults attackType to 1.
 */
using UnityEngine;

public class PenguinData {
	public int type = 0;
	public int hatIndex = 0;
	public int reliveTime = 5;
	public int attackType = 1;
	public PenguinData() {

	}

	public PenguinData(int _reliveTime,int _type, int _hatIndex, int _attackType = 1) {
		reliveTime = _reliveTime;
		type = _type;
		hatIndex = _hatIndex;
		attackType = _attackType;
	}
	public override string ToString() {
		return "reliveTime: " + reliveTime + " type: " + type + " hatIndex: " + hatIndex + " attackType: " + attackType;
	}
}
