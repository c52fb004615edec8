/*
 * A trinket that reports shield damage as avoided whenever Success(20) passes.
 */
using UnityEngine;

public class Trinket_Glue : TrinketBase
{
    internal override bool ResultAvoidDamage_Shield()
    {
        int chance = 20;
        return Success(chance);
    }
}
