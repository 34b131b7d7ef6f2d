/*
 * Holds editor-assigned references to a label and a table; it has no behaviour.
 */
using UnityEngine;

public class ResearchLevelTechViewHolder : MonoBehaviour
{
    public UILabel label;
    public UITable holder;
}
