using UnityEngine;
using DG.Tweening;

public class Fairy : MonoBehaviour
{
    [SerializeField]
    private float speed = 0.1f; // seconds per unit
    [SerializeField]
    private float distanceMaxX = 5.0f; // unit
    [SerializeField]
    private float distanceMaxY = 0.5f; // unit
    [SerializeField]
    private float durationYMin = 0.5f;
    [SerializeField]
    private float durationYMax = 2.0f;
    [SerializeField]
    private float displaceY = 1.0f;
    [Space]
    [SerializeField]
    private SpriteRenderer rendererBody = null;
    [SerializeField]
    private SpriteRenderer rendererLightNarrow = null;
    [SerializeField]
    private SpriteRenderer rendererLightWide = null;
    [Space]
    [SerializeField]
    private Color colorNarrow = Color.white;
    [SerializeField]
    private Color colorWide = Color.white;

    private Transform transformAnchor;
    private Transform transformAnchorY;

    private float targetY;

    void Start()
    {
        transformAnchor = transform.Find ( "AnchorX" );
        transformAnchorY = transformAnchor.Find ( "AnchorY" );

        ResetMovementY();
        ResetMovementX();

        ResetMovementJump();

        rendererBody        .sortingOrder    = 1000 - Mathf.RoundToInt ( transform.position.y * 100.0f );
        rendererLightNarrow .sortingOrder    = 1000 - Mathf.RoundToInt ( transform.position.y * 100.0f ) - 1;

        rendererLightNarrow .color = colorNarrow;
        rendererLightWide   .color = colorWide;
        rendererBody        .color = colorWide;
    }

    private void ResetMovementX()
    {
        float targetX = Random.Range ( -distanceMaxX, distanceMaxX );
        // The duration scales with the distance: moving from x = 1 to x = 4 at 0.1 seconds per
        // unit takes 0.3 s.
        float duration = Mathf.Abs ( targetX - transformAnchor.localPosition.x ) * speed;

        transformAnchor.DOLocalMoveX ( targetX, duration, snapping: false ).OnComplete ( () => ResetMovementX() );
    }

    private void ResetMovementY()
    {
        // The tween always aims at displaceY, so after its first run it mostly acts as a timer of
        // random length that re-rolls targetY each time it ends.
        transformAnchor.DOLocalMoveY ( 0.0f + displaceY, Random.Range ( durationYMin, durationYMax ), snapping: false ).OnComplete ( () => ResetMovementY () );
        targetY = Random.Range ( -distanceMaxY, distanceMaxY );
    }

    private void ResetMovementJump()
    {
        // Hops by targetY relative to the current local position, with height 0.1 and one jump,
        // lasting 0.5 to 0.75 s.
        transformAnchorY.DOLocalJump ( transformAnchorY.localPosition + new Vector3 ( 0.0f, targetY, 0.0f ), 0.1f, 1, Random.Range ( 0.5f, 0.75f ), snapping: false ).OnComplete ( () => ResetMovementJump() );
    }

    void Update()
    {
        // A higher Y draws behind. For example y = 2.345 gives 1000 - 235 = 765, and the narrow
        // light gets 764 so it stays under the body.
        rendererBody        .sortingOrder  = 1000 - Mathf.RoundToInt ( transform.position.y * 100.0f );
        rendererLightNarrow .sortingOrder  = 1000 - Mathf.RoundToInt ( transform.position.y * 100.0f ) - 1;

        rendererLightNarrow .color = colorNarrow;
        rendererLightWide   .color = colorWide;
    }
}
