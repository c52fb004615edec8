// Stand-in for the engine's tilemaps (UnityEngine.Tilemaps, Grid): tiles kept per cell, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public struct TileData
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>The view of a tilemap that tiles are given when asked for their data.</summary>
    public class ITilemap
    {
        internal ITilemap() { }
    }

    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
    }

    public class Tile : TileBase
    {
    }

    public sealed class Tilemap : Behaviour
    {
        private static readonly ITilemap view = new ITilemap();
        private Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        /// <summary>Like the engine, asks the tile for its data (GetTileData) as it is set; nothing is drawn, so the data is dropped.</summary>
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(position);
                return;
            }
            tiles[position] = tile;
            TileData data = new TileData();
            tile.GetTileData(position, view, ref data);
        }

        public void SetTiles(Vector3Int[] positionArray, TileBase[] tileArray)
        {
            for (int i = 0; i < positionArray.Length; i++)
            {
                SetTile(positionArray[i], tileArray[i]);
            }
        }

        public TileBase GetTile(Vector3Int position) { return tiles.TryGetValue(position, out TileBase tile) ? tile : null; }

        public bool HasTile(Vector3Int position) { return tiles.ContainsKey(position); }
    }

    /// <summary>From the engine's tilemap extras: named properties stored per cell.</summary>
    public class GridInformation : MonoBehaviour
    {
        private Dictionary<(Vector3Int, string), object> properties = new Dictionary<(Vector3Int, string), object>();

        public bool SetPositionProperty(Vector3Int position, string name, int positionProperty)
        {
            properties[(position, name)] = positionProperty;
            return true;
        }

        public bool ErasePositionProperty(Vector3Int position, string name) { return properties.Remove((position, name)); }
    }
}

namespace UnityEngine
{
    public sealed class Grid : Behaviour
    {
        public Vector3 cellSize { get; set; } = new Vector3(1f, 1f, 0f);

        /// <summary>The cell holding a world position, from the grid's position (no rotation or scale).</summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;
            return new Vector3Int(Cell(local.x, cellSize.x), Cell(local.y, cellSize.y), Cell(local.z, cellSize.z));
        }

        private static int Cell(float value, float size) { return size == 0f ? 0 : Mathf.FloorToInt(value / size); }
    }

    /// <summary>From the engine's tilemap extras; the game only assigns it as a tile.</summary>
    public class RuleTile : Tilemaps.TileBase { }
}
