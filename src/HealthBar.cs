using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Segmented bar: one segment per point of max (or max / segments points each when max is above
/// their count), filled up to the current value, each segment raised by its entry of the damage
/// height array; damage and block are shown beside it.
/// </summary>
public class HealthBar : MonoBehaviour
{
    [Header("Bar")]
    [SerializeField] private GameObject bar = null;
    [SerializeField] private Image border = null;
    [SerializeField] private GameObject backgroundMain = null;
    [SerializeField] private GameObject subSection = null;
    [Tooltip("One per point of max, left to right; a max above their count shares its points out among them.")]
    [SerializeField] private Image[] segments = null;
    [Tooltip("Height added to a segment per step of its damage height entry.")]
    [SerializeField] private float segmentHeightStep = 2f;
    [SerializeField] private float segmentFillTime = 0.25f;

    [Header("Icon, damage and block (optional)")]
    [SerializeField] private GameObject icon = null;
    [SerializeField] private GameObject damageObject = null;
    [SerializeField] private GameObject blockObject = null;
    [SerializeField] private TextMeshProUGUI damageText = null;
    [SerializeField] private TextMeshProUGUI blockText = null;
    [SerializeField] private TextMeshProUGUI damageModifierText = null;

    private int currentMax;
    private float[] segmentBaseHeights;
    private Sequence seqBar;

    public int CurrentMax => currentMax;
    public GameObject Icon => icon;
    public GameObject DamageObject => damageObject;
    public GameObject BlockObject => blockObject;
    public TextMeshProUGUI DamageText => damageText;
    public TextMeshProUGUI BlockText => blockText;
    public GameObject BackgroundMain => backgroundMain;
    public GameObject SubSection => subSection;

    /// <summary>
    /// Segments gained fill over segmentFillTime when advanceVisual is set, segments lost empty
    /// over it when subtractVisual is set, one after another; all others change at once. A change
    /// still animating is cut short by the next call, which carries on from where it stopped.
    /// </summary>
    internal void SetBarValue(int current, int damage, int block, int max, int[] damageHeightArray, bool advanceVisual = false, bool subtractVisual = true)
    {
        currentMax = max;
        if (damageText != null)
        {
            damageText.text = damage.ToString();
        }
        if (blockText != null)
        {
            blockText.text = block.ToString();
        }

        if (seqBar != null)
        {
            seqBar.Kill();
        }
        // Base heights are read once, before any damage height has been added to them.
        if (segmentBaseHeights == null)
        {
            segmentBaseHeights = new float[segments.Length];
            for (int i = 0; i < segments.Length; i++)
            {
                segmentBaseHeights[i] = segments[i].rectTransform.sizeDelta.y;
            }
        }

        seqBar = DOTween.Sequence();
        float delay = 0f;
        float share = max > segments.Length ? (float)max / segments.Length : 1f;
        for (int i = 0; i < segments.Length; i++)
        {
            Image segment = segments[i];
            segment.gameObject.SetActive(i < max);

            int height = i < damageHeightArray.Length ? damageHeightArray[i] : 0;
            RectTransform rect = segment.rectTransform;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, segmentBaseHeights[i] + height * segmentHeightStep);

            float fill = Mathf.Clamp01((current - i * share) / share);
            bool animate = fill > segment.fillAmount ? advanceVisual : subtractVisual;
            if (segment.fillAmount != fill && animate)
            {
                seqBar.Insert(delay, segment.DOFillAmount(fill, segmentFillTime));
                delay += segmentFillTime / 2f;
            }
            else
            {
                segment.fillAmount = fill;
            }
        }
        // With nothing to animate the sequence is empty and ends on the next frame, so the end is
        // always reported after this call returns.
        seqBar.OnComplete(OnBarAnimationCompleted);
    }

    /// <summary>
    /// Shows the modifier as "+n" or "-n" beside the damage; a modifier of 0 hides it.
    /// </summary>
    internal void SetDamageModifier(bool positive, int modifier = 0)
    {
        if (damageModifierText == null)
        {
            return;
        }
        damageModifierText.gameObject.SetActive(modifier != 0);
        damageModifierText.text = (positive ? "+" : "-") + modifier;
    }

    internal void ShowBar(bool show)
    {
        bar.SetActive(show);
    }

    internal void ColorBorder(Color color)
    {
        border.color = color;
    }

    /// <summary>
    /// Called when the animation started by SetBarValue ends, or on the next frame when there was
    /// nothing to animate; not called for an animation cut short by a newer SetBarValue.
    /// </summary>
    protected virtual void OnBarAnimationCompleted()
    {
    }
}
