/*
 * Turns camera HDR on in Awake only at quality level 4 or above.
 */
using UnityEngine;

public class CameraHdrEnabler : MonoBehaviour {
    private int _minQuality = 4;
    
	void Awake () {
        GetComponent<Camera>().hdr = QualitySettings.GetQualityLevel() >= _minQuality;
	}
	
	
}
