/*
 * Drives the look of a stationary character: it swaps the main sprite between sitting, standing
 * and attacking poses, shows an outline on a second child renderer, and mirrors both renderers.
 * Setup must run before the other calls, since it fetches both renderers and sorts them against
 * the given tile. Particle sorting and hand positions are read from the main renderer's order and
 * flip at the moment particles are switched on, so FaceRight should come before
 * ParticlesSetActive(true).
 */
using UnityEngine;

public class NeckenStatic : MonoBehaviour
{
    [SerializeField] private Vector3 displace;

    [Space]

    [SerializeField] private Sprite spriteSitting;
    [SerializeField] private Sprite spriteStanding;
    [SerializeField] private Sprite spriteAttacking;

    /// <summary>
    /// Outline overlays for the invincibility renderer; only standing and attacking have one.
    /// </summary>
    [SerializeField] private Sprite spriteStandingInvisibleOutline;
    [SerializeField] private Sprite spriteAttackingInvisibleOutline;

    [SerializeField] private GameObject particleLeftHand;
    [SerializeField] private GameObject particleRightHand;
    [SerializeField] private GameObject particleBack;
    [SerializeField] private GameObject particleMainObject;

    /// <summary>
    /// Hand anchors: the Left pair is used when unflipped, the Right pair when flipped.
    /// </summary>
    [SerializeField] private Transform positionLeft_LeftHand;
    [SerializeField] private Transform positionLeft_RightHand;
    [SerializeField] private Transform positionRight_LeftHand;
    [SerializeField] private Transform positionRight_RightHand;


    SpriteRenderer spriteRenderer;
    SpriteRenderer spriteRendererInvinsibility;

    public Vector3 Displace { get => displace; }

    internal void Setup(Ground ground)
    {
        // Both renderers sit two above the tile's icon order, the same offset Entity gives its
        // sprite.
        var tileOrder = ground.GetComponent<Ground>().Tile.IconSortingOrder;
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sortingOrder = tileOrder + 2;
        // Needs a direct child named SpriteInvincibility that has a SpriteRenderer.
        spriteRendererInvinsibility = transform.Find("SpriteInvincibility").GetComponent<SpriteRenderer>();
        spriteRendererInvinsibility.sortingOrder = tileOrder + 2;
    }

    internal void SetPoseStanding()
    {
        spriteRenderer.sprite = spriteStanding;
    }

    internal void SetPoseSitting()
    {
        spriteRenderer.sprite = spriteSitting;
    }

    internal void SetPoseAttacking()
    {
        spriteRenderer.sprite = spriteAttacking;
    }

    internal void FaceRight()
    {
        // Flips only the renderers; ParticlesSetActive reads this flag to choose hand anchors.
        spriteRenderer.flipX = true;
        spriteRendererInvinsibility.flipX = true;
    }

    /// <summary>
    /// Turns on the overlay outline; the main pose sprite is set separately.
    /// </summary>
    internal void SetInvinsible_Attacking()
    {
        spriteRendererInvinsibility.enabled = true;
        spriteRendererInvinsibility.sprite = spriteAttackingInvisibleOutline;
    }

    internal void SetInvinsible_Standing()
    {
        spriteRendererInvinsibility.enabled = true;
        spriteRendererInvinsibility.sprite = spriteStandingInvisibleOutline;
    }

    internal void SetNoInvinsible()
    {
        spriteRendererInvinsibility.enabled = false;
    }

    internal void ParticlesSetActive(bool active)
    {
        particleMainObject.SetActive(active);
        if (active)
        {
            // One below the character, e.g. sprite order 12 gives 11, so the particles draw behind
            // it.
            particleLeftHand.GetComponent<ParticleSystemRenderer>().sortingOrder = spriteRenderer.sortingOrder - 1;
            particleRightHand.GetComponent<ParticleSystemRenderer>().sortingOrder = spriteRenderer.sortingOrder - 1;
            particleBack.GetComponent<ParticleSystemRenderer>().sortingOrder = spriteRenderer.sortingOrder - 1;


            if (spriteRenderer.flipX)
            {
                particleLeftHand.transform.position = positionRight_LeftHand.position;
                particleRightHand.transform.position = positionRight_RightHand.position;
            }
            else
            {
                particleLeftHand.transform.position = positionLeft_LeftHand.position;
                particleRightHand.transform.position = positionLeft_RightHand.position;
            }
        }
    }
}
