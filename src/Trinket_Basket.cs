/*
 * A trinket whose AddHealth_Berries returns one when Success(50) passes and zero otherwise.
 */
using UnityEngine;

public class Trinket_Basket : TrinketBase
{
    internal override int AddHealth_Berries()
    {
        int chance = 50;
        int berriesEaten = 1;
        if (Success(chance))
            return berriesEaten;
        else
            return 0;
    }
}
