/*
 * Inspector store of all place definitions and named place groups; PlaceManager reads the Places
 * array.
 */
using System;
using UnityEngine;

namespace LevelGenerator
{
    public class PlaceContent : MonoBehaviour
    {
        [ArrayElementTitle("name")]
        [SerializeField] Place[] places;

        [ArrayElementTitle("name")]
        [SerializeField] PlaceGroup[] groups;

        public Place[] Places => places;

        public PlaceGroup[] Groups => groups;

        /// <summary>
        /// Context-menu action that orders places by the text of their enum names, which makes the
        /// order alphabetical rather than by enum value.
        /// </summary>
        [ContextMenu("Sort")]
        void DoSortFrames()
        {
            Array.Sort(places, delegate (Place a, Place b)
            {
                return a.Name.ToString().CompareTo(b.Name.ToString());
            });
            Debug.Log(gameObject.name + ".array has been sorted alphabetically.");
        }

        [Serializable]
        public class PlaceGroup
        {
            public int maxInstances;
            public string name;
            public NamePlace[] places;
        }
    }
}
