/*
 * When the close-up star is shown, this sets up the star's child light named "Sun Light", and when
 * it is hidden, it moves that light back to the origin.
 */
using UnityEngine;

public class CloseUpStarView : CloseUpStarViewViewBase {
	public override void Hide ()
	{
		if (stellarBody != null) {
			Light sunLight = stellarBody.transform.FindChild ("Sun Light").GetComponent<Light> ();
			// The light is moved back only at or above the advanced texture quality level, which
			// is the same level at which Show moves it away.
			if (sunLight != null && QualitySettings.GetQualityLevel () >= Consts.ADVANCED_TEXTURES_QUALITY_LEVEL)
				sunLight.transform.position = Vector3.zero;
		}

		base.Hide ();
	}
	
	public override void Show ()
	{
		base.Show ();
		
		if (stellarBody != null) {
			Light sunLight = stellarBody.transform.FindChild ("Sun Light").GetComponent<Light> ();
			
			if (sunLight != null){
				// At high quality the light becomes directional with a fixed position and angle;
				// otherwise it becomes a point light at the body's centre.
				if (QualitySettings.GetQualityLevel () >= Consts.ADVANCED_TEXTURES_QUALITY_LEVEL) {
					sunLight.transform.position = new Vector3 (0f,25f,600f);
					sunLight.type = LightType.Directional;
					sunLight.transform.rotation = Quaternion.Euler (10.2f, 176f, 8f);
				} else {
					sunLight.transform.localPosition = Vector3.zero;
					sunLight.type = LightType.Point;
				}
			}
		}
	}
}
