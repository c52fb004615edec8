/*
 * Adds a flat one to the weapon damage hook; every other hook keeps the base default.
 */
using UnityEngine;

public class Trinket_Whetstone : TrinketBase
{
    internal override int DamageWeapon_Extra()
    {
        return 1;
    }
}
