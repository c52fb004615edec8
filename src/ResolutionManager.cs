/*
 * Builds the list of offered screen resolutions from what Screen reports, then restores the chosen
 * index and the full-screen flag from PlayerPrefs. SetNextResolution and SetPreviousResolution
 * only move the index, with wrap-around. Nothing changes on screen until ApplyChanges, which also
 * saves the index. SetFullScreen applies and saves the full-screen state at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
    private Resolution[] resolutions;
    private int currentResolutionIndex;
    private bool isFullScreen;

    private const string RESOLUTION_PREFS = "resolution";
    private const string FULLSCREEN_PREFS = "fullscreen";

    public Resolution CurrentResolution
    {
        get{
            return GetCurrentResolution();
        }
    }

    public bool IsFullScreen
    {
        get
        {
            return isFullScreen;
        }
    }

    private Resolution GetCurrentResolution()
    {
        try
        {
            // An index outside the array, for example a saved 7 after the list shrank to 5
            // entries, throws here and lands in the catch.
            return resolutions[currentResolutionIndex];
        }
        catch
        {
            Debug.LogError("Current res index fail. Length: " + resolutions.Length + " , Index: " + currentResolutionIndex);
            // Falls back to the lowest offered resolution, or to the monitor's current mode when
            // the list is empty.
            if (resolutions.Length > 0)
                return resolutions[0];
            else
                return Screen.currentResolution;
        }
        
    }



    void Awake() {

        List<Resolution> searchResolutions = new List<Resolution>();
        searchResolutions.AddRange(Screen.resolutions);

        List<Resolution> testResolutions = new List<Resolution>();

        //Get the 60 hz
        for (int i = searchResolutions.Count - 1; i >= 0; i--)
        {
            // Keeps every 60 Hz mode; walking backwards lets RemoveAt run without skipping the
            // next entry.
            if (searchResolutions[i].refreshRate == 60)
            {
                testResolutions.Add(searchResolutions[i]);
                searchResolutions.RemoveAt(i);
            }
        }       

        //Add one resolution not already found
        for (int i = searchResolutions.Count - 1; i >= 0; i--)
        {
            // Compares width and height only, so a size already kept at another refresh rate
            // counts as found.
            bool alreadyFound = false;
            for (int j = 0; j < testResolutions.Count; j ++)
            {
                if (searchResolutions[i].height == testResolutions[j].height)
                {
                    if (searchResolutions[i].width == testResolutions[j].width)
                    {
                        alreadyFound = true;
                        break;
                    }
                }
            }
            if (!alreadyFound)
            {
                testResolutions.Add(searchResolutions[i]);
                searchResolutions.RemoveAt(i);
                // The break stops after the first new size, scanning from the end of the reported
                // list.
                break;
            }

        }

        //Sort from low res to high res.
        testResolutions.Sort((x, y) => {
            int compareResult = x.width.CompareTo(y.width);
            if(compareResult == 0)
            {
                return x.height.CompareTo(y.height);
            }
            else
            {
                return compareResult;
            }            
        });

        resolutions = testResolutions.ToArray();

        // The saved index is not checked against the array length here; GetCurrentResolution,
        // which applying goes through too, handles an out-of-range value.
        currentResolutionIndex = PlayerPrefs.GetInt(RESOLUTION_PREFS, 0);
        // With no saved value, the current full-screen state is the default, stored as 1 or 0.
        isFullScreen = PlayerPrefs.GetInt(FULLSCREEN_PREFS, CurrentIsFullScreen()) == 1 ? true : false;
    }

    private int CurrentIsFullScreen()
    {
        return Screen.fullScreen ? 1 : 0;
    }

    public void ApplyChanges()
    {
        SetAndApplyResolution(currentResolutionIndex);
    }

    private void SetAndApplyResolution(int newResolutionIndex)
    {
        currentResolutionIndex = newResolutionIndex;
        ApplyCurrentResolution();
    }

    private void ApplyCurrentResolution()
    {
        // An out-of-range saved index falls back as CurrentResolution does.
        ApplyResolution(CurrentResolution);
    }

    private void ApplyResolution(Resolution resolution)
    {
        // Passes the present Screen.fullScreen value, not the isFullScreen field.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt(RESOLUTION_PREFS, currentResolutionIndex);
    }

    public void SetNextResolution()
    {
        currentResolutionIndex = GetNextWrappedIndex<Resolution>(resolutions, currentResolutionIndex);
    }
    public void SetPreviousResolution()
    {
        currentResolutionIndex = GetPreviousWrappedIndex<Resolution>(resolutions, currentResolutionIndex);
    }

    int GetNextWrappedIndex<T>(IList<T> collection, int currentIndex) {
       if (collection.Count < 1) {
           return 0;
       }
       // With 5 entries, index 4 wraps to 0.
       return (currentIndex + 1) % collection.Count;
   }

    int GetPreviousWrappedIndex<T>(IList<T> collection, int currentIndex) {
        if (collection.Count < 1) {
            return 0;
        }
        else if (currentIndex - 1 < 0)
        {
            // Stepping back from 0 wraps to the last index, for example 4 with 5 entries.
            return collection.Count - 1;
        }
        // The modulo only matters for an index at or past Count; for example, 9 in a 5-entry list
        // gives 8 % 5 = 3.
        return (currentIndex - 1) % collection.Count;

    }

    public void SetFullScreen(bool fullScreen)
    {
        Screen.fullScreen = fullScreen;
        PlayerPrefs.SetInt(FULLSCREEN_PREFS, fullScreen ? 1 : 0);
    }
}
