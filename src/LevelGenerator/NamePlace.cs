/*
 * Place kinds with explicit ids grouped by tens, such as houses at 10 to 13 and wagons at 30 and
 * 31, while None is 0.
 */
using UnityEngine;

namespace LevelGenerator
{
    public enum NamePlace
    {
        None,
        House_None = 10,
        House_Anvil = 11,
        House_Workbench = 12,
        House_All = 13,

        Gamble = 20,
        Wagon_Rich = 30,
        Wagon_Poor = 31,
        Mine = 40,
        Village = 50,

        WeaponShop = 60,
        ShieldShop = 70,
        FurnaceBronze = 80,
        FurnaceSteel = 90,
        RockBreaker = 100,
        ArrowTower = 110,
        CrystalShop = 120,
        TrinketShop = 130,
        /// <summary>
        /// Later ids jump to thousands: 3000, 4000 and 5000, then the corpse sizes at 6000 to 6002.
        /// </summary>
        NewTileTest = 3000,
        RepairStation = 4000,
        Castle = 5000,
        Corpse_Single=6000,
        Corpse_Few=6001,
        Corpse_Medium=6002
    }
}
