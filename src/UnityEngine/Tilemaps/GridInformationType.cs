namespace UnityEngine.Tilemaps
{
    // this must be serializable so it can be shown in the inspector
    [System.Serializable]
    internal enum GridInformationType
    {
        /// <summary>
        /// Values are implicit from Integer = 0, so reordering changes the stored numbers.
        /// </summary>
        Integer,
        String,
        Float,
        Double,
        UnityObject,
        Color
    }
}
