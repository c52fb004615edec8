/*
 * An XML-serializable node holding one grid position as a Unity Vector2.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace GroupGenerator
{
    [Serializable]
    [XmlRoot("NodeModel")]
    public class NodeModel
    {
        [XmlElement("Position", typeof(Vector2))]
        public Vector2 Position { get; set; }
    }
}
