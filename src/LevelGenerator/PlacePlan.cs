/*
 * Serializable choice of one named place for a scenario, plus a static flag.
 */
using System;

namespace LevelGenerator
{
    [Serializable]
    public class PlacePlan
    {
        public NamePlace NamePlace;
        public bool IsStatic; 
    }
}
