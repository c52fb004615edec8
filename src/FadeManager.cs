/*
 * Covers the screen with a transition panel by sliding an instantiated prefab vertically under the
 * main canvas, stepped frame by frame in Update. FadeOut moves the panel up from below the screen
 * until it covers it and blocks input. FadeIn moves it back down and then deactivates it.
 * Completion is reported through the static FadeOutComplete and FadeInComplete actions. Setup
 * resets those actions to empty delegates, so listeners must subscribe after Setup runs. Setup
 * runs at most once, guarded by isSetup, and must come before either fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
 
    [SerializeField] private GameObject prefabFadeCanvas;
    [SerializeField] private float fadeTime;

    private Canvas mainCanvas;
    private RectTransform fadeTransform;

    /// <summary>
    /// Extra distance past the canvas height, so the panel rests fully below the visible area.
    /// </summary>
    private float yDisplaceLow = -800f;

    private GameObject fadeCanvas;

    private bool fadingOut;
    private bool fadingIn;
    private float timer;
    private float targetPositionY;
    private float startPositionY;
    private bool isSetup;

    public static System.Action FadeInComplete;
    public static System.Action FadeOutComplete;

    void Start()
    {
        if (!isSetup)
        {
            Setup();
        }        
    }

    internal void Setup(bool inScene = false)
    {
        if (isSetup)
        {
            return;
        }

        mainCanvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
        fadeCanvas = Instantiate (prefabFadeCanvas);
        fadeCanvas.transform.SetParent(mainCanvas.transform);
        fadeCanvas.transform.localScale = new Vector3(1f, 1f, 1f);

        CanvasGroup cg = fadeCanvas.GetComponent<CanvasGroup>();
        cg.interactable = false;
        cg.blocksRaycasts = false;

        fadeTransform = fadeCanvas.GetComponent<RectTransform>();
        fadeTransform.offsetMax = fadeTransform.offsetMin = new Vector2(0, 0);
        fadeCanvas.gameObject.SetActive(false);
        
        FadeInComplete = () => { };
        FadeOutComplete = () => { };

        isSetup = true;
    }

    public void FadeOut()
    {
        fadeCanvas.SetActive (true);        
        Vector2 canvasWidthHeight = mainCanvas.GetComponent<CanvasScaler>().referenceResolution;

        // Giving offsetMin and offsetMax the same value moves the panel without resizing it; with
        // a 1080 reference height the start is -1080 - 800 = -1880.
        fadeTransform.offsetMax = fadeTransform.offsetMin = new Vector2(0, (-canvasWidthHeight.y + yDisplaceLow));

        CanvasGroup cg = fadeCanvas.GetComponent<CanvasGroup>();
        cg.interactable = true;
        cg.blocksRaycasts = true;

        startPositionY = fadeTransform.offsetMax.y;
        targetPositionY = 0f;
        fadingOut = true;
        timer = 0;
    }

    public void FadeIn()
    {
        fadeCanvas.SetActive(true);
        Vector2 canvasWidthHeight = mainCanvas.GetComponent<CanvasScaler>().referenceResolution;

        fadeTransform.offsetMax = fadeTransform.offsetMin = new Vector2(0, 0);

        CanvasGroup cg = fadeCanvas.GetComponent<CanvasGroup>();
        cg.interactable = true;
        cg.blocksRaycasts = true;

        startPositionY = fadeTransform.offsetMax.y;
        targetPositionY = -canvasWidthHeight.y + yDisplaceLow;
        fadingIn = true;
        timer = 0;
    }

    private void Update()
    {
        if (fadingOut || fadingIn)
        {
            float invFadeTime = 1f / fadeTime;
            // timer holds normalized progress: with fadeTime 0.5, each second adds 2, so it
            // reaches 1 after half a second. A fadeTime of zero makes the step infinite, and Lerp,
            // which clamps, lands on the target in the first frame.
            timer += Time.deltaTime * invFadeTime;

            float t = Mathf.Lerp(startPositionY, targetPositionY, timer);
            fadeTransform.offsetMax = fadeTransform.offsetMin = new Vector2(0, t);

            if (timer >= 1f)
            {
                if (fadingOut)
                {
                    fadingOut = false;
                    // After FadeOut the panel stays active and keeps blocking raycasts; only
                    // FadeIn hides it again.
                    FadeOutComplete.Invoke();
                }
                else if (fadingIn)
                {
                    fadingIn = false;
                    fadeCanvas.SetActive(false);
                    FadeInComplete.Invoke();
                }
            }
        }
    }
}
