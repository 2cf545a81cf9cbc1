/*
 * Holds five preset background colours parsed from RRGGBBAA hex text when the class loads, and
 * converts between Unity Color and that eight-digit hex form.
 */
using System;
using UnityEngine;


public class ColorConstant  {
	public static Color type_0 = ColorConstant.HexToColor("F0C8B6FF");
	public static Color type_1 = ColorConstant.HexToColor("BFEDFFFF");
	public static Color type_2 = ColorConstant.HexToColor("EAF0B6FF");
	public static Color type_3 = ColorConstant.HexToColor("CE7B7BFF");
	public static Color type_4 = ColorConstant.HexToColor("DB98DAFF");

	public ColorConstant() {

	}

	/// <summary>
	/// Each channel is scaled to 0-255 and rounded, so 0.5 becomes 128 and prints as 80, with alpha
	/// last.
	/// </summary>
	public static string ColorToHex(Color color) {
		int r = Mathf.RoundToInt(color.r * 255);
		int g = Mathf.RoundToInt(color.g * 255);
		int b = Mathf.RoundToInt(color.b * 255);
		int a = Mathf.RoundToInt(color.a * 255);
		return String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b,a);
	}

	/// <summary>
	/// Reads four two-digit pairs as R, G, B, A; fewer than eight characters or a non-hex pair
	/// makes it throw.
	/// </summary>
	public static Color HexToColor(string hex) {
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
		return new Color(r / 255f, g / 255f, b / 255f,a / 255f);
	}
}
