/*
 * Draws values from a fixed pool without replacement. Fill copies the array into a working list,
 * and each Next call removes one random entry and returns it, refilling from the stored array once
 * the list is empty. Fill must run before Next, and the array must be non-empty. With {1,0,0,0},
 * each run of four calls after a fill returns exactly one 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomDistribution
{
    private System.Random random;
    private int[] storedArray;
    private List<int> storedList;
    private bool printDebug = false;

    public RandomDistribution()
    {
        random = new System.Random();
    }

    public void Fill(int[] array)
    {
        // Only the array reference is kept, so each later refill reads whatever the array holds at
        // that time.
        storedArray = array;
        storedList = new List<int>();
        storedList.AddRange(storedArray);
    }

    // Returns the next random value in the array.
    public int Next()
    {
        // Refill list if it has emptied.
        if (storedList.Count == 0)
        {
            storedList.AddRange(storedArray);
        }
        // Unity's integer Range excludes its upper bound, so each remaining entry is equally
        // likely.
        int indexToUse = UnityEngine.Random.Range(0, storedList.Count);
        
        if (printDebug)
        {
            string debug = "{";
            for (int i = 0; i < storedList.Count; i++)
            {
                debug += i == 0 ? " " : ", ";
                if (i == indexToUse)
                {
                    debug += $"<{storedList[i]}> ";
                }
                else if (i > 0)
                {
                    debug += $"{storedList[i]}";
                }
                else
                {
                    debug += $"{storedList[i]}";
                }
            }
            debug += " }";
            UnityEngine.Debug.Log($"RandomDist: <--[{storedList[indexToUse]}] {debug}");
        }

        int value = storedList[indexToUse];
        storedList.RemoveAt(indexToUse);
        return value;
    }
}
