/*
 * Each physics step, enables the listed behaviours when the quality level is at least
 * qualityLevelMin and disables them below it, so quality changes during play take effect.
 */
using UnityEngine;

public class QualityBehaviourDisabler : MonoBehaviour
{
    public MonoBehaviour[] behaviours;

    public int qualityLevelMin;

    void FixedUpdate()
    {
        int qualityLevel = QualitySettings.GetQualityLevel();
        bool enoughQuality = qualityLevelMin <= qualityLevel;

        behaviours.ForEach( behaviour => behaviour.enabled = enoughQuality );

    }
}
