/*
 * A tile that may sit over another; OnExisting tells whether one is set, and it starts unset.
 */
namespace DemBuilder
{
    public class GhostTile : TileModel
    {
        public bool OnExisting => HoveringTile != null;

        public TileModel HoveringTile { get; set; }

        public GhostTile()
        {
            HoveringTile = null;
        }
    }
}
