/*
 * Holds an optional grid index; Found is true only when it has a value.
 */
using UnityEngine;

namespace DemBuilder
{
    public struct FindTileInLevelResult
    {
        public Vector2? TileIndexPos { get; set; }

        public bool Found => TileIndexPos != null;
    }
}
