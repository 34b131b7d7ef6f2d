/*
 * Forces a full garbage collection once every 30 rendered frames.
 */
using System;
using UnityEngine;

public class GCCollectorCaller : MonoBehaviour
{
    void Update()
    {
        if (Time.frameCount % 30 == 0) System.GC.Collect();
    }
}
