/*
 * A trinket that makes Trigger_Trap return false every time.
 */
using UnityEngine;

public class Trinket_Slippers : TrinketBase
{
    internal override bool Trigger_Trap()
    {
        return false;
    }
}
