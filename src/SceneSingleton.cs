using UnityEngine;

/// <summary>
/// A GameObject singleton in the sense that it's unique per scene, not per project.
/// </summary>
public class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T>
{
    /// <summary>
    /// Each closed type T gets its own static field, so each T has its own instance.
    /// </summary>
    static T _mInstance;

    protected static SceneSingleton<T> mInstance {
        get {
            return (SceneSingleton<T>)_mInstance;
        }
        set {
            // Assigning an object that is not a T stores null.
            _mInstance = value as T;
        }
    }
}
