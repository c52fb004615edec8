using UnityEngine;

namespace LevelGenerator
{
    public class Manager : MonoBehaviour
    {
        [SerializeField] GamePackageContainer gamePackage;
        [SerializeField] GameObject prefabLevelPackageTable;
        /// <summary>
        /// Editor test entry that builds a game package and generates level zero in loop mode
        /// without the normal session flow.
        /// </summary>
        void Start()
        {
            var generator = GameObject.Find("Generator").GetComponent<Generator>();
            GamePackageContainer gamePackageContainer = null;

            //Creates the GamePackageContainer
            gamePackageContainer = Instantiate(gamePackage).GetComponent<GamePackageContainer>();

            //EditorOnly | Sets the LoopPackage so that it can generate in regular mode.
            LoopPackage loopPackage = new LoopPackage();
            // Marking it in a loop lets the generator run in regular mode outside the normal game
            // flow.
            loopPackage.IsInLoop = true;
            gamePackageContainer.GamePackage.LoopPackage = loopPackage;

            //Sets up the SessionManager "hack-way" do not do this in "real"/production code.
            gamePackageContainer.GamePackage.SessionPackage.Setup(gamePackageContainer);
            // The blueprint comes from the session's current loop, so the session must be set up
            // first.
            gamePackageContainer.GamePackage.Blueprint = gamePackageContainer.GamePackage.SessionPackage.CurrentLoop.Blueprint;
            // The loop's counts, sizes and lists come from the level tables, as in the game.
            LevelPackageTable table = Instantiate(prefabLevelPackageTable).GetComponent<LevelPackageTable>();
            gamePackageContainer.GamePackage.SetupFromBlueprint(table);
            Destroy(table.gameObject);

            generator.SetupLevel(0, "level.dat", gamePackageContainer.GamePackage.LoopPackage);
        }
    }
}
