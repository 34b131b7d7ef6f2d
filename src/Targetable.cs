using UnityEngine;

/// <summary>Marks an object that a targeting tap can pick (BaseSelectionManager.OnTargetableClickedOverride).</summary>
public class Targetable : MonoBehaviour
{
}
