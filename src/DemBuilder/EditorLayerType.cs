/*
 * Names three editor layers, Tile, Extra and Background, numbered zero to two implicitly.
 */
using UnityEngine;

namespace DemBuilder
{
    public enum EditorLayerType
    {
        Tile,
        Extra,
        Background
    }
}
