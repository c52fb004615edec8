/*
 * Holds one level tile as serializable data: its type, optional sign value, position, and an
 * identifier. The constructor gives each tile a new Guid and the Void type, so a fresh tile is
 * empty and unique.
 */
using System;

[Serializable]
public class TileModel
{
    public BlueprintManager.TileType Type { get; set; }
    public int? Sign { get; set; }
    public float X { get; set; }
    public float Y { get; set; }
    public Guid ID { get; set; }

    public TileModel()
    {
        this.ID = Guid.NewGuid();
        this.Type = BlueprintManager.TileType.Void;
    }

    /// <summary>
    /// Marks the tile as the player's start.
    /// </summary>
    public void SetPlayerSpawn(bool value)
    {
        // Passing false leaves Type as it is; it never clears a start tile.
        if (value)
        {
            this.Type = BlueprintManager.TileType.PlayerStart;
        }
    }
}
