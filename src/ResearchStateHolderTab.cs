/*
 * Attaches a ResearchGroup value to a tab object; it has no behaviour.
 */
using UnityEngine;

// Таб
public class ResearchStateHolderTab : MonoBehaviour
{
    public ResearchGroup group;
}
