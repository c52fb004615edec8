/*
 * XML root holding the list of groups; the constructor starts the list empty so callers can add to
 * it directly.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace GroupGenerator
{
    [Serializable]
    [XmlRoot("GroupContainer")]
    public class GroupContainer
    {
        public List<GroupModel> Groups { get; set; }

        public GroupContainer()
        {
            Groups = new List<GroupModel>();
        }
    }
}
