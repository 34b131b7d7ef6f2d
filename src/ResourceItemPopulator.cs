/*
 * Shows one resource effect in a row. It picks the icon from the global icon list by effect type,
 * sets the optional localized name, and writes the value text with an optional level-up preview
 * and a suffix.
 */
using System.Linq;
using UnityEngine;

public class ResourceItemPopulator : MonoBehaviour
{
    public UI2DSprite Icon;
    public UILabel Name;
    public UILabel Value;

    public void PopulateEffect(EffectType type, float value)
    {
        PopulateEffect(new ItemEffect(type, value));
    }

    public void PopulateEffect(ItemEffect effect, bool showLevelUp = false)
    {
        PopulateEffect(effect, -1, string.Empty, showLevelUp);
    }

    public void PopulateEffect(ItemEffect effect, float valueLimit, string additionalString = "", bool showLevelUp = false)
    {
        if (effect != null)
            populateIcon(effect.Type.Name);

        if (Name != null)
            Name.text = effect.GetLocalizedName();

		// The preview appends " > " and the power after one level-up, wrapped in NGUI colour tags;
		// the shorter overload passes a valueLimit of -1.
		string levelUp = !showLevelUp ? string.Empty : "[888833]" + " > " + effect.GetLevelUpPowerString(effect.Power + effect.GetLevelUpPower()) + "[-]";
		Value.text = effect.GetStringValue(valueLimit) + levelUp + additionalString;
    }

    /// <summary>
    /// Uses the first icon entry whose effect matches; if there is none or its sprite is null, the
    /// current sprite stays and an error is logged.
    /// </summary>
    private void populateIcon(EffectType effect)
    {
        var icon = GlobalResourcesIconsHolder.Instance.Icons.FirstOrDefault(element => element.effect == effect);
        if (icon != null && icon.sprite != null)
            Icon.sprite2D = icon.sprite;
        else Debug.LogError("No icon for " + effect);
    }
}
