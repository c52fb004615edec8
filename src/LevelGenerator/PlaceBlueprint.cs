/*
 * Holds the typed tile cells chosen for one place; it starts empty and PlaceManager fills it.
 */
using System.Collections.Generic;

namespace LevelGenerator
{
    public class PlaceBlueprint
    {
        List<NodeTile> tiles;

        public List<NodeTile> Tiles => tiles;

        public PlaceBlueprint()
        {
            tiles = new List<NodeTile>();
        }
    }
}
