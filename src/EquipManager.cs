/*
 * Keeps one static list of PenguinData shared across the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipManager
{
    public static void EquipDefaut()
    {

    }

    public static List<PenguinData> currentEquipDatas = new List<PenguinData>();
}
