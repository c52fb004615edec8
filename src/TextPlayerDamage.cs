/*
 * Floating damage text that is placed over a world object once, then drifts upward, wobbles and
 * pulses until its lifetime runs out and it destroys itself. Setup must be called right after
 * creation: it parents the text to the canvas, sets the string, positions it and starts three
 * DOTween animations, all lasting the serialized lifetime.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class TextPlayerDamage : MonoBehaviour
{
    [SerializeField] private float lifetime;

    private RectTransform rectTransform;
    private RectTransform canvasRectTransform;
    private GameObject objectToFollow;
    private TextMeshProUGUI textMesh;
    private bool isSetup;

    internal void Setup(GameObject objectToFollow, Canvas canvas, string text)
    {
        isSetup = true;

        rectTransform = GetComponent<RectTransform>();
        canvasRectTransform = canvas.GetComponent<RectTransform>();
        // SetParent keeps world position by default, and UpdatePosition then overwrites the
        // anchored position.
        transform.SetParent(canvasRectTransform.transform);
        this.objectToFollow = objectToFollow;

        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.text = text;

        UpdatePosition();

        transform.DOMove(transform.position + new Vector3(0, 75f, 0), lifetime);
        transform.DOPunchRotation(new Vector3(0, 0, 10), lifetime, 10, 0.5f);
        transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), lifetime, 5, 0.5f);
    }

    

    void UpdatePosition()
    {
        if (!isSetup) return;

        // Viewport coordinates run from 0 to 1 and are shifted so the canvas centre is zero;
        // viewport (0.75, 0.5) on an 800 by 600 canvas gives (200, 0).
        Vector2 tempViewpportPosition = Camera.main.WorldToViewportPoint(objectToFollow.transform.position);
        Vector2 tempWorldObjectPosition = new Vector2(
        ((tempViewpportPosition.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f)),
        ((tempViewpportPosition.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f)));

        rectTransform.anchoredPosition = tempWorldObjectPosition;
    }

    void Update()
    {
        // The serialized lifetime is counted down in place, so it holds the remaining seconds
        // after Setup.
        lifetime -= Time.deltaTime;

        if (lifetime <= 0f) Destroy(gameObject);
    }
}
