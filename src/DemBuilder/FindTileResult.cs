/*
 * Pairs a tile with an optional position; Found checks only the tile, never the position.
 */
using UnityEngine;

namespace DemBuilder
{
    public struct FindTileResult
    {
        public TileModel Tile { get; set; }

        public bool Found => Tile != null;

        public Vector2? TilePosition { get; set; }
    }
}
