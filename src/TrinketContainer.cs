/*
 * Rebuilds a row of trinket icons from a list of trinket data. ShowTrinkets removes the old icons
 * and their click listeners, then creates one icon per trinket and passes its list index to the
 * icon as its id. UpdateIconStatus uses that same index, so it must follow the ShowTrinkets call
 * that built the matching list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrinketContainer : MonoBehaviour
{
    [SerializeField] private GameObject prefabTrinketIcon;

    List<GameObject> currentTrinketIcons = new List<GameObject>();
    List<TrinketMeta> currentTrinkets;
    public List<GameObject> CurrentTrinketIcons { get => currentTrinketIcons; }
    public List<TrinketMeta> CurrentTrinkets { get => currentTrinkets; }

    internal void ShowTrinkets(List<TrinketMeta> trinkets)
    {
        // Stores the caller's list reference, not a copy, so later changes to that list show
        // through CurrentTrinkets.
        currentTrinkets = trinkets;

        for (int i = 0; i < currentTrinketIcons.Count; i++)
        {
            // Listeners are removed first because Destroy takes effect only at the end of the
            // frame.
            currentTrinketIcons[i].transform.GetComponent<TrinketIconClick>().OnClick.RemoveAllListeners();
            Destroy(currentTrinketIcons[i]);
        }
        currentTrinketIcons.Clear();

        for (int i = 0; i < currentTrinkets.Count; i++)
        {
            GameObject trinketIcon = Instantiate(prefabTrinketIcon);
            currentTrinketIcons.Add(trinketIcon);
            // Passing false keeps the prefab's local layout values under the container.
            trinketIcon.transform.SetParent(transform, false);
            trinketIcon.transform.Find("Image").GetComponent<Image>().sprite = trinkets[i].GetComponent<TrinketMeta>().SpriteBorder;
            TrinketIconClick trinketIconClick = trinketIcon.transform.GetComponent<TrinketIconClick>();
            // The list index becomes the icon's id, matching the index UpdateIconStatus expects.
            trinketIconClick.Setup(i);
            trinketIconClick.SetStatus(currentTrinkets[i].Status);
        }
    }

    internal void UpdateIconStatus(int id, TrinketMeta.TrinketStatus status)
    {
        // id must be a valid index into the icons from the last ShowTrinkets call, or the list
        // lookup throws.
        currentTrinketIcons[id].transform.GetComponent<TrinketIconClick>().SetStatus(status);
    }
}
