/*
 * Copies a BackgroundIcon's darkness amount into this sprite material's _Distance, at Start and
 * whenever UpdateDistance is called.
 */
using UnityEngine;

public class DistanceDarkness : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private BackgroundIcon backgroundIconObject;
    private Material material;

    private void Start()
    {
        material = spriteRenderer.material;
        material.SetFloat("_Distance", backgroundIconObject.darknessAmount);
    }

    internal void UpdateDistance()
    {
        // UpdateDistance can run before Start, so it fetches the material itself.
        if(material == null)
        {
            material = spriteRenderer.material;
        }

        material.SetFloat("_Distance", backgroundIconObject.darknessAmount);
    }
}
