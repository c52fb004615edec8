/*
 * Spawns layers of Parallax tree prefabs. At start it fills the span between minBorder and
 * maxBorder with evenly spaced trees for each layer. After that it adds one tree per layer at
 * maxBorder each time that layer's SpawnTimer elapses. Each new tree is parented to this object
 * and given its layer's speed through Parallax.Setup.
 */
using UnityEngine;

public class TreeManager : MonoBehaviour
{
    public float minBorder;
    public float maxBorder;
    public Layer[] layers;
    /// <summary>
    /// One countdown per layer, in the same order as layers.
    /// </summary>
    private float[] timers;

    [System.Serializable]
    public class Layer
    {
        public GameObject PrefabTree;
        public float StartY;
        public float Speed;
        public float Distance;
        public float SpawnTimer;
    }

    void Start()
    {
        timers = new float[layers.Length];
        for (int i = 0; i < timers.Length; i++)
        {
            timers[i] = layers[i].SpawnTimer;
        }

        // The prefill is skipped when either border is exactly 0 or the borders are not in order.
        // With min -10, max 10 and Distance 5, a layer gets trees at -10, -5, 0 and 5. The loop
        // relies on a positive Distance to end.
        if (maxBorder != 0 && minBorder != 0 && minBorder < maxBorder)
        {
            for (int j = 0; j < layers.Length; j++)
            {
                float startingBorderMin = minBorder;

                while (startingBorderMin < maxBorder)
                {
                    var go = Instantiate(layers[j].PrefabTree);
                    go.transform.position = new Vector3(startingBorderMin, layers[j].StartY, 0);
                    startingBorderMin += layers[j].Distance;
                    go.transform.SetParent(transform);
                    go.GetComponent<Parallax>().Setup(layers[j].Speed);
                }
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < timers.Length; i++)
        {
            timers[i] -= Time.deltaTime;

            if(timers[i] <= 0)
            {
                // The timer is reset to the full interval, so any time past zero in that frame is
                // dropped rather than carried into the next interval.
                timers[i] = layers[i].SpawnTimer;

                var go = Instantiate(layers[i].PrefabTree);
                go.transform.position = new Vector3(maxBorder, layers[i].StartY, 0);
                go.transform.SetParent(transform);

                go.GetComponent<Parallax>().Setup(layers[i].Speed);
            }
        }
    }
}
