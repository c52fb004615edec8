/*
 * Menu entry that carries a background type, drawn by the background UpdateIcon overloads.
 */
namespace DemBuilder
{
    public class TileBackgroundTypeObject : TileEnumObject
    {
        public TileBackgroundType Type { get; set; }
    }
}
