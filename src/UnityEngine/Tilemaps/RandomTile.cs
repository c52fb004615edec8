/*
 * Picks a sprite for each cell from a hash of its coordinates, so the same cell always gets the
 * same sprite on every redraw.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace UnityEngine.Tilemaps
{
    [Serializable]
    public class RandomTile : Tile
    {
        [SerializeField] public Sprite[] m_Sprites;

        public override void GetTileData(Vector3Int location, ITilemap tileMap, ref TileData tileData)
        {
            base.GetTileData(location, tileMap, ref tileData);
            // When the array is null or empty, the sprite set by the base tile is kept.
            if (m_Sprites != null && m_Sprites.Length > 0)
            {
                long val = location.x;
                val = (val + 2882343476L) + (val << 15);
                val = (val + 159903659L) ^ (val >> 11);
                val = val ^ location.y;
                val = (val + 1185682173L) + (val << 7);
                val = (val + 3197579439L) ^ (val << 11);
                // The cast keeps the low 32 bits of the hash as the seed. This also resets
                // UnityEngine.Random's shared state.
                UnityEngine.Random.InitState((int)val);
                tileData.sprite = m_Sprites[(int)(m_Sprites.Length * UnityEngine.Random.value)];
            }
        }
    }
}
