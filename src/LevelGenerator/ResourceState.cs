/*
 * Serializable Inspector data holding a richness level and a minimum and maximum count, exposed
 * through read-only properties.
 */
using System;
using UnityEngine;

namespace LevelGenerator
{
    [Serializable]
    public class ResourceState
    {
        public enum ResourceRichness
        {
            Normal,
            Rich,
            Poor
        }

        #region Serialize Fields
        [SerializeField] private ResourceRichness richness;
        [SerializeField] private int minCount;
        [SerializeField] private int maxCount;
        #endregion

        #region Public
        public ResourceRichness Richness { get { return richness; } }
        public int MinCount { get { return minCount; } }
        public int MaxCount { get { return maxCount; } }
        #endregion
    }
}
