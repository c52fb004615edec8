/*
 * Builds one level by running scenario planning, blueprint setup, tile placement and export in
 * that order, retrying the whole chain up to ten times. Each stage reports failure by clearing a
 * shared isValid flag passed by reference. A cleared flag ends that attempt, and the next try
 * starts from a fresh plan. Only an attempt whose tile setup succeeds writes the level file and
 * records the blueprint's group count. On destroy, the scenario and tile managers are cleaned.
 */
using UnityEngine;

namespace LevelGenerator
{
    public class Generator : MonoBehaviour
    {
        #region SerializeFields
        [SerializeField] private TileManager tileManager;
        [SerializeField] private LevelExporter levelExporter;
        [SerializeField] private ScenarioManager scenarioManager;
        [SerializeField] private ScenarioGenerator scenarioGenerator;
        [SerializeField] private PlaceManager placeManager;
        #endregion

        #region Private Fields
        bool isEditor;
        private int levelGroupCount;
        /// <summary>
        /// Group count from the last attempt that got through tile setup; it keeps its previous
        /// value when every attempt fails.
        /// </summary>
        public int LevelGroupCount { get { return levelGroupCount; } }
        #endregion

        #region Internal
        /// <summary>
        /// A null loop package only logs a message; generation still runs and passes null down to
        /// the plan and tile stages.
        /// </summary>
        internal void SetupLevel(int levelIndex, string fileName, LoopPackage loopPackage = null)
        {
            if (loopPackage == null)
            {
                Debug.Log("Loop package is null!");
            }

            CreateLevelFromScenario(levelIndex, fileName, loopPackage);
        }
        #endregion

        #region Private
        private void CreateLevelFromScenario(int levelIndex, string fileName, LoopPackage loopPackage = null)
        {
            bool isValid = false;

            int numberOfTries = 0;
            const int maxTries = 10;

            while (!isValid && numberOfTries < maxTries)
            {
                // Reset at the start of each attempt so a failure from the previous try does not
                // carry over; the loop stops on the first attempt that leaves it true, or after
                // the tenth.
                isValid = true;
                numberOfTries++;

                ScenarioPlan plan = scenarioGenerator.GenerateScenarioPlan(levelIndex, placeManager, ref isValid, loopPackage);

                if (isValid)
                {
                    ScenarioBlueprint scenarioBlueprint = scenarioManager.Setup(plan, ref isValid);

                    if (isValid)
                    {
                        tileManager.Setup(scenarioBlueprint, loopPackage, plan, ref isValid);

                        if (!isValid)
                        {
                            Debug.Log("TileManager failed");
                            continue;
                        }

                        // Export takes no flag, so isValid is still true after it and the group
                        // count below is always recorded for an exported level.
                        levelExporter.Export(fileName, plan, tileManager);

                        if (isValid)
                        {
                            levelGroupCount = scenarioBlueprint.Groups.Count;
                        }
                    }
                }
            }

            if (!isValid)
            {
                Debug.LogError("Generator failed to create a fully functional level.");
            }
        }

        #region OnDestroy
        private void OnDestroy()
        {
            scenarioManager.Clean();
            tileManager.Clean();
        }
        #endregion
        #endregion
    }
}
