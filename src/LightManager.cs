/*
 * Spawns decorative lights and ambience objects for a level. When the theme lists the matching
 * effect, Setup scatters godrays, fairies and flies across the background's PositionMin to
 * PositionMax rectangle, and godrays also bring a cluster of particles. Positions come from
 * RandomGenerateScatter, which keeps points a minimum distance apart and may return fewer than
 * asked. Setup first re-enables the camera light components through SetLightEnabled, which can
 * also switch them off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class to set and control the light which the SprityLightKit unity asset supplies
/// </summary>
public class LightManager : MonoBehaviour
{
    // Godrays
    [SerializeField]
    private GameObject prefabSunray; // to drag in the game object prefab in inspector
    [SerializeField]
    private GameObject prefabParticles;
    [SerializeField]
    private int countSunray; // int to determine how many to spawn in; 
    [SerializeField]
    private float sunrayMinDistance; // min distance between godrays

    // Fairies
    [Space]
    [SerializeField]
    private GameObject prefabFairy; // Needs fairy, fairy_soft, spotlight, pointlight module, with spotlight and pointlight exchanged
    [SerializeField]
    private float fairyMinDistance;
    [SerializeField]
    private int countFairies;

    // Flies
    [Space]
    [SerializeField]
    private GameObject prefabFlies;
    [SerializeField]
    private float fliesMinDistance;
    [SerializeField]
    private int countFlies;


    internal void Setup(GameSetupManager gameSetupManager)
    {
        // Runs before any effect check, so the lights are on for every level even if an earlier
        // call passed false.
        SetLightEnabled(true);


        // godrays
        if (gameSetupManager.GamePackage.Theme.ContainsEffect(ThemeSettings.ThemeEffects.GodRay))
        {
            // Only godrays are grouped under a parent here; fairies and flies below stay at the
            // scene root.
            GameObject lightParent = new GameObject("Lights");

            Vector2 min = gameSetupManager.BackgroundManager.PositionMin;
            Vector2 max = gameSetupManager.BackgroundManager.PositionMax;
            // May yield fewer than countSunray positions when the area is too crowded for the
            // spacing.
            List<Vector2> positions = RandomGenerateScatter(countSunray, sunrayMinDistance, min, max);
            for (int i = 0; i < positions.Count; i++)
            {
                GameObject sunray = Instantiate(prefabSunray);
                float xPos = positions[i].x;
                // The scatter returns its second coordinate in y, and it becomes world y here
                // despite the variable name; world z stays 0.
                float zPos = positions[i].y;
                sunray.transform.position = new Vector3(xPos, zPos, 0);
                sunray.transform.SetParent(lightParent.transform);
            }


            // Particles are tied to the godray effect and are not spawned for fairies or flies
            // alone.
            SetupParticles(gameSetupManager.BackgroundManager);

        }

        // fairies
        if (gameSetupManager.GamePackage.Theme.ContainsEffect(ThemeSettings.ThemeEffects.Fairies) && prefabFairy != null)
        {
            Vector2 min = gameSetupManager.BackgroundManager.PositionMin;
            Vector2 max = gameSetupManager.BackgroundManager.PositionMax;
            List<Vector2> positions = RandomGenerateScatter(countFairies, fairyMinDistance, min, max);
            for (int i = 0; i < positions.Count; i++)
            {
                GameObject fairy = Instantiate(prefabFairy);
                float xPos = positions[i].x;
                float zPos = positions[i].y;
                fairy.transform.position = new Vector3(xPos, zPos, 0);
            }
        }

        // flies
        if (gameSetupManager.GamePackage.Theme.ContainsEffect(ThemeSettings.ThemeEffects.Flies) && prefabFlies != null)
        {
            Vector2 min = gameSetupManager.BackgroundManager.PositionMin;
            Vector2 max = gameSetupManager.BackgroundManager.PositionMax;
            List<Vector2> positions = RandomGenerateScatter(countFlies, fliesMinDistance, min, max);
            for (int i = 0; i < positions.Count; i++)
            {
                GameObject flies = Instantiate(prefabFlies);
                float xPos = positions[i].x;
                float zPos = positions[i].y;
                flies.transform.position = new Vector3(xPos, zPos, 0);
            }
        }

    }

    private void SetupParticles(BackgroundManager backgroundManager)
    {
        GameObject particleParent = new GameObject("Particles");
        // Children are placed with localPosition, so every particle sits at z -4 through this
        // parent while x and y come from the scatter.
        particleParent.transform.localPosition = new Vector3(0, 0, -4f);
        Vector2 min = backgroundManager.PositionMin;
        Vector2 max = backgroundManager.PositionMax;
        // Fixed values: at most 10 particles, each more than 10 units from the others.
        List<Vector2> positions = RandomGenerateScatter(10, 10f, min, max);
        for (int i = 0; i < positions.Count; i++)
        {
            GameObject particle = Instantiate(prefabParticles);
            float xPos = positions[i].x;
            float zPos = positions[i].y;
            particle.transform.SetParent(particleParent.transform);
            particle.transform.localPosition = new Vector3(xPos, zPos, 0);
        }
    }

    /// <summary>
    /// Picks up to count random points in the min to max rectangle, each farther than minDist from
    /// all earlier ones, with up to 1000 random tries per point. With count 3 and minDist 10, the
    /// first point is accepted on its first try because there are no earlier points and the
    /// distance stays infinite; the second needs a try more than 10 units from the first. If a
    /// point still fails after all tries, scattering stops and only the points found so far are
    /// returned.
    /// </summary>
    private List<Vector2> RandomGenerateScatter(int count, float minDist, Vector2 min, Vector2 max)
    {
        Vector3 v = Vector3.zero;
        Vector3[] points = new Vector3[count];
        float radius = minDist;
        int iterations = 1000;
        float minDistance = Mathf.Infinity;
        int i;
        for (i = 0; i < count; i++)
        {
            for (int j = 0; j < iterations; j++)
            {
                v.x = Random.Range(min.x, max.x);
                // The 2D y is kept in the z component while distances are measured and turned back
                // into y when the list is built.
                v.z = Random.Range(min.y, max.y);
                minDistance = Mathf.Infinity;
                for (int k = 0; k < i; k++)
                {
                    minDistance = Mathf.Min((v - points[k]).magnitude, minDistance);
                }
                if (minDistance > radius)
                {
                    break;
                }
            }
            // Stopping here means later points are never tried, so the result is shorter than
            // count instead of holding a point that breaks the spacing.
            if (minDistance < radius)
            {
                break;
            }
            // Vector3 is a struct, so this stores a copy and reusing v for the next point leaves
            // it intact.
            points[i] = v;
        }
        List<Vector2> usedNumbers = new List<Vector2>();
        // i is the number of accepted points, so only those are copied.
        for (int j = 0; j < i; j++)
        {
            usedNumbers.Add(new Vector2(points[j].x, points[j].z));
        }

        return usedNumbers;
    }


    internal void SetLightEnabled(bool enabled)
    {
        // turn off main and spritelight for boss battle
        Camera.main.GetComponent<Prime31.SpriteLightKitImageEffect>().enabled = enabled;
        // The main camera needs a child named exactly SpriteLightCamera carrying both components,
        // or the next lines fail.
        Transform childLight = Camera.main.transform.Find("SpriteLightCamera");
        childLight.GetComponent<Prime31.SpriteLightKit>().enabled = enabled;
        childLight.GetComponent<Camera>().enabled = enabled;
    }

}
