/*
 * Makes an orbiting cube pulse in a glow color. At start it enlarges the cube and picks a random
 * pulse speed and phase. Each frame it sets the emission and light color to the inverse of the
 * main cube's glow, nudged toward white and scaled by a pulsing brightness.
 */
using System;
using UnityEngine;

public class SENBDLGlowingOrbitingCube : MonoBehaviour
{
    private float pulseSpeed;
    private float phase;

    private Vector3 Vec3(float x) => new Vector3(x, x, x);

    private void Start()
    {
        transform.localScale = Vec3(1.5f);
        pulseSpeed = UnityEngine.Random.Range(4f, 8f);
        phase = UnityEngine.Random.Range(0, Mathf.PI * 2);
    }

    private void Update()
    {
        Color color = SENBDLGlobal.mainCube.glowColor;
        color.r = 1 - color.r;
        color.g = 1 - color.g;
        color.b = 1 - color.b;
        color = Color.Lerp(color, Color.white, 0.1f);
        // The base ranges from 0.02 to 1.0, so the squared brightness factor spans 0.0004 to 1.
        color *= Mathf.Pow(Mathf.Sin(Time.time * pulseSpeed + phase) * 0.49f + 0.51f, 2);
        GetComponent<Renderer>().material.SetColor("_EmissionColor", color);
        GetComponent<Light>().color = color;
    }
}
