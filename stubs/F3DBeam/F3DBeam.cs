// Stand-in for Forge3D's beam renderer: a component that draws nothing.
using UnityEngine;

public class F3DBeam : MonoBehaviour { }
