using UnityEngine;

/// <summary>
/// Tile with no behaviour beyond base setup.
/// </summary>
public class TileNeckenWater : Tile
{
    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
    }
}
