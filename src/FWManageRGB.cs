/*
 * Looks up a Color by name in a fixed table; only Orange and SkyBlue exist, and any other name
 * throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

// 色名からColorを得る
public class FWManageRGB
{
	private static Dictionary<string, Color> colorDic = new Dictionary<string, Color> {
		{ "Orange", new Color32 (255, 165, 0, 255) },
		{ "SkyBlue", new Color32 (135, 206, 235, 255) }
	};

	public static Color GetRGBColorFromName (string pName)
	{
		return colorDic [pName];
	}
}
