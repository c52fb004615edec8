/*
 * Counts resource tiles in the game grid and writes their totals and weighted values to a UI text.
 * Awake finds the StatisticsText and GameManager objects by name, stores the list returned by the
 * grid's Tiles property, and fills the text once; each later UpdateStatistics call recounts that
 * stored list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DemBuilder
{
    public class StatisticsManager : MonoBehaviour
    {
        /// <summary>
        /// Per-tile weights; each one is multiplied by its count to give the bracketed value in the
        /// text.
        /// </summary>
        private int treeValue = 3;
        private int treeBigValue = 5;
        private int stoneValue = 3;
        private int stoneBigValue = 5;
        private int goldValue = 3;

        private Text statisticsText;

        private List<TileModel> tiles;

        private void Awake()
        {
            statisticsText = GameObject.Find("StatisticsText").GetComponent<Text>();
            var grid = GameObject.Find("GameManager").GetComponent<GameManager>().grid;
            tiles = grid.Tiles;
            UpdateStatistics();
        }

        internal void UpdateStatistics()
        {
            int wood = 0;
            int woodBig = 0;
            int stone = 0;
            int stoneBig = 0;
            int gold = 0;

            foreach (TileModel tile in tiles)
            {
                switch (tile.Type)
                {
                    case BlueprintManager.TileType.Tree:
                        wood++;
                        break;

                    case BlueprintManager.TileType.Stone:
                        stone++;
                        break;
                }
            }

            // With 2 Tree tiles and 1 Stone tile the text reads Wood: 2 (6), Stone: 1 (3), Gold: 0
            // (0), each bracket being the count times its weight.
            statisticsText.text = $"Wood: {(wood + woodBig)} ({((wood * treeValue) + (woodBig * treeBigValue))})\nStone: {(stone + stoneBig)} ({((stone * stoneValue) + (stoneBig * stoneBigValue))})\nGold: {gold} ({(gold * goldValue)})";
        }
    }
}
