/*
 * Finds place definitions on the PlaceContent of the same GameObject. It turns one into a
 * PlaceBlueprint by picking a random free cell for each of its tiles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LevelGenerator
{
    public class PlaceManager : MonoBehaviour
    {
        PlaceContent content;
        /// <summary>
        /// Fetched on first use and cached.
        /// </summary>
        public PlaceContent Content {
            get 
            {
                if (content == null)
                {
                    GetContent(); 
                }
                return content; 
            }
        }

        private void GetContent()
        {
            content = GetComponent<PlaceContent>();
        }

        /// <summary>
        /// Linear search returning the first place with that name, or null when none matches.
        /// </summary>
        private Place GetPlace(NamePlace name)
        {
            for (int i = 0; i < Content.Places.Length; i++)
            {
                if (Content.Places[i].Name == name)
                {
                    return Content.Places[i];
                }
            }

            return null;
        }

        /// <summary>
        /// The name must match a defined place. For each entry in Tiles, in order, it takes the
        /// first PlaceTile of the same type, drops cells used by earlier tiles and picks one
        /// remaining cell at random. E.g. Tiles [Chest, Chest, Chest] with Chest cells (0,0) and
        /// (1,0): the first two take both cells, and the third is logged and left out. A tile type
        /// with no PlaceTile makes the whole call return null.
        /// </summary>
        internal PlaceBlueprint GetPlaceBlueprint(NamePlace namePlace)
        {
            Place place = GetPlace(namePlace);
            var tiles = place.Tiles;

            var placeBlueprint = new PlaceBlueprint();

            for (int i = 0; i < tiles.Length; i++)
            {
                var tile = tiles[i];
                PlaceTile placeTile = null;
                for (int j = 0; j < place.Positions.Length; j++)
                {
                    if (place.Positions[j].Type == tile)
                    {
                        placeTile = place.Positions[j];
                        break;
                    }
                }

                List<Tile.Position> posibilities = new List<Tile.Position>();
                if(placeTile == null)
                {
                    Debug.Log("Could not create: " + namePlace.ToString());
                    return null;
                }
                for (int j = 0; j < placeTile.Positions.Length; j++)
                {
                    posibilities.Add(placeTile.Positions[j]);
                }

                for (int j = 0; j < placeBlueprint.Tiles.Count; j++)
                {
                    for (int k = posibilities.Count - 1; k >= 0; k--)
                    {
                        // Chosen cells are stored as Vector2, so they are truncated back to ints
                        // before being compared with the integer candidates.
                        if (new Tile.Position((int)placeBlueprint.Tiles[j].Position.x, (int)placeBlueprint.Tiles[j].Position.y) == posibilities[k])
                        {
                            posibilities.RemoveAt(k);
                        }
                    }
                }

                if(posibilities.Count > 0)
                {
                    var randomPosition = posibilities[UnityEngine.Random.Range(0, posibilities.Count)];
                    NodeTile node = new NodeTile();
                    node.Position = new Vector2(randomPosition.X, randomPosition.Y);
                    node.Type = tile;
                    placeBlueprint.Tiles.Add(node);
                }
                else
                {
                    UnityEngine.Debug.Log(namePlace + ": Could not find a position for tile: " + tile.ToString());
                }
            }

            return placeBlueprint;
        }
    }
}
