/*
 * Serializable place definitions: the tile types a place needs and, per type, the cells where such
 * a tile may go. PlaceManager reads both.
 */
using System;
using UnityEngine;

namespace LevelGenerator
{
    [Serializable]
    public class Place
    {
        [SerializeField] NamePlace name;
        [ArrayElementTitle("type")]
        public PlaceTile[] positions;

        /// <summary>
        /// Tiles to place, in order, and a type may repeat.
        /// </summary>
        [SerializeField] BlueprintManager.TileType[] tiles;

        public NamePlace Name => name;

        public PlaceTile[] Positions => positions;
        public BlueprintManager.TileType[] Tiles => tiles;
    }

    [Serializable]
    public class PlaceTile
    {
        [SerializeField] BlueprintManager.TileType type;

        [SerializeField] Tile.Position[] positions;

        public BlueprintManager.TileType Type => type;

        public Tile.Position[] Positions => positions;
    }
}
