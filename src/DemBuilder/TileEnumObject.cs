/*
 * Empty base type that lets one list hold tile, extra and background menu entries.
 */
namespace DemBuilder
{
    public class TileEnumObject
    {
    }
}
