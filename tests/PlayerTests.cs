/*
 * Plays a level built from a node layout, drives the player with held or tapped Rewired buttons,
 * and checks where the player ends up, which ground is discovered or only peeking, and when the
 * discovery and all-ground events fire.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player walks the level, revealing its ground.</summary>
public class PlayerTests : GameTest
{
    /// <summary>
    /// Built once and shared by the tests that need open ground to walk right on.
    /// </summary>
    static readonly string Field = Nodes(10, 4);

    static int Discovered(GameSetupManager gsm)
    {
        return gsm.LevelFactory.LevelGround.Count(g => g.Discovered);
    }

    [Fact]
    public void HeldDirectionWalksOverTilesRevealingGroundAndCountingDiscovery()
    {
        GameSetupManager gsm = Play(Field);
        Tile.Position start = gsm.Player.Position;
        // The ground a given number of tiles to the right of the start, on the same row.
        Ground At(int steps) => gsm.LevelManager.GetGroundFromIndex(start.X + steps, start.Y);
        int discoveries = 0;
        DiscoveryManager.DiscoveryEvent += () => discoveries++;
        // Before moving, the ground two tiles ahead is discovered, while the third is only peeking
        // and carries a mark.
        Assert.True(At(2).Discovered);
        Assert.False(At(3).Discovered);
        Assert.True(At(3).IsPeeking);
        Assert.NotNull(At(3).Mark);
        int atStart = Discovered(gsm);

        // Held for 7 frames of 0.25 s with the default 0.5 s auto-walk delay: steps on frames 1, 4
        // and 7.
        Rewired.Player input = Rewired.ReInput.players.GetPlayer("Player");
        input.PressButton("Right");
        for (int i = 0; i < 7; i++) Engine.Frame(0.25f);
        input.ReleaseButton("Right");
        Engine.Frame(0.25f);

        // Three steps reach tile 3, and the player is listed on that ground and no longer on the
        // starting one.
        Assert.Equal(At(3).Position, gsm.Player.Position);
        Assert.Same(At(3).gameObject, gsm.Player.Ground);
        Assert.Contains(gsm.Player, At(3).Entities);
        Assert.DoesNotContain(gsm.Player, At(0).Entities);
        // Standing on tile 3 reveals up to tile 5, two tiles ahead, but not tile 6.
        Assert.True(At(5).Discovered);
        Assert.False(At(6).Discovered);
        // Every newly discovered tile is a point, and each 10 points raise one discovery event.
        Assert.Equal((Discovered(gsm) - atStart) / 10, discoveries);
        // The remainder stays in discoveryCurrent: 23 new tiles, for example, give 2 events and
        // leave 3.
        Assert.Equal((Discovered(gsm) - atStart) % 10, (int)Get(gsm.DiscoveryManager, "discoveryCurrent"));

        // A step off the level is ignored.
        Ground edge = gsm.LevelFactory.LevelGround.First(g => gsm.LevelManager.GetGroundObject(g.Position + new Tile.Position(0, 1)) == null);
        Walk(gsm, edge.Position);
        Tap("Up");
        Assert.Equal(edge.Position, gsm.Player.Position);
    }

    [Fact]
    public void WithAutoWalkOffAHeldDirectionStepsOncePerPress()
    {
        // Set before Play so that the player reads the setting when it starts.
        PlayerPrefs.SetInt("autowalk_enabled", 0);
        GameSetupManager gsm = Play(Field);
        Tile.Position start = gsm.Player.Position;
        Rewired.Player input = Rewired.ReInput.players.GetPlayer("Player");
        // Seven held frames give only one step, and a second tap gives one more.
        input.PressButton("Right");
        for (int i = 0; i < 7; i++) Engine.Frame(0.25f);
        input.ReleaseButton("Right");
        Assert.Equal(start + new Tile.Position(1, 0), gsm.Player.Position);
        Tap("Right");
        Assert.Equal(start + new Tile.Position(2, 0), gsm.Player.Position);
    }

    [Fact]
    public void DiscoveringGroundShowsWhatStandsOnItAndClearsItsMark()
    {
        Foe(EnemyManager.EnemyType.Boar, "SpriteRenderer,Enemy", "maxHealth", 3, "ticksToMove", 1000);
        GameSetupManager gsm = Play(Group);
        int allDiscovered = 0;
        LevelManager.DiscoveredAllGroundEvent += () => allDiscovered++;
        // Ground two tiles right and one up from the start is peeking and carries a mark.
        Ground peeked = gsm.LevelManager.GetGroundObject(gsm.Player.Position + new Tile.Position(2, 1)).GetComponent<Ground>();
        GameObject mark = peeked.Mark;
        Assert.NotNull(mark);
        Enemy enemy = gsm.EnemyManager.SpawnEnemy(peeked.Position).GetComponent<Enemy>();
        // An enemy spawned on undiscovered ground is fully transparent.
        Assert.Equal(0f, enemy.GetComponent<SpriteRenderer>().material.color.a);

        Tap("Right");
        Engine.Frame(0.25f);
        // After the step the ground is discovered, the enemy is opaque, and the mark is removed
        // and destroyed.
        Assert.True(peeked.Discovered);
        Assert.Equal(1f, enemy.GetComponent<SpriteRenderer>().material.color.a);
        Assert.Null(peeked.Mark);
        Assert.True(mark == null);
        Assert.Equal(0, allDiscovered);

        // ToArray fixes the undiscovered set before walking. The all-ground event fires exactly
        // once, after the last of them.
        foreach (Ground ground in gsm.LevelFactory.LevelGround.Where(g => !g.Discovered).ToArray())
        {
            Walk(gsm, ground.Position);
        }
        Assert.Equal(1, allDiscovered);
    }
}
