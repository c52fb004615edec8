/*
 * Shows every stored group at once as a grid of thumbnails and picks the one nearest a point.
 * ListAll reloads the container from FileManager, builds one parent object per group with a node
 * prefab at each stored position, and then lays the parents out in rows. SelectClosest needs
 * groups and groupContainer to stay in the same order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GroupGenerator
{
    public class GroupList : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefabNode;

        [SerializeField]
        private int groupsPerRow;
        [SerializeField]
        private Vector3 displace;
        [SerializeField]
        private Vector3 startPosition;
        /// <summary>
        /// Parent objects in the same order as groupContainer.Groups, so one index names the same
        /// group in both lists.
        /// </summary>
        private List<GameObject> groups;
        private GroupContainer groupContainer;

        internal void ListAll()
        {
            Debug.Log("List all");
            ClearAll();

            groupContainer = FileManager.LoadGroupContainer();
            groups = new List<GameObject>();

            for (int i = 0; i < groupContainer.Groups.Count; i++)
            {
                // Nodes are placed while the new parent is at the origin, so moving the parent
                // later carries them as a block.
                GameObject nodesParent = new GameObject();

                for (int j = 0; j < groupContainer.Groups[i].Nodes.Count; j++)
                {
                    GameObject node = Instantiate(prefabNode);
                    node.transform.position = new Vector3(groupContainer.Groups[i].Nodes[j].Position.x, groupContainer.Groups[i].Nodes[j].Position.y);
                    node.transform.SetParent(nodesParent.transform);
                }

                groups.Add(nodesParent);
            }

            // Lays parents out left to right by displace.x and wraps after groupsPerRow: with 3
            // per row and displace (15, -15), the fourth group starts a new row at
            // startPosition.x, 15 units lower.
            Vector3 position = startPosition;
            int count = 0;

            for (int i = 0; i < groups.Count; i++)
            {
                groups[i].transform.position = position;
                position.x += displace.x;
                count++;

                if (count >= groupsPerRow)
                {
                    count = 0;
                    position.y += displace.y;
                    position.x = startPosition.x;
                }
            }
        }

        internal void ClearAll()
        {
            Debug.Log("Clear");

            if (groups != null)
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    Destroy(groups[i]);
                }

                groups.Clear();
            }
        }

        /// <summary>
        /// Compares the point with parent positions, not node positions, and keeps the first of
        /// equally distant groups because the test is strict; after ClearAll the list is empty and
        /// null is returned.
        /// </summary>
        internal GroupModel SelectClosest(Vector2 position)
        {
            float distance = float.MaxValue;
            int selectedIndex = -1;

            if (groups.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < groups.Count; i++)
            {
                float currentDistance = Vector2.Distance(groups[i].transform.position, position);

                if (currentDistance < distance)
                {
                    distance = currentDistance;
                    selectedIndex = i;
                }
            }

            return groupContainer.Groups[selectedIndex];
        }
    }
}
