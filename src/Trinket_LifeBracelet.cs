/*
 * A trinket that returns a fixed extra 1 from DamageBody_Extra.
 */
using UnityEngine;

public class Trinket_LifeBracelet : TrinketBase
{
    internal override int DamageBody_Extra()
    {
        return 1;
    }
}
