/*
 * On Awake, picks a small background sprite by weighted chance and shifts this object by a whole
 * number of pixels within the chosen style's range. It then sets the sprite's sorting order from
 * its height.
 */
using UnityEngine;

public class IconPickerSmall : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    [System.Serializable]
    public class Style {
        public int Chance;
        public Sprite Sprite;
        public Vector2 PixelDisplaceMin;
        public Vector2 PixelDisplaceMax;
    }
    public Style[] Styles;

    private void RandomizeSprite()
    {
        if (spriteRenderer == null) {
            Debug.Log("No SpriteRenderer set");
            return;
        }

        int totalChance = 0;
        int chanceChecker = 0;
        int randomChance = 0;
        Style selectedStyle = null;

        for (int i = 0; i < Styles.Length; ++i) {
            totalChance += Styles[i].Chance;
        }

        // Same weighted scheme as IconPickerBig: a draw from 1 to the total falls into one style's
        // share of the running sum.
        randomChance = UnityEngine.Random.Range(1, totalChance + 1);

        for (int i = 0; i < Styles.Length; ++i) {
            chanceChecker += Styles[i].Chance;
            if (randomChance <= chanceChecker) {
                selectedStyle = Styles[i];
                break;
            }
        }

        spriteRenderer.sprite = selectedStyle.Sprite;
        Vector3 newPosition = new Vector3(GetRandomPixelDisplace((int)selectedStyle.PixelDisplaceMin.x, (int)selectedStyle.PixelDisplaceMax.x), GetRandomPixelDisplace((int)selectedStyle.PixelDisplaceMin.y, (int)selectedStyle.PixelDisplaceMax.y), 0);
        transform.localPosition = newPosition;
        // Lower objects draw on top: at world Y 1.5 the order is 1000 - 150 = 850, stored as 851.
        int sortingOrder = 1000 - Mathf.RoundToInt(transform.position.y * 100);
        spriteRenderer.sortingOrder = sortingOrder + 1; // +1 because of the generated bg-tiles
    }

    private void Awake() 
    {
        RandomizeSprite();
    }

    /// <summary>
    /// The integer Range excludes its upper bound, hence max + 1. Each step is 1/16 unit, so min -2
    /// and max 2 give offsets from -0.125 to 0.125.
    /// </summary>
    private float GetRandomPixelDisplace(int min, int max)
    {
        return Random.Range(min, max + 1) * 0.0625f;
    }
}
