using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using TileType = BlueprintManager.TileType;

/// <summary>The level's background, decorations, lights and camera, and the menus' moving backgrounds.</summary>
public class SurroundingsTests : GameTest
{
    [Fact]
    public void BackgroundDecorationsLightsAndCameraFollowTheLevel()
    {
        GameSetupManager gsm = BuildScene(Group);
        Engine.RunUntil(() => false, 5);
        ThemeSettings theme = gsm.GamePackage.Theme;
        Player player = gsm.Player;
        int width = gsm.LevelFactory.Level.GetLength(0), height = gsm.LevelFactory.Level.GetLength(1);

        // The ground tilemap covers the level and its frame (3 by 2) in shadow, lit around the player, with the river's water.
        Tilemap tilemap = GameObject.Find("Tilemap Ground").GetComponent<Tilemap>();
        Assert.Same(theme.BackgroundTileShadow, tilemap.GetTile(new Vector3Int(-3, -2, 0)));
        Assert.Same(theme.BackgroundTileShadow, tilemap.GetTile(new Vector3Int(width + 2, height + 1, 0)));
        Assert.False(tilemap.HasTile(new Vector3Int(width + 3, 0, 0)));
        Assert.Same(theme.BackgroundTileLight, tilemap.GetTile(new Vector3Int(player.Position.X + 1, player.Position.Y - 1, 0)));
        Assert.Same(theme.BackgroundTileDark, tilemap.GetTile(new Vector3Int(player.Position.X, player.Position.Y + 3, 0)));
        Assert.Contains(Enumerable.Range(-3, width + 6).SelectMany(x => Enumerable.Range(-3, height + 5).Select(y => tilemap.GetTile(new Vector3Int(x, y, 0)))),
            t => t is UnityEngine.Tilemaps.Tile);

        // Decorations fill the level's bounds plus 10 by 8 units, drawn lower in front, darker the closer they are.
        BackgroundIcon[] icons = Object.FindObjectsOfType<BackgroundIcon>();
        Vector3[] ground = gsm.LevelFactory.LevelGround.Select(g => g.transform.position).ToArray();
        Assert.True(icons.Length > 100);
        Assert.All(icons, i => Assert.InRange(i.transform.position.x, ground.Min(g => g.x) - 10.5f, ground.Max(g => g.x) + 10.5f));
        Assert.All(icons, i => Assert.Equal(1000 - Mathf.RoundToInt(i.transform.position.y * 100), i.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder));
        BackgroundIcon near = icons.OrderByDescending(i => i.darknessAmount).First();
        Assert.InRange(near.darknessAmount, 0.5f, 1f);
        Assert.Equal(near.darknessAmount, near.transform.Find("Icon").GetComponent<SpriteRenderer>().material.GetFloat("_Distance"));
        Assert.Equal(near.darknessAmount, near.transform.Find("BackgroundIconSmall").GetComponent<SpriteRenderer>().material.GetFloat("_Distance"));
        Assert.NotNull(near.transform.Find("Icon").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(Get(near.GetComponentInChildren<BackgroundColoring>(), "colorDark").ToString(), near.transform.Find("Icon").GetComponent<SpriteRenderer>().material.color.ToString());

        // God rays are scattered over the background; the theme's fairies need a prefab the light manager lacks.
        Transform[] rays = GameObject.Find("Lights").GetComponentsInChildren<LightSunray>().Select(r => r.transform).ToArray();
        Assert.Equal(3, rays.Length);
        Assert.All(rays, r => Assert.InRange(r.position.x, gsm.BackgroundManager.PositionMin.x, gsm.BackgroundManager.PositionMax.x));
        Assert.Empty(Object.FindObjectsOfType<Fairy>());

        // A bird settles on a tree that hides a resource enemy, and blinks.
        GameObject bird = P("Bird", "SpriteRenderer", "Bird");
        S(bird.GetComponent<Bird>(), "sprite", bird.GetComponent<SpriteRenderer>(), "displaceTree", new Vector2(0.25f, 0.5f), "spriteIdle", new Sprite(), "spriteIdleBlink", new Sprite());
        Configure(gsm, TileType.Tree, "prefabBird", bird, "canContainResourceEnemy", true);
        Tile tree = Place(gsm, TileType.Tree)[0];
        gsm.EnemyManager.CreateResourceEnemyTokenOnTile(Enums.Resource.Wood, player);
        Bird perched = tree.GetComponentInChildren<Bird>();
        Assert.Equal(tree.transform.position + new Vector3(0.25f, 0.5f, 0f), perched.transform.position);
        Sprite[] seen = Enumerable.Range(0, 60).Select(_ => { Engine.Frame(0.1f); return perched.GetComponent<SpriteRenderer>().sprite; }).Distinct().ToArray();
        Assert.Equal(2, seen.Length);

        // The camera starts on the player and follows it; a hurt shakes it and brings it back.
        Transform camera = Camera.main.transform;
        Walk(gsm, FindTile(gsm, TileType.Exit).GroundPosition);
        Engine.RunUntil(() => false, 20);
        Assert.InRange(camera.position.x - player.transform.position.x, -1f, 1f);
        Assert.InRange(camera.position.y - player.transform.position.y, -1f, 1f);
        Vector3 still = camera.position;
        player.TakeDamageNoCombat(1);
        Engine.Frame(0.1f);
        Assert.NotEqual(still, camera.position);
        Engine.RunUntil(() => false, 10);
        Assert.Equal(still, camera.position);
    }

    [Fact]
    public void MenuTreesScrollBackgroundsRepeatAndTitlesPulse()
    {
        // Trees fill the border on start, scroll left each frame, leave past the border and new ones enter on the right.
        GameObject tree = P("Tree", "SpriteRenderer", "ParallaxMirror");
        O("Mirror", tree.transform, "SpriteRenderer");
        ParallaxMirror parallax = tree.GetComponent<ParallaxMirror>();
        (parallax.minBorder, parallax.spriteWidth) = (-4f, 1f);
        Set(parallax, "spritePool", new[] { new Sprite() });
        var trees = new GameObject("Trees").AddComponent<TreeManager>();
        (trees.minBorder, trees.maxBorder) = (-4f, 4f);
        trees.layers = new[] { new TreeManager.Layer { PrefabTree = tree, StartY = 0.5f, Speed = -0.5f, Distance = 2f, SpawnTimer = 1f } };
        Engine.Frame(0.1f);
        Assert.Equal(new[] { -4f, -2f, 0f, 2f }, trees.GetComponentsInChildren<Parallax>().Select(t => t.transform.position.x));
        Assert.All(trees.GetComponentsInChildren<Parallax>(), t => Assert.Same(t.GetComponent<SpriteRenderer>().sprite, t.transform.Find("Mirror").GetComponent<SpriteRenderer>().sprite));
        Assert.All(trees.GetComponentsInChildren<Parallax>(), t => Assert.Equal(1000 - (int)(t.transform.position.y * 1000), t.GetComponent<SpriteRenderer>().sortingOrder));
        Engine.RunUntil(() => false, 9);
        Assert.Equal(new[] { -4.5f, -2.5f, 4f }, trees.GetComponentsInChildren<Parallax>().Select(t => t.transform.position.x));

        // A background that has moved its own width off screen jumps two widths ahead.
        var ground = new GameObject("Ground");
        ground.SetActive(false);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(10f, 2f);
        ground.AddComponent<Rigidbody2D>();
        ground.AddComponent<Menu.RepeatingBackground>();
        ground.SetActive(true);
        ground.transform.position = new Vector3(-10.5f, 0f, 0f);
        Engine.Frame(0.1f);
        Assert.Equal(9.5f, ground.transform.position.x);

        // A pulsing title punches its scale.
        var title = new GameObject("Title");
        title.SetActive(false);
        S(title.AddComponent<Splash.CanvasPulseSize>(), "pulseAmount", 0.2f, "duration", 1f, "vibrato", 2);
        title.SetActive(true);
        Engine.RunUntil(() => false, 3);
        Assert.NotEqual(Vector3.one, title.transform.localScale);
    }
}
