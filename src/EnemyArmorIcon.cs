/*
 * Plain data: item type, index defaulting to -1, and visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyArmorIcon : MonoBehaviour
{
    public ItemType ItemType;
    public int Index = -1;
    public bool Visible = true;
}
