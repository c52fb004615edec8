/*
 * An XML-serializable group: an integer ID, matched when editing or deleting, and its node list,
 * which starts empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GroupGenerator
{
    [Serializable]
    [XmlRoot("GroupModel")]
    public class GroupModel
    {
        [XmlElement("ID", typeof(int))]
        public int ID { get; set; }

        public List<NodeModel> Nodes { get; set; }

        public GroupModel()
        {
            Nodes = new List<NodeModel>();
        }
    }
}
