/*
 * Drives a background icon made of named child sprites. It can cross-fade the main icon toward a
 * faded secondary sprite, shrink and fade all child sprites away, and track how close the icon has
 * come to the level's ground. Setup supplies the faded sprite and, when a collider prefab is
 * assigned, spawns a BackgroundIconCollider that receives this icon and its two renderers.
 * UpdateDistance turns the nearest distance seen into a darkness amount and tells the Wind and
 * DistanceDarkness components to refresh only when that amount changes.
 */
using DG.Tweening;
using UnityEngine;

public class BackgroundIcon : MonoBehaviour
{
    /// <summary>
    /// Holds the smallest distance to ground seen so far. Starting at float.MaxValue lets the first
    /// UpdateDistance call replace it.
    /// </summary>
    [HideInInspector]
    internal float distanceToLevel = float.MaxValue;
    /// <summary>
    /// Ranges from 0, at or beyond darknessMaxDistance, to 1, touching the ground.
    /// </summary>
    internal float darknessAmount = 1;
    private float darknessMaxDistance = 9f;

    [SerializeField] float fadeTime;
    [SerializeField] float fadeOutAlpha;
    [SerializeField] GameObject prefabBackgroundIconCollider;

    private Tweener tweener;
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer spriteRendererSecondary;
    private SpriteRenderer spriteRendererSmall;
    private Sprite spriteFaded;
    private bool isBig;
    private Wind iconWindComponent;
    private DistanceDarkness distanceDarkness;

    void Awake()
    {
        spriteRenderer = transform.Find("Icon").GetComponent<SpriteRenderer>();
        spriteRendererSecondary = transform.Find("IconSecondary").GetComponent<SpriteRenderer>();
        spriteRendererSmall = transform.Find("IconSecondary").GetComponent<SpriteRenderer>();
        spriteRendererSecondary.enabled = false;
        iconWindComponent = transform.Find("Icon").GetComponent<Wind>();

        distanceDarkness = transform.Find("BackgroundIconSmall").GetComponent<DistanceDarkness>();
    }

    internal void Setup(bool isBig, Sprite spriteFaded)
    {
        this.isBig = isBig;
        this.spriteFaded = spriteFaded;

        spriteRendererSecondary.sprite = spriteFaded;

        // Copying the sorting order keeps the faded sprite layered exactly where the main icon
        // draws.
        spriteRendererSecondary.sortingOrder = spriteRenderer.sortingOrder;

        if(prefabBackgroundIconCollider != null)
        {
            var iconColliderGO = Instantiate(prefabBackgroundIconCollider);
            iconColliderGO.transform.SetParent(transform);
            iconColliderGO.transform.localPosition = Vector3.zero;

            iconColliderGO.GetComponent<BackgroundIconCollider>().Setup(isBig, this, new SpriteRenderer[] { spriteRenderer, spriteRendererSecondary });
        }
    }

    void EndTweener()
    {
        if(tweener != null)
        {
            tweener.Complete();
        }
    }

    internal void FadeIn()
    {
    }

    /// <summary>
    /// Only big icons fade. The secondary sprite is moved onto the main one and shown, and then the
    /// main sprite fades to fadeOutAlpha so the faded version shows through.
    /// </summary>
    internal void FadeOut()
    {
        if (isBig == false || spriteRenderer == null || spriteRendererSecondary == null)
        {
            return;
        }

        if (spriteRendererSecondary.sprite != null)
        { 
            spriteRendererSecondary.transform.localPosition = spriteRenderer.transform.localPosition;
            spriteRendererSecondary.enabled = true;
        }

        // Completing any running tween first makes it jump to its end value before the new fade
        // starts, so two fades never compete over the same material.
        EndTweener();
        tweener = spriteRenderer.material.DOFade(fadeOutAlpha, fadeTime);
    }

    /// <summary>
    /// Only children that carry a SpriteRenderer are scaled to zero with a bounce and faded to
    /// transparent. Other children are left as they are.
    /// </summary>
    internal void Hide()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<SpriteRenderer>() != null)
            {
                transform.GetChild(i).DOScale(Vector3.zero, 0.75f).SetEase(Ease.OutBounce);
                transform.GetChild(i).GetComponent<SpriteRenderer>().material.DOFade(0, 0.5f);
            }
        }
    }

    /// <summary>
    /// The nearest distance is kept and capped at 9, and darkness is then 1 - distance / 9. A
    /// ground 4.5 units away gives 0.5, and a later, farther ground leaves it at 0.5.
    /// </summary>
    internal void UpdateDistance(Ground ground)
    {
        var distance = Vector2.Distance(transform.position, ground.transform.position);

        if (distance < distanceToLevel)
        {
            distanceToLevel = distance;
        }

        if (distanceToLevel > darknessMaxDistance)
        {
            distanceToLevel = darknessMaxDistance;
        }

        var oldDarkness = darknessAmount;

        darknessAmount = 1 - distanceToLevel / darknessMaxDistance;

        if (iconWindComponent == null)
        {
            iconWindComponent = transform.Find("Icon").GetComponent<Wind>();
        }

        // A first call with a distant ground drops darkness from its starting 1 to 0, so the
        // children refresh at least then, unless the icon sits exactly on the ground.
        if(oldDarkness != darknessAmount)
        {
            iconWindComponent.UpdateDistance();
            distanceDarkness.UpdateDistance();
        }
    }
}
