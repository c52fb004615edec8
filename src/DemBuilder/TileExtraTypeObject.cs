/*
 * Menu entry that carries an extra type, drawn on a tile's extra icon.
 */
namespace DemBuilder
{
    public class TileExtraTypeObject : TileEnumObject
    {
        public TileExtraType Type { get; set; }
    }
}
