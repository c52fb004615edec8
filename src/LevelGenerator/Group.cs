/*
 * Holds a group's grid offset, its node offsets relative to it, and its step distance from the
 * first group, which starts as int.MaxValue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LevelGenerator {
    public class Group
    {
        public Vector2 Position;
        public List<Vector2> Nodes;
        public int DistanceToStart;
        
        public Group()
        {
            Nodes = new List<Vector2>();
            DistanceToStart = int.MaxValue;
        }
    }
}
