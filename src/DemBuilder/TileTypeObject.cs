/*
 * Menu entry that carries a tile type; clicking it sets the ghost tile's type.
 */
namespace DemBuilder
{
    public class TileTypeObject : TileEnumObject
    {
        public BlueprintManager.TileType Type { get; set; }
    }
}
