/*
 * Background tile kinds with explicit ids: None is zero, grass is one and wood is two.
 */
using UnityEngine;

namespace DemBuilder
{
    public enum TileBackgroundType
    {
        None = 0,
        TileGrass = 1,
        TileWood = 2
    }
}
