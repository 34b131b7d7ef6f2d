/*
 * On Awake, screens narrower than 3:2 get a taller UIRoot height, and the resulting scale is kept
 * in LastResolutionPower.
 */
using UnityEngine;

public class UIDesktopResizer : MonoBehaviour
{
	private void Awake()
	{
		var root = GetComponent<UIRoot>();
		
		var ratio = (float)Screen.width / (float)Screen.height;
		// For 4:3, ratio 1.333 gives mul 0.2167 and height 1216.7, so the root height becomes 1217
		// and the power 1.2167; the height is clamped to 1000–2000.
		var mul = (1.5f - ratio) *1.3f;

		if (ratio < 1.5f)
		{
			var height = Mathf.Clamp(1000 + 1000 * mul, 1000, 2000);
			
			root.manualHeight = Mathf.CeilToInt(height);
			root.maximumHeight = Mathf.CeilToInt(height);
			_lastResolutionPower = height / 1000f;
		}
	}

	/// <summary>
	/// This value is static and shared, and it stays 1 unless Awake runs on a narrower screen.
	/// </summary>
	private static float _lastResolutionPower = 1;

	public static float LastResolutionPower
	{
		get { return _lastResolutionPower; }
	}
}
