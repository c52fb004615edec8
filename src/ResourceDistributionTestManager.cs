/*
 * Runs a test scene that generates one level and shows how many resource tiles it contains and the
 * total yield they give. Start sets up the game package with all tile types allowed and generates
 * the level under the name "level.dat". It then reads that level back through a BlueprintManager
 * and counts tiles by type. Pressing Space reloads the scene, which produces a fresh level for
 * comparison.
 */
using LevelGenerator;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
    // The container is found by a tag with the same name as the class, so a GamePackageContainer
    // object with that tag must exist in the scene.
    GamePackageContainer packageContainer = GameObject.FindGameObjectWithTag(nameof (GamePackageContainer)).GetComponent<GamePackageContainer>();
    LevelPackageTable levelPackageTable = Object.Instantiate(this.prefabLevelPackageTable).GetComponent<LevelPackageTable>();
    // All tile types are allowed before any setup runs, so the generator can place every tile
    // type.
    packageContainer.GamePackage.LoopPackage.AllowAllTiles = true;
    packageContainer.GamePackage.SessionPackage.Setup(packageContainer);
    // CurrentLoopIndex and Loops are read only after SessionPackage.Setup has run.
    int currentLoopIndex = packageContainer.GamePackage.SessionPackage.CurrentLoopIndex;
    packageContainer.GamePackage.Blueprint = packageContainer.GamePackage.SessionPackage.Loops[currentLoopIndex].Blueprint;
    packageContainer.GamePackage.IncrementLevels(0, 0, levelPackageTable);
    packageContainer.GamePackage.SetupFromBlueprint(levelPackageTable);
    Generator generator = Object.Instantiate(this.prefabLevelGenerator).GetComponent<Generator>();
    // The level is written under the name "level.dat", and the BlueprintManager below reads it
    // back by the same name.
    generator.SetupLevel(0, "level.dat", packageContainer.GamePackage.LoopPackage);
    BlueprintManager blueprintManager = Object.Instantiate(this.prefabBlueprintManager).GetComponent<BlueprintManager>();
    this.CountTiles(blueprintManager.GetLevelModel("level.dat"));
    this.textCountGroups.text = generator.LevelGroupCount.ToString();
    // Only the package table and the generator are destroyed; the BlueprintManager stays in the
    // scene.
    Object.Destroy(levelPackageTable.gameObject);
    Object.Destroy(generator.gameObject);
  }

  private void CountTiles(LevelModel level)
  {
    int countBerries = 0;
    int countTree = 0;
    int countTreeBig = 0;
    int countStone = 0;
    int countStoneBig = 0;
    int countCopper = 0;
    int countTin = 0;
    int countIron = 0;
    // Each tile is compared against every listed type. A tile of any other type, such as Empty,
    // adds to no count.
    for (int index = 0; index < level.Tiles.Count; ++index)
    {
      if (level.Tiles[index].Type == BlueprintManager.TileType.Berries)
        ++countBerries;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Tree)
        ++countTree;
      if (level.Tiles[index].Type == BlueprintManager.TileType.TreeBig)
        ++countTreeBig;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Stone)
        ++countStone;
      if (level.Tiles[index].Type == BlueprintManager.TileType.StoneBig)
        ++countStoneBig;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Copper)
        ++countCopper;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Tin)
        ++countTin;
      if (level.Tiles[index].Type == BlueprintManager.TileType.Iron)
        ++countIron;
    }
    this.textCountBerries.text = countBerries.ToString();
    this.textCountTree.text = countTree.ToString();
    this.textCountTreeBig.text = countTreeBig.ToString();
    this.textCountStone.text = countStone.ToString();
    this.textCountStoneBig.text = countStoneBig.ToString();
    this.textCountCopper.text = countCopper.ToString();
    this.textCountTin.text = countTin.ToString();
    this.textCountIron.text = countIron.ToString();
    // Each small node gives 3 units. A big tree gives 9 and a big stone gives 6. For example, 4
    // trees and 2 big trees show 4*3 + 2*9 = 30 wood. The health figure has "*" appended.
    this.textCountResourceHealth.text = (countBerries * 3).ToString() + "*";
    this.textCountResourceWood.text = (countTree * 3 + countTreeBig * 9).ToString();
    this.textCountResourceStone.text = (countStone * 3 + countStoneBig * 6).ToString();
    this.textCountResourceCopper.text = (countCopper * 3).ToString();
    this.textCountResourceTin.text = (countTin * 3).ToString();
    this.textCountResourceIron.text = (countIron * 3).ToString();
  }

  private void Update()
  {
    if (!Input.GetKeyDown(KeyCode.Space))
      return;
    // Reloading this same scene runs Start again and generates a new level.
    SceneManager.LoadScene("ResourceDistributionTest");
  }
}
