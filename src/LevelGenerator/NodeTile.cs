/*
 * Pairs a tile type with a grid position; LevelExporter reads both when building tile models.
 */
using UnityEngine;

namespace LevelGenerator
{
    public class NodeTile 
    {
        public BlueprintManager.TileType Type;
        public Vector2 Position;
    }
}
