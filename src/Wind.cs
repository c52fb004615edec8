/*
 * Drives a _Wind shader value from Perlin noise that drifts over time, and mirrors the parent
 * BackgroundIcon's darkness into _Distance; the parent must carry a BackgroundIcon.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    [Space]

    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private float timeScale = 0.5f;
    [SerializeField]
    private float distance = 10;
    [SerializeField]
    private float clamp = 1f;
    private Material material;
    private BackgroundIcon backgroundIcon;

    private void Start()
    {
        material = spriteRenderer.material;
        backgroundIcon = transform.parent.GetComponent<BackgroundIcon>();
        material.SetFloat("_Distance", transform.parent.GetComponent<BackgroundIcon>().darknessAmount);
    }
    
    private void Update()
    {
        Vector3 worldPos = transform.position;
        // Dividing position by distance makes nearby objects sway alike. Adding the same time term
        // to both axes moves the pattern diagonally.
        float noiseX = ((worldPos.x) / distance) + (Time.time * timeScale);
        float noiseY = ((worldPos.y) / distance) + (Time.time * timeScale);
        float noise = Mathf.PerlinNoise(noiseX, noiseY);
        // Shifting to centre on zero lets the sway go both ways. clamp then limits its size, and
        // at the default 1 it changes nothing for noise between 0 and 1.
        noise -= 0.5f;
        noise = Mathf.Clamp(noise, -clamp, clamp);
        material.SetFloat("_Wind", noise);
    }

    internal void UpdateDistance()
    {
        // Lazy lookups let UpdateDistance be called before Start.
        if(material == null)
        {
            material = spriteRenderer.material;
        }

        if(backgroundIcon == null)
        {
            backgroundIcon = transform.parent.GetComponent<BackgroundIcon>();
        }

        material.SetFloat("_Distance", backgroundIcon.darknessAmount);
    }
}
