/*
 * Chooses a background icon's sprite on Awake and passes its size and faded sprite to the
 * BackgroundIcon on the same object. It then nudges the child sprite sideways at random. Where
 * Perlin noise is high it draws from GroupingStyles instead of the weighted Styles, which forms
 * clusters of the same kind.
 */
using UnityEngine;

public class IconPickerBig : MonoBehaviour
{
    public GameObject child1;
    [System.Serializable]
    public class Style {
        public int Chance;
        public Sprite Sprite;
        public Sprite SpriteFaded;
        public bool IsBig;
        public GameObject backgroundIconCollider;
    }

    public Style[] Styles;
    public float displaceX;

    public bool grouping = false;
    public float groupingThreshold = 0.6f;
    public float groupingScale = 0.2f;
    public Style[] GroupingStyles;

    private void RandomizeChild(GameObject childObject) {
        GameObject child = childObject;
        if (child == null) {
            Debug.Log("Child not found");
            return;
        }

        SpriteRenderer childSpriteRenderer = child.GetComponent<SpriteRenderer>();
        if (childSpriteRenderer == null) {
            Debug.Log("Child SpriteRenderer not found");
            return;
        }

        int random;
        Vector3 childOffset;

        // Noise is sampled at world position times groupingScale, so nearby icons get similar
        // values. Above groupingThreshold a grouping style is picked uniformly and Chance is
        // ignored.
        if (grouping && Mathf.PerlinNoise((transform.position.x) * groupingScale, (transform.position.y) * groupingScale) > groupingThreshold) 
        {
            random = UnityEngine.Random.Range(0, GroupingStyles.Length);
            childSpriteRenderer.sprite = GroupingStyles[random].Sprite;
            GetComponent<BackgroundIcon>().Setup(GroupingStyles[random].IsBig, GroupingStyles[random].SpriteFaded);

            childOffset = Vector3.zero;
            // The difference of two draws from 0 to displaceX lies between -displaceX and
            // displaceX and clusters around zero.
            childOffset.x = UnityEngine.Random.Range(0, displaceX) - UnityEngine.Random.Range(0, displaceX);
            childSpriteRenderer.transform.position += childOffset;
            return;
        }
        
        int totalChance = 0;
        int chanceChecker = 0;
        int randomChance = 0;

        for (int i = 0; i < Styles.Length; ++i) {
            totalChance += Styles[i].Chance;
        }
        //Calculate random chance;
        randomChance = UnityEngine.Random.Range(1, totalChance + 1);

        for (int i = 0; i < Styles.Length; ++i) {
            chanceChecker += Styles[i].Chance;
            if (randomChance <= chanceChecker) {
                childSpriteRenderer.sprite = Styles[i].Sprite;
                GetComponent<BackgroundIcon>().Setup(Styles[i].IsBig, Styles[i].SpriteFaded);
                break;
            }
        }

        childOffset = Vector3.zero;
        childOffset.x = UnityEngine.Random.Range(0, displaceX) - UnityEngine.Random.Range(0, displaceX);
        childSpriteRenderer.transform.position += childOffset;
    }

    private void Awake() 
    {
        RandomizeChild(child1);
    }
}
