/*
 * Floating text for a gathered resource, with an optional child icon picked by resource type.
 * Setup parents the label to the canvas, sets the text and optionally a 15-point font, chooses the
 * sprite, places the label once over the followed object plus displace and starts drift, wobble
 * and pulse tweens for the lifetime. The overload taking displace stores it and forces the
 * lifetime to one second before calling the main Setup. Update counts the lifetime down and
 * destroys the object at zero.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TextPlayerGather : MonoBehaviour
{
    [SerializeField] private float lifetime;
    [SerializeField] private Sprite spriteWood;
    [SerializeField] private Sprite spriteStone;
    [SerializeField] private Sprite spriteCopper;
    [SerializeField] private Sprite spriteIron;
    [SerializeField] private Sprite spriteLeather;
    [SerializeField] private Sprite spriteBody;
    [SerializeField] private Sprite spriteTin;
    [SerializeField] private Sprite spriteCoal;
    [SerializeField] private Sprite spriteSteel;
    [SerializeField] private Sprite spriteBronze;
    [SerializeField] private Sprite spriteKey;
    [SerializeField] private Sprite spriteCrystal;
    [SerializeField] private Sprite spriteHealth;

    private RectTransform rectTransform;
    private RectTransform canvasRectTransform;
    private GameObject objectToFollow;
    private TextMeshProUGUI textMesh;
    private bool isSetup;
    Image image;
    Vector3 displace;

    internal void Setup(GameObject objectToFollow, Canvas canvas, string text, Enums.Resource type, bool smallFont = false)
    {
        isSetup = true;

        rectTransform = GetComponent<RectTransform>();
        canvasRectTransform = canvas.GetComponent<RectTransform>();
        transform.SetParent(canvasRectTransform.transform);
        this.objectToFollow = objectToFollow;

        // The Image child is optional; without it the sprite choice below is skipped and only the
        // text shows.
        if (transform.Find("Image") != null) image = transform.Find("Image").GetComponent<Image>();

        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.text = text;

        // A small font replaces whatever size the prefab set.
        if (smallFont) textMesh.fontSize = 15;

        if (transform.Find("Image") != null)
        {
            // Each listed resource gets its own sprite, and any other type hides the image so only
            // the text remains.
            if (type == Enums.Resource.Wood) image.sprite = spriteWood;
            else if (type == Enums.Resource.Stone) image.sprite = spriteStone;
            else if (type == Enums.Resource.Copper) image.sprite = spriteCopper;
            else if (type == Enums.Resource.Iron) image.sprite = spriteIron;
            else if (type == Enums.Resource.Leather) image.sprite = spriteLeather;
            else if (type == Enums.Resource.HealthBody) image.sprite = spriteBody;
            else if (type == Enums.Resource.Tin) image.sprite = spriteTin;
            else if (type == Enums.Resource.Coal) image.sprite = spriteCoal;
            else if (type == Enums.Resource.Steel) image.sprite = spriteSteel;
            else if (type == Enums.Resource.Bronze) image.sprite = spriteBronze;
            else if (type == Enums.Resource.Key) image.sprite = spriteKey;
            else if (type == Enums.Resource.Health) image.sprite = spriteHealth;
            else if (type == Enums.Resource.Crystal) image.sprite = spriteCrystal;
            else image.enabled = false;
        }

        UpdatePosition();

        transform.DOMove(transform.position + new Vector3(0, 75f, 0), lifetime);
        transform.DOPunchRotation(new Vector3(0, 0, 10), lifetime, 10, 0.5f);
        transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), lifetime, 5, 0.5f);
    }

    internal void Setup(GameObject objectToFollow, Canvas canvas, string text, Enums.Resource type, Vector3 displace, bool smallFont = false)
    {
        this.displace = displace;
        // Overwrites the serialized lifetime before Setup, so the tweens and the countdown all use
        // one second.
        lifetime = 1f;
        Setup(objectToFollow, canvas, text, type, smallFont);
    }

    /// <summary>
    /// objectToFollow must be non-null here, because its transform is read without a check.
    /// </summary>
    void UpdatePosition()
    {
        if (!isSetup) return;

        Vector3 position = objectToFollow.transform.position + displace;

        // The world point plus displace is mapped to the canvas with its centre at zero; viewport
        // (0.25, 0.5) on an 800 by 600 canvas gives (-200, 0).
        Vector2 tempViewpportPosition = Camera.main.WorldToViewportPoint(objectToFollow.transform.position + displace);
        Vector2 tempWorldObjectPosition = new Vector2(
        ((tempViewpportPosition.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f)),
        ((tempViewpportPosition.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f)));

        rectTransform.anchoredPosition = tempWorldObjectPosition;
    }

    void Update()
    {
        // The lifetime is counted down in place, so with the displace overload the object is
        // destroyed after about one second.
        lifetime -= Time.deltaTime;

        if (lifetime <= 0f) Destroy(gameObject);
    }
}
