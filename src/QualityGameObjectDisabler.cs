/*
 * Each physics step, toggles two object lists by quality level: one is active at or above
 * qualityLevelMin, the other only below it.
 */
using UnityEngine;

public class QualityGameObjectDisabler : MonoBehaviour {

    public GameObject[] gameObjects;
    public GameObject[] gameObjectsInverse;

    public int qualityLevelMin;

    void FixedUpdate()
    {
        int qualityLevel = QualitySettings.GetQualityLevel();
        bool enoughQuality = qualityLevel >= qualityLevelMin;

        // Example: with qualityLevelMin 3 and level 2, the first list is deactivated and the
        // inverse list is activated.
        gameObjects.ForEach( child => child.SetActive( enoughQuality ) );
        gameObjectsInverse.ForEach( child => child.SetActive( !enoughQuality ) );
    }
}
