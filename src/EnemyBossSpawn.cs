/*
 * Base class for bosses. It adds marker sprites that follow the enemy's visibility, draw one
 * sorting order above its sprite and fade in with it. The boss always enters from the side,
 * whatever fadeInSpecial is set to. Every entry in bossMarkerObjects needs a SpriteRenderer.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyBossSpawn : Enemy
{
    [SerializeField] protected GameObject[] bossMarkerObjects;
    bool hasAppeared = false;

    protected override void UpdateSpriteSortingOrder()
    {
        base.UpdateSpriteSortingOrder();
        SetBossMarkerSortingOrder();
    }

    protected override void FadeIn()
    {
        // Ignores fadeInSpecial and always uses the side entrance.
        FadeInFromSide();

        float fadeDuration = 0.25f;
        for (int i = 0; i < bossMarkerObjects.Length; i++)
        {
            SpriteRenderer bossMarkerSprite = bossMarkerObjects[i].GetComponent<SpriteRenderer>();
            bossMarkerSprite.enabled = true;
            // Each marker starts fully transparent and fades to opaque over 0.25 s.
            bossMarkerSprite.material.color = new Color(1, 1, 1, 0);
            bossMarkerSprite.material.DOFade(1, fadeDuration);
        }
    }

    internal override void Visible(bool visible)
    {
        base.Visible(visible);

        for (int i = 0; i < bossMarkerObjects.Length; i++)
        {
            SpriteRenderer bossMarkerSprite = bossMarkerObjects[i].GetComponent<SpriteRenderer>();

            bossMarkerSprite.enabled = visible;
        }
    }

    private void SetBossMarkerSortingOrder()
    {
        for (int i = 0; i < bossMarkerObjects.Length; i++)
        {
            SpriteRenderer bossMarkerSprite = bossMarkerObjects[i].GetComponent<SpriteRenderer>();
            bossMarkerSprite.sortingOrder = sprite.sortingOrder + 1;
        }
    }
}
