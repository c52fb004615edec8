/*
 * Floating label for a trinket that shows text and a sprite on optional child objects named Text
 * and Image. Setup parents it to the canvas, fills whichever children exist, places it once over
 * the followed object and starts drift, wobble and pulse tweens lasting the lifetime. Update
 * counts the lifetime down and destroys the object when it reaches zero.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TextPlayerTrinket : MonoBehaviour
{
    [SerializeField] private float lifetime;

    private RectTransform rectTransform;
    private RectTransform canvasRectTransform;
    private GameObject objectToFollow;
    private TextMeshProUGUI textMesh;
    private bool isSetup;
    Image image;

    internal void Setup(GameObject objectToFollow, Canvas canvas, string text, Sprite sprite)
    {
        isSetup = true;

        rectTransform = GetComponent<RectTransform>();
        canvasRectTransform = canvas.GetComponent<RectTransform>();
        transform.SetParent(canvasRectTransform.transform);
        this.objectToFollow = objectToFollow;

        // Both children are optional; a missing one is left unset and receives no text or sprite.
        if (transform.Find("Image") != null)
        {
            image = transform.Find("Image").GetComponent<Image>();
        }
        if (transform.Find("Text") != null)
        {
            // The text is set on the Text child, not on the root object.
            textMesh = transform.Find("Text").GetComponent<TextMeshProUGUI>();
            textMesh.text = text;
        }

        if (transform.Find("Image") != null)
        {
            image.sprite = sprite;
        }

        UpdatePosition();

        // Moves 75 units up in world space over the full lifetime while the punch tweens wobble
        // and pulse it.
        transform.DOMove(transform.position + new Vector3(0, 75f, 0), lifetime);
        transform.DOPunchRotation(new Vector3(0, 0, 5), lifetime, 5, 0.5f);
        transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), lifetime, 5, 0.5f);
    }

    void UpdatePosition()
    {
        if (!isSetup) return;

        // objectToFollow must be non-null, since its transform is read without a check; viewport
        // (0.5, 1) on an 800 by 600 canvas gives (0, 300).
        Vector2 tempViewpportPosition = Camera.main.WorldToViewportPoint(objectToFollow.transform.position);
        Vector2 tempWorldObjectPosition = new Vector2(
        ((tempViewpportPosition.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f)),
        ((tempViewpportPosition.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f)));

        rectTransform.anchoredPosition = tempWorldObjectPosition;
    }

    void Update()
    {
        // Counts the lifetime down each frame and destroys the object once it reaches zero.
        lifetime -= Time.deltaTime;

        if (lifetime <= 0f) Destroy(gameObject);
    }
}
