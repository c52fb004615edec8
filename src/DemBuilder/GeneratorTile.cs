/*
 * A serializable tile carrying a grid index that XML serialization leaves out.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace DemBuilder
{
    [Serializable]
    public class GeneratorTile : TileModel
    {
        [XmlIgnore]
        public Vector2 IndexPos { get; set; }
    }
}
