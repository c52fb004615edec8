/*
 * Shows a Player's starting equipment in the Unity editor by running in edit mode. It does this
 * only while visualizeInEditor is set. On first use Setup finds the Player, applies the chosen
 * pose and caches the weapon, shield and body items. Each Update then compares the editor start
 * items with that cache and rebuilds when they differ. A context-menu entry forces a rebuild.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorPlayerWeaponVisualize : MonoBehaviour
{
    [SerializeField]
    private bool visualizeInEditor = false;
    [SerializeField]
    private Player.EnumPose pose;

    private Player player;
    private Item weapon;
    private Item shield;
    private Item body;

    private void Setup()
    {
        if ( !visualizeInEditor ) return;
        // Setup runs once; after the Player is cached, later calls return straight away.
        if ( player != null ) return;

        player = GetComponent<Player>();
        player.EditorSetupItems ( pose );
        weapon = player.Item ( ItemType.Weapon );
        shield = player.Item ( ItemType.Shield );
        body = player.Item(ItemType.Body);
    }

    private void Update()
    {
        if ( !visualizeInEditor ) return;

        Setup();

        // Start item slots are checked as index 0 body, 1 weapon, 2 shield. Only a slot that is
        // filled and differs from the cached item triggers a rebuild, so an empty slot never does.
        if (player.EditorStartItems[1] != null && player.EditorStartItems[1] != weapon || player.EditorStartItems[0] != null && player.EditorStartItems[0] != body || player.EditorStartItems[2] != null && player.EditorStartItems[2] != shield)
        {
            UpdateVisuals();
        }
    }

    private void UpdateVisuals()
    {
        // Reapplies the pose and then refreshes the cache, so the next Update compares against the
        // new items.
        player.EditorSetupItems ( pose );
        weapon = player.Item ( ItemType.Weapon );
        shield = player.Item ( ItemType.Shield );
        body = player.Item(ItemType.Body);
    }

    [ContextMenu("Update Visuals")]
    private void DoSortFrames()
    {
        if ( !visualizeInEditor ) return;

        UpdateVisuals();
    }
}
