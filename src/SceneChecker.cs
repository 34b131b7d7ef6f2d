/*
 * Empty component that adds no fields or callbacks to its object.
 */
using UnityEngine;

public class SceneChecker : MonoBehaviour
{ 
}
