/*
 * Picks the item tint from GlobalColorsHolder by support item type; any type outside the four
 * handled throws ArgumentOutOfRangeException.
 */
using UnityEngine;

public class SupportPopupView : SupportPopupViewViewBase
{
  public override Color GetColor() {
    var colors = GlobalColorsHolder.Instance;
    switch (SupportItem.Type) {
      case SupportItemType.SIMPLE:
        return colors.ItemColorSimple;
      case SupportItemType.SHIELD:
        return colors.ItemColorShield;
      case SupportItemType.ENGINE:
        return colors.ItemColorEngine;
      case SupportItemType.CREW:
        return colors.ItemColorCrew;
      default:
        throw new System.ArgumentOutOfRangeException();
    }
  }
}
