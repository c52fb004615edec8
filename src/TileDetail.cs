/*
 * Adds no behaviour of its own; every member comes from Tile.
 */
using UnityEngine;

public class TileDetail : Tile
{

}
