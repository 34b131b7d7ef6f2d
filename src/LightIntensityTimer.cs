using System.Collections;
using UnityEngine;

/// <summary>
/// Controls the intensity of a light with an animation curve, given the passing of time.
/// </summary>
public class LightIntensityTimer : MonoBehaviour
{
    public AnimationCurve Intensity;

    // Use this for initialization
    void Awake()
    {
        _light = GetComponent<Light>();
    }

    void OnSpawned()
    {
        StartCoroutine(ChangeIntensity());
    }

    void OnDespawned()
    {
        // Stops the loop so a later spawn never runs two loops on one light.
        StopAllCoroutines();
    }

    private IEnumerator ChangeIntensity()
    {
        // Time restarts at zero on each spawn, so the curve replays from its start.
        float time = 0.0f;
        while (true)
        {
            float intensity = Intensity.Evaluate(time);

            _light.intensity = intensity;

            yield return null;

            // Time advances only after the yield, so the first frame always uses the value at
            // zero.
            time += Time.deltaTime;
        }
    }

    private Light _light;
}
