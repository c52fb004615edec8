/*
 * Holds the area number given by Setup; by default it adds no shields.
 */
using UnityEngine;

public class Defence_Base : MonoBehaviour
{
    protected int areaNumber = 0;

    internal void Setup(int areaNumber)
    {
        this.areaNumber = areaNumber;
    }

    internal virtual int GetShieldCount()
    {
        return 0;
    }
}
