/*
 * Spins the object about a random axis. UpdateRotation re-rolls an angular velocity of at most
 * MaxSpeed degrees per second.
 */
using System;
using UnityEngine;

public class RandomRotator : MonoBehaviour
{
    private Vector3 rotationSpeed;
    public float MaxSpeed = 10;
    
    void Start() => UpdateRotation();

    public void UpdateRotation() => rotationSpeed = UnityEngine.Random.insideUnitSphere * MaxSpeed;

    void Update() => transform.rotation = Quaternion.Euler(rotationSpeed * Time.deltaTime) * transform.rotation;
}
