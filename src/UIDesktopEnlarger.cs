/*
 * Enlarges the attached widget once at startup by the last recorded resolution factor, rounding
 * each side up.
 */
using UnityEngine;

public class UIDesktopEnlarger : MonoBehaviour
{
	private void Start()
	{
		UIRoot root = base.GetComponentInParent<UIRoot>();

		float scale = UIDesktopResizer.LastResolutionPower;

		UIWidget widget = base.GetComponent<UIWidget>();
		// Example: height 33 at scale 1.5 gives 49.5, which is stored as 50.
		widget.height = Mathf.CeilToInt(widget.height * scale);
		widget.width = Mathf.CeilToInt(widget.width * scale);

	}
}
