/*
 * Variation ids are grouped by tens: houses at 1 to 4, castles at 10 and 11, repair stations at 20
 * and 21, and wagons at 30 and 31.
 */
using UnityEngine;

namespace LevelGenerator
{
    public enum NameVariation
    {
        None,
        House_None = 1,
        House_All = 2,
        House_Anvil = 3,
        House_Bench = 4,
        Castle_None = 10,
        Castle_All = 11,
        RepairStation_Anvil = 20,
        RepairStation_Bench = 21,

        Wagon_Rich = 30,
        Wagon_Poor = 31
    }
}
