// Stand-in for Camera Path Animator: a path object and its animator, which keeps its settings and moves no camera.
using UnityEngine;

public class CameraPath : MonoBehaviour { }

public class CameraPathAnimator : MonoBehaviour
{
    public enum orientationModes { target }

    public orientationModes orientationMode;
    public Transform orientationTarget;

    /// <summary>Jumps to a point of the path (0..1).</summary>
    public void Seek(float value) { }
}
