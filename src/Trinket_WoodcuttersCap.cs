/*
 * Adds one wood from a tree on a 25 roll, which succeeds on 26 of 101 outcomes.
 */
using UnityEngine;

public class Trinket_WoodcuttersCap : TrinketBase
{
    internal override int AddWood_Tree()
    {
        return Success(25) ? 1 : 0;
    }
}
