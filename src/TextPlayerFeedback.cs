/*
 * Floating feedback text that stands over a world object, at an offset from one, or at a fixed
 * world point. The two extra Setup overloads store displace or staticPosition first and then call
 * the main Setup, which places the text once and starts drift, wobble and pulse tweens. Update
 * counts the lifetime down, starts a 0.5s fade to clear at the halfway point and destroys the
 * object at zero.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TextPlayerFeedback : MonoBehaviour
{
    [SerializeField] private float lifetime;

    private RectTransform rectTransform;
    private RectTransform canvasRectTransform;
    private GameObject objectToFollow;
    Vector3 staticPosition;
    Vector3 displace;
    private TextMeshProUGUI textMesh;
    private bool isSetup;
    bool fading;
    float halfLifetime;

    internal void Setup(GameObject objectToFollow, Canvas canvas, string text)
    {
        isSetup = true;

        rectTransform = GetComponent<RectTransform>();
        canvasRectTransform = canvas.GetComponent<RectTransform>();
        transform.SetParent(canvasRectTransform.transform);
        this.objectToFollow = objectToFollow;

        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.text = text;

        UpdatePosition();
        // Taken before Update starts decrementing lifetime; with lifetime 2 the fade begins when
        // 1s remains.
        halfLifetime = lifetime / 2;
        transform.DOMove(transform.position + new Vector3(0, 75f, 0), lifetime);
        transform.DOPunchRotation(new Vector3(0, 0, 1.5f), lifetime, 5, 0.5f);
        transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), lifetime, 5, 0.5f);
    }

    internal void Setup(Vector3 staticPosition, Canvas canvas, string text)
    {
        this.staticPosition = staticPosition;
        // Passing null makes UpdatePosition use staticPosition instead of an object.
        Setup(null, canvas, text);
    }

    internal void Setup(GameObject objectToFollow, Vector3 displace, Canvas canvas, string text)
    {
        this.displace = displace;
        Setup(objectToFollow, canvas, text);
    }

    void UpdatePosition()
    {
        if (!isSetup) return;
        // displace defaults to zero, so the plain follow overload places the text on the object
        // itself.
        Vector3 vector = objectToFollow != null ? objectToFollow.transform.position + displace : staticPosition;
        Vector2 tempViewpportPosition = Camera.main.WorldToViewportPoint(vector);
        Vector2 tempWorldObjectPosition = new Vector2(
        ((tempViewpportPosition.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f)),
        ((tempViewpportPosition.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f)));

        rectTransform.anchoredPosition = tempWorldObjectPosition;
    }

    void Update()
    {
        lifetime -= Time.deltaTime;

        // The fading flag makes CrossFadeColor start only once, not every frame past the midpoint.
        if (!fading && lifetime <= halfLifetime)
        {
            // The arguments fade alpha as well as colour and run on scaled time.
            GetComponent<TextMeshProUGUI>().CrossFadeColor(Color.clear, 0.5f, false, true);
            fading = true;
        }

        if (lifetime <= 0f) Destroy(gameObject);
    }
}
