/*
 * Each frame while flicker is on, sets the Light's intensity between the Awake value minus
 * flickerIntensity and the Awake value. It uses Perlin noise sampled at a fresh random x and the
 * current time, so successive values do not follow one smooth curve.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    private float baseIntensity;
    private Light lightComp;

    public bool flicker = true;
    public float flickerIntensity = 0.5f;

    void Awake()
    {
        lightComp = gameObject.GetComponent<Light>();
        baseIntensity = lightComp.intensity;
    }

    void Update()
    {
        if (flicker)
        {
            float noise = Mathf.PerlinNoise(Random.Range(0f, 1000f), UnityEngine.Time.time);
            lightComp.intensity = Mathf.Lerp(baseIntensity - flickerIntensity, baseIntensity, noise); 
        }
    }
}
