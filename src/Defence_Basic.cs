/*
 * Shields grow with the area, for example 2 + 1 × 3 = 5.
 */
using UnityEngine;

public class Defence_Basic : Defence_Base
{
    [SerializeField]
    int shieldCount;
    [SerializeField]
    private int areaScaling = 0;

    internal override int GetShieldCount()
    {
        return shieldCount + (areaScaling * areaNumber);
    }
}
