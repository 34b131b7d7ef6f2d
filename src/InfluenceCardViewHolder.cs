/*
 * Holds two UI label references, Name and Value, for a card display.
 */
using UnityEngine;

public class InfluenceCardViewHolder : MonoBehaviour
{
	public UILabel Name;
	public UILabel Value;
}
