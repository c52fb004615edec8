/*
 * A trinket that reports looting damage as avoided every time, with no roll.
 */
using UnityEngine;

public class Trinket_LeatherGloves : TrinketBase
{
    internal override bool ResultAvoidDamage_Looting() { return true; }
}
