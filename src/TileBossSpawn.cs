/// <summary>
/// Marks a boss spawn tile and adds nothing to the base Tile behavior.
/// </summary>
public class TileBossSpawn : Tile
{}
