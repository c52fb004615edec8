/*
 * Loads, saves and deletes the XML store of groups. Loading deserializes a GroupContainer from the
 * Resources text asset. Saving and deleting load that container, change it in memory, and rewrite
 * the whole file through WriteToFile. GetNextIDFromFile scans the loaded groups for the lowest
 * unused ID.
 */
using System;
using System.Runtime;
using UnityEngine;

namespace GroupGenerator
{
    public class FileManager : MonoBehaviour
    {
        /// <summary>
        /// The Resources key the groups are loaded by.
        /// </summary>
        private static string groupFilePath = "Levels/groupSets";

        /// <summary>
        /// The file behind that Resources key, so saving and deleting change what loading reads.
        /// </summary>
        private static string GroupFile => Application.dataPath + "/Resources/" + groupFilePath + ".xml";

        /// <summary>
        /// Returns the smallest non-negative ID used by no group, trying 0, 1, 2 and so on against
        /// every group: for IDs 0, 1 and 3 it returns 2, filling the gap rather than going past the
        /// highest ID. An empty container also gives 0.
        /// </summary>
        public static int GetNextIDFromFile()
        {
            GroupContainer container = LoadGroupContainer();

            if (container != null && container.Groups.Count > 0)
            {
                int id = 0;
                bool isValid = false;

                while (!isValid)
                {
                    isValid = true;

                    foreach (GroupModel group in container.Groups)
                    {
                        if (group.ID == id)
                        {
                            isValid = false;
                            break;
                        }
                    }

                    if (!isValid)
                    {
                        id++;
                    }
                }

                return id;
            }

            return 0;
        }

        public static GroupContainer LoadGroupContainer()
        {
            // The key has no extension, and ToString on the text asset gives its XML text; if no
            // asset exists at the key, xmlTextAsset is null and the ToString call throws.
            TextAsset xmlTextAsset = (TextAsset)Resources.Load(groupFilePath);
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(GroupContainer));
            System.IO.StringReader reader = new System.IO.StringReader(xmlTextAsset.ToString());
            GroupContainer groupContainer = xmlSerializer.Deserialize(reader) as GroupContainer;
            reader.Close();

            return groupContainer;
        }

        /// <summary>
        /// For New, the group is appended without checking for an existing ID. For Edited, every
        /// entry with a matching ID is replaced, and nothing is added when none matches. Any other
        /// state leaves the container as loaded, but the file is still rewritten.
        /// </summary>
        public static bool SaveGroup(GroupModel level, GroupGenerator.GroupState groupState)
        {
            GroupContainer groupContainer = new GroupContainer();

            // Loads the existing groups only when the file exists; otherwise the write creates it
            // with just this group.
            if (System.IO.File.Exists(GroupFile))
            {
                groupContainer = LoadGroupContainer();
            }

            switch (groupState)
            {
                case GroupGenerator.GroupState.New:
                    groupContainer.Groups.Add(level);
                    Debug.Log($"Added ID: {level.ID}");
                    break;

                case GroupGenerator.GroupState.Edited:       
                    Debug.Log("Trying to replace");
                    for (int i = 0; i < groupContainer.Groups.Count; i++)
                    {
                        if (groupContainer.Groups[i].ID == level.ID)
                        {
                            groupContainer.Groups[i] = level;
                            Debug.Log($"Replaced ID: {level.ID}");
                        }
                    }
                    break;

                default:
                    break;
            }

            return WriteToFile(groupContainer);
        }

        /// <summary>
        /// Returns false instead of throwing when serializing or opening the file fails, and logs
        /// the message. FileMode.Create truncates any existing file, so the container passed in
        /// must hold every group that should remain.
        /// </summary>
        private static bool WriteToFile(GroupContainer groupContainer)
        {
            bool isOk = true;

            try
            {
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(GroupContainer));
                System.IO.FileStream fileStream = new System.IO.FileStream(GroupFile, System.IO.FileMode.Create);
                xmlSerializer.Serialize(fileStream, groupContainer);
                fileStream.Close();
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                isOk = false;
            }

            return isOk;
        }

        /// <summary>
        /// Removes only the first group whose ID matches, then rewrites the file and returns the
        /// write result even when no ID matched; a missing file returns false without loading.
        /// </summary>
        internal static bool DeleteGroup(GroupModel group)
        {
            if (System.IO.File.Exists(GroupFile))
            {
                GroupContainer container = LoadGroupContainer();

                for (int i = 0; i < container.Groups.Count; i++)
                {
                    if (container.Groups[i].ID == group.ID)
                    {
                        container.Groups.RemoveAt(i);
                        break;
                    }
                }

                return WriteToFile(container);
            }

            return false;
        }
    }
}
