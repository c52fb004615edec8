/*
 * An XML-serializable layer holding an indentation value and a tile list written under
 * TileBlueprints; a newly built layer has an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DemBuilder
{
    [Serializable]
    [XmlRoot("LayerModel")]
    public class LayerModel
    {
        public LayerModel()
        {
            Tiles = new List<TileModel>();
        }

        [XmlElement("Indentation")]
        public int Indentation { get; set; }

        [XmlArray("TileBlueprints")]
        [XmlArrayItem(typeof(TileModel))]
        public List<TileModel> Tiles { get; set; }
    }
}
