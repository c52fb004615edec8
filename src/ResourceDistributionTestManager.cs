using LevelGenerator;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Test scene that builds one level from the session's current loop and shows how many resource
/// tiles it has and how much they yield; Space reloads the scene for a fresh level.
/// </summary>
public class ResourceDistributionTestManager : MonoBehaviour
{
  [SerializeField]
  private GameObject prefabLevelGenerator;
  [SerializeField]
  private GameObject prefabLevelPackageTable;
  [SerializeField]
  private GameObject prefabBlueprintManager;
  [SerializeField]
  private Text textCountBerries;
  [SerializeField]
  private Text textCountTree;
  [SerializeField]
  private Text textCountTreeBig;
  [SerializeField]
  private Text textCountStone;
  [SerializeField]
  private Text textCountStoneBig;
  [SerializeField]
  private Text textCountCopper;
  [SerializeField]
  private Text textCountTin;
  [SerializeField]
  private Text textCountIron;
  [SerializeField]
  private Text textCountResourceHealth;
  [SerializeField]
  private Text textCountResourceWood;
  [SerializeField]
  private Text textCountResourceStone;
  [SerializeField]
  private Text textCountResourceCopper;
  [SerializeField]
  private Text textCountResourceTin;
  [SerializeField]
  private Text textCountResourceIron;
  [SerializeField]
  private Text textCountGroups;

  private void Start()
  {
    GamePackageContainer component = GameObject.FindGameObjectWithTag(nameof (GamePackageContainer)).GetComponent<GamePackageContainer>();
    LevelPackageTable component1 = Object.Instantiate<GameObject>(this.prefabLevelPackageTable).GetComponent<LevelPackageTable>();
    // Allowing every tile type before setup lets the generated level include all resource kinds
    // being tallied.
    component.GamePackage.LoopPackage.AllowAllTiles = true;
    component.GamePackage.SessionPackage.Setup(component);
    int currentLoopIndex = component.GamePackage.SessionPackage.CurrentLoopIndex;
    // The blueprint must be taken from the current loop before levels are incremented and set up
    // from it.
    component.GamePackage.Blueprint = component.GamePackage.SessionPackage.Loops[currentLoopIndex].Blueprint;
    component.GamePackage.IncrementLevels(0, 0, component1);
    component.GamePackage.SetupFromBlueprint(component1);
    Generator component2 = Object.Instantiate<GameObject>(this.prefabLevelGenerator).GetComponent<Generator>();
    // The generator writes the level under this name, and the blueprint manager reads it back
    // under the same name just below.
    component2.SetupLevel(0, "level.dat", component.GamePackage.LoopPackage);
    BlueprintManager component3 = Object.Instantiate<GameObject>(this.prefabBlueprintManager).GetComponent<BlueprintManager>();
    LevelModel levelModel = component3.GetLevelModel("level.dat");
    this.CountTiles(levelModel);
    int levelGroupCount = component2.LevelGroupCount;
    this.textCountGroups.text = levelGroupCount.ToString();
    // Only the package table and generator are destroyed; the blueprint manager instance stays in
    // the scene.
    Object.Destroy((Object) component1.gameObject);
    Object.Destroy((Object) component2.gameObject);
  }

  /// <summary>
  /// Counts each tracked resource tile type and writes both the counts and the yields they imply;
  /// other tile types are ignored.
  /// </summary>
  private void CountTiles(LevelModel level)
  {
    int num1 = 0;
    int num2 = 0;
    int num3 = 0;
    int num4 = 0;
    int num5 = 0;
    int num6 = 0;
    int num7 = 0;
    int num8 = 0;
    for (int index = 0; index < level.Tiles.Count; ++index)
    {
      if (level.Tiles[index].Type == BlueprintManager.TileType.Berries)
        ++num1;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Tree)
        ++num2;
      if (level.Tiles[index].Type == BlueprintManager.TileType.TreeBig)
        ++num3;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Stone)
        ++num4;
      if (level.Tiles[index].Type == BlueprintManager.TileType.StoneBig)
        ++num5;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Copper)
        ++num6;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Tin)
        ++num7;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Iron)
        ++num8;
    }
    this.textCountBerries.text = num1.ToString();
    this.textCountTree.text = num2.ToString();
    this.textCountTreeBig.text = num3.ToString();
    this.textCountStone.text = num4.ToString();
    this.textCountStoneBig.text = num5.ToString();
    this.textCountCopper.text = num6.ToString();
    this.textCountTin.text = num7.ToString();
    this.textCountIron.text = num8.ToString();
    // Each berry tile counts as 3 health, e.g. 4 berry tiles show "12*".
    this.textCountResourceHealth.text = (num1 * 3).ToString() + "*";
    // Small trees yield 3 wood and big trees 9, e.g. 2 trees and 1 big tree give 15.
    this.textCountResourceWood.text = (num2 * 3 + num3 * 9).ToString();
    // Small stones yield 3 stone and big stones 6.
    this.textCountResourceStone.text = (num4 * 3 + num5 * 6).ToString();
    this.textCountResourceCopper.text = (num6 * 3).ToString();
    this.textCountResourceTin.text = (num7 * 3).ToString();
    this.textCountResourceIron.text = (num8 * 3).ToString();
  }

  private void Update()
  {
    if (!Input.GetKeyDown(KeyCode.Space))
      return;
    // Reloading the scene runs Start again and generates a new level.
    SceneManager.LoadScene("ResourceDistributionTest");
  }
}
