using UnityEngine;

namespace DemBuilder {
    public enum TileExtraType
    {
        /// <summary>
        /// None is 0, the default of an unset field.
        /// </summary>
        None = 0,

        // Begin of prefabs
        Player = 1,
        Gnome, // this line keeps the id of Gnome the same as the previous established one. (2)
        /// <summary>
        /// Explicit values from here on keep each id fixed even if members are reordered.
        /// </summary>
        Rat = 3,
        StumpGnome = 4,
        Boar = 5,
        HiddenEnemyTree = 6,
        HiddenEnemyStone = 7,
        Gnome_2 = 8,
        Gnome_3 = 9,
        Boar_2 = 10,
        Boar_3 = 11
    }
}
