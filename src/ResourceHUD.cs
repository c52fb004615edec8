/*
 * Shows one resource counter that slides and fades in while its value is positive and out when the
 * value reaches zero. Setup must be called first to cache the RectTransform and CanvasGroup and
 * the two slide positions. UpdateValue is the entry point: from the second call on it flashes the
 * icon and text red, green or white by comparing with the old value, then stores the value and
 * chooses Show or Hide. sequenceHide is shared by Show, Hide and UpdateValue, and stays non-null
 * from a Hide until the next Show.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;
using TMPro;


public class ResourceHUD : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI valuePro;
    [SerializeField] private Image icon;

    /// <summary>
    /// Starts at 0, so the first comparison is against zero.
    /// </summary>
    private int currentValue;
    float durationTimer;
    /// <summary>
    /// Stays false until the first UpdateValue, which suppresses the colour flash for the initial
    /// value.
    /// </summary>
    bool isSetup = false;
    bool isHidden = false;
    Vector2 startPosition;
    Vector2 endPosition;
    RectTransform rectTransform;
    CanvasGroup canvasGroup;
    Sequence sequenceHide;
    Sequence seqPunchIncrease;

    internal void Setup(Vector2 startPosition, Vector2 endPosition)
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        canvasGroup = gameObject.GetComponent<CanvasGroup>();

        this.startPosition = startPosition;
        this.endPosition = endPosition;
        // Both x values are replaced by the current local x, so only the passed y values matter;
        // at x = 120 with y values -50 and 0 the counter slides from (120, -50) to (120, 0).
        this.startPosition.x = rectTransform.localPosition.x;
        this.endPosition.x = rectTransform.localPosition.x;
    }

    void Hide(bool instant = false)
    {
        // With instant set, the tweens still run through a sequence, so OnCompleteHide runs when
        // their zero-length tween finishes rather than on this line.
        float time = instant ? 0f : 0.25f;

        // Only a hide that has already advanced is completed, with callbacks; one that has not
        // started is simply replaced in the field.
        if (sequenceHide != null && sequenceHide.Elapsed() > 0f)
        {
            sequenceHide.Complete(true);
            sequenceHide = null;
        }

        sequenceHide = DOTween.Sequence();
        sequenceHide.Insert(0f, rectTransform.DOLocalMove(startPosition, time).OnComplete(OnCompleteHide));
        sequenceHide.Insert(0f, canvasGroup.DOFade(0f, time));
    }

    void OnCompleteHide()
    {
        icon.enabled = false;
        valuePro.enabled = false;
        isHidden = true;
    }

    void Show()
    {
        // Completing with callbacks runs OnCompleteHide, which disables the icon and text, so they
        // are re-enabled after this block.
        if (sequenceHide != null)
        {
            sequenceHide.Complete(true);
            sequenceHide = null;
        }

        icon.enabled = true;
        valuePro.enabled = true;
        isHidden = false;
        rectTransform.localPosition = startPosition;
        rectTransform.DOLocalMove(endPosition, 0.25f);
        canvasGroup.DOFade(1f, 0.25f);
    }

    void Update()
    {
        
    }

    Color GetDifferenceColor(int newValue)
    {
        // Compares against the stored value before UpdateValue overwrites it; with 5 stored, a new
        // value of 3 gives red.
        if (currentValue > newValue) return Color.red;
        else if (currentValue < newValue) return Color.green;
        else return Color.white;
    }

    void ColorChange(Color color, float duration)
    {
        if (valuePro != null) valuePro.color = color;


        float punchScale = 0.5f;

        // Completing the previous flash lets its colour return finish before the new one starts.
        if (seqPunchIncrease != null) seqPunchIncrease.Complete();
        seqPunchIncrease = DOTween.Sequence();
        seqPunchIncrease.Insert(0f, icon.transform.DOPunchScale(new Vector3(punchScale, punchScale, punchScale), duration, 1, 1f));
        // Colours move to the target over the first half and back to white in the last quarter;
        // with duration 0.5 that is 0 to 0.25s and 0.375 to 0.5s.
        seqPunchIncrease.Insert(0f, icon.DOColor(color, duration / 2));
        seqPunchIncrease.Insert(0f, valuePro.DOColor(color, duration / 2));
        seqPunchIncrease.Insert(duration * 0.75f, icon.DOColor(Color.white, duration * 0.25f));
        seqPunchIncrease.Insert(duration * 0.75f, valuePro.DOColor(Color.white, duration * 0.25f));
    }

    internal void UpdateValue(int newValue)
    {
        
        // Change color only if already set up
        if (isSetup)
        {
            Color diffColor = GetDifferenceColor(newValue);
            ColorChange(diffColor, 0.5f);
        }

        // Now set value
        currentValue = newValue;
        if (valuePro != null) valuePro.text = currentValue.ToString();

        // And flag as not new in case the same number will change again
        if (!isSetup) isSetup = true;

        // show or hide
        if ((currentValue > 0 && isHidden) || (currentValue > 0 && sequenceHide != null)) Show();
        else if (currentValue == 0 && !isHidden) Hide();
    }

    internal void CantAfford()
    {

        // Passing -1 gives red whenever the stored value is zero or more, with a one-second flash
        // and no change to the value.
        Color diffColor = GetDifferenceColor(-1);
        ColorChange(diffColor, 1);
    }
}
