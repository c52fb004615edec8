/*
 * Reveals the map around the player after each move. Undiscovered ground within Manhattan distance
 * 2 is discovered, and ground exactly 3 away is set peeking; the background tiles behind both are
 * hidden. The discovery and level managers are then updated, the nearby background is filtered,
 * darkened and lit, and on a Necken level the Necken manager receives the discovered ground.
 * Peeking ground is tracked in a list until it is discovered, and DiscoverAll reveals the whole
 * grid at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundManager : MonoBehaviour
{
    private LevelManager levelManager = null;
    private BackgroundManager backgroundManager = null;
    private DiscoveryManager discoveryManager = null;
    private NeckenLevelManager neckenLevelManager = null;
    /// <summary>
    /// Ground currently peeking: it is added when a ring cell starts to peek and removed once that
    /// ground is discovered.
    /// </summary>
    private List<Ground> peekedGround = new List<Ground>();
    /// <summary>
    /// Rebuilt on each move from the background positions that have ground in at least one of the
    /// three cells at Y+1 to Y+3.
    /// </summary>
    private List<Tile.Position> fadedBackground = new List<Tile.Position>();
    private bool isNeckenLevel = false;

    public List<Ground> PeekedGround { get { return peekedGround; } }

    internal void Setup(GameSetupManager gameSetupManager)
    {
        levelManager = gameSetupManager.LevelManager;
        backgroundManager = gameSetupManager.BackgroundManager;
        discoveryManager = gameSetupManager.DiscoveryManager;
        neckenLevelManager = gameSetupManager.NeckenLevelManager;
        isNeckenLevel = gameSetupManager.GamePackage.GamePackage.LoopPackage.Boss == EnemyManager.EnemyType.Boss_Necken;
    }

    /// <summary>
    /// instant is passed on when hiding discovered tiles, to the discovery manager, and as the
    /// level-start flag that widens the background area. Peeked tiles are always hidden
    /// non-instantly.
    /// </summary>
    internal void PlayerMoved(Player player, bool instant = false)
    {
        List<Ground> nearbyGround = GetNearbyGround(player.Position);

        for (int i = 0; i < nearbyGround.Count; i++)
        {
            if (!nearbyGround[i].Discovered)
            {
                nearbyGround[i].HandleDiscovery(true);
                // Discovered ground leaves the peek list, so a tile first seen at distance 3 and
                // later at distance 2 stays listed only while it is peeking.
                peekedGround.Remove(nearbyGround[i]);
                backgroundManager.HideTile(nearbyGround[i].Position, instant);
            }
        }

        List<Ground> nearbyGroundPeek = GetNearbyGroundPeek(player.Position);

        for (int i = 0; i < nearbyGroundPeek.Count; i++)
        {
            if (!nearbyGroundPeek[i].IsPeeking && !nearbyGroundPeek[i].Discovered)
            {
                nearbyGroundPeek[i].HandlePeek(true);
                peekedGround.Add(nearbyGroundPeek[i]);
                backgroundManager.HideTile(nearbyGroundPeek[i].Position, false);
            }
        }

        // Both lists hold only ground that was undiscovered when the list was built, including the
        // cells discovered just above.
        discoveryManager.PlayerMoved(nearbyGround, nearbyGroundPeek, instant);

        levelManager.UpdateUndiscoveredTiles();

        List<Tile.Position> nearbyBackgroundPositions = GetNearbyBackgroundPositions(player.Position, instant);
        fadedBackground.Clear();

        // clear out tiles
        for (int n = nearbyBackgroundPositions.Count - 1; n >= 0; n--)
        {
            GameObject groundOneDown = levelManager.GetGroundObject(nearbyBackgroundPositions[n] + new Tile.Position(0, 1));
            GameObject groundTwoDown = levelManager.GetGroundObject(nearbyBackgroundPositions[n] + new Tile.Position(0, 2));
            GameObject groundThreeDown = levelManager.GetGroundObject(nearbyBackgroundPositions[n] + new Tile.Position(0, 3));

            if (groundOneDown == null && groundTwoDown == null && groundThreeDown == null)
            {
                nearbyBackgroundPositions.RemoveAt(n);
            }
        }

        for (int n = 0; n < nearbyBackgroundPositions.Count; n++)
        {
            fadedBackground.Add(nearbyBackgroundPositions[n]);
        }

        backgroundManager.UpdateBackgroundDarkness(nearbyGround);
        // Lights from the cell at Y − 1 relative to the player, converted to a Vector3Int with z
        // set to 0.
        backgroundManager.LightUpNearbyTiles(new Vector3Int(player.Position.X, player.Position.Y - 1, 0));

        if (isNeckenLevel)
        {
            neckenLevelManager.UpdateMovement(nearbyGround, player.Ground);
        }
    }

    /// <summary>
    /// Eight positions in the player's column and the columns on either side, from Y 0 down to −3.
    /// When levelStart is true, 19 more extend out to three columns either side and down to Y −4,
    /// for 27 in all.
    /// </summary>
    private List<Tile.Position> GetNearbyBackgroundPositions(Tile.Position playerPosition, bool levelStart)
    {
        List<Tile.Position> list = new List<Tile.Position>();
        list.Add(playerPosition + new Tile.Position(0, 0));
        list.Add(playerPosition + new Tile.Position(0, -1));
        list.Add(playerPosition + new Tile.Position(0, -2));
        list.Add(playerPosition + new Tile.Position(0, -3));
        list.Add(playerPosition + new Tile.Position(1, -2));
        list.Add(playerPosition + new Tile.Position(1, -1));
        list.Add(playerPosition + new Tile.Position(-1, -1));
        list.Add(playerPosition + new Tile.Position(-1, -2));

        if (levelStart)
        {
            list.Add(playerPosition + new Tile.Position(0, -4));
            list.Add(playerPosition + new Tile.Position(1, -3));
            list.Add(playerPosition + new Tile.Position(1, -4));
            list.Add(playerPosition + new Tile.Position(-1, -3));
            list.Add(playerPosition + new Tile.Position(-1, -4));
            list.Add(playerPosition + new Tile.Position(2, 0));
            list.Add(playerPosition + new Tile.Position(2, -1));
            list.Add(playerPosition + new Tile.Position(2, -2));
            list.Add(playerPosition + new Tile.Position(2, -3));
            list.Add(playerPosition + new Tile.Position(-2, 0));
            list.Add(playerPosition + new Tile.Position(-2, -1));
            list.Add(playerPosition + new Tile.Position(-2, -2));
            list.Add(playerPosition + new Tile.Position(-2, -3));
            list.Add(playerPosition + new Tile.Position(3, 0));
            list.Add(playerPosition + new Tile.Position(3, -1));
            list.Add(playerPosition + new Tile.Position(3, -2));
            list.Add(playerPosition + new Tile.Position(-3, 0));
            list.Add(playerPosition + new Tile.Position(-3, -1));
            list.Add(playerPosition + new Tile.Position(-3, -2));
        }

        return list;
    }

    /// <summary>
    /// The 13 cells within Manhattan distance 2 of the player, including the player's own cell,
    /// keeping only undiscovered ground.
    /// </summary>
    private List<Ground> GetNearbyGround(Tile.Position playerPosition)
    {
        List<Ground> nearbyGround = new List<Ground>();

        AddToList(ref nearbyGround, playerPosition + new Tile.Position(0, 0));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(1, 0));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(2, 0));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(-1, 0));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(-2, 0));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(0, 1));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(0, 2));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(0, -1));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(0, -2));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(1, 1));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(-1, -1));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(1, -1));
        AddToList(ref nearbyGround, playerPosition + new Tile.Position(-1, 1));

        return nearbyGround;
    }

    /// <summary>
    /// The 12 cells at Manhattan distance exactly 3, the ring just outside GetNearbyGround, so no
    /// cell appears in both lists.
    /// </summary>
    private List<Ground> GetNearbyGroundPeek(Tile.Position playerPosition)
    {
        List<Ground> groundPeek = new List<Ground>();

        AddToList(ref groundPeek, playerPosition + new Tile.Position(3, 0));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(-3, 0));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(0, 3));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(0, -3));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(1, 2));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(1, -2));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(-1, 2));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(-1, -2));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(2, 1));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(2, -1));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(-2, 1));
        AddToList(ref groundPeek, playerPosition + new Tile.Position(-2, -1));

        return groundPeek;
    }

    /// <summary>
    /// Skips empty grid cells and ground that is already discovered; every non-null grid object is
    /// expected to carry a Ground component.
    /// </summary>
    private void AddToList(ref List<Ground> list, Tile.Position position)
    {
        GameObject ground = levelManager.GetGroundObject(position);
        if (ground != null)
        {
            Ground groundComponent = ground.GetComponent<Ground>();
            if (!groundComponent.Discovered)
            {
                list.Add(groundComponent);
            }
        }
    }

    /// <summary>
    /// Reveals every non-empty cell of the level grid instantly. Any mark on a cell is given its
    /// normal fade-out and the reference is then cleared.
    /// </summary>
    internal void DiscoverAll()
    {
        GameObject[,] level = levelManager.Level;

        for (int i = 0; i < level.GetLength(0); i++)
        {
            for (int j = 0; j < level.GetLength(1); j++)
            {
                if (level[i, j] != null)
                {
                    Ground ground = level[i, j].GetComponent<Ground>();
                    ground.HandleDiscovery(true);
                    backgroundManager.HideTile(ground.Position, true);
                    if (ground.Mark != null)
                    {
                        ground.Mark.GetComponent<Mark>().StartFadeOut(); // normal fadeout
                        ground.Mark = null;
                    }
                }
            }
        }
    }
}
