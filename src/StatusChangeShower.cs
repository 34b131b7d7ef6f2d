/*
 * Fills UI labels for one status effect change: the localized effect name, the rounded starting
 * value and change, and a colored warning when hull or shield falls to zero or below. Populate
 * reads the public fields once, so they must be set before it is called.
 */
using UnityEngine;

public class StatusChangeShower : MonoBehaviour {
    public EffectType EffectName;
    public float Initial, Delta;

    public UILabel EffectNameLabel, InitialValueLabel, DeltaLabel, WarningLabel;

    public Color ShipDestroyedColor, ShieldsDestroyedColor, LossColor, GainColor;

    public void Populate() {
        EffectNameLabel.text = Localization.Get("EFFECT_" + EffectName);
        // CeilToInt rounds up, so 12.2 shows as 13 and -3.5 shows as -3.
        InitialValueLabel.text = "" + Mathf.CeilToInt(Initial);
        DeltaLabel.text = "" + Mathf.CeilToInt(Delta);
        // A zero change is treated as a loss.
        DeltaLabel.color = Delta > 0 ? GainColor : LossColor;

        // Warns when the result is at or below zero, for example Initial 20 plus Delta -25 gives
        // -5.
        if (EffectName == EffectType.HULL && Initial + Delta <= 0) {
            WarningLabel.text = Localization.Get("WARNING_HULL_DESTROYED");
            WarningLabel.color = ShipDestroyedColor;
            WarningLabel.gameObject.SetActive(true);
        } else if (EffectName == EffectType.SHIELD && Initial + Delta <= 0) {
            WarningLabel.text = Localization.Get("WARNING_SHIELDS_BREACHED");
            WarningLabel.color = ShieldsDestroyedColor;
            WarningLabel.gameObject.SetActive(true);
        } else {
            WarningLabel.gameObject.SetActive(false);
        }
    }
}
