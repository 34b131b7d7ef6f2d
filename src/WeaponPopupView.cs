/*
 * Adds weapon-specific rows to the popup's stats and picks the tint by weapon size; sizes outside
 * the five handled throw ArgumentOutOfRangeException.
 */
using UnityEngine;

public class WeaponPopupView : WeaponPopupViewViewBase
{
  public GameObject TextPrefab;

  public GameObject StatusPrefab;

  public override void FillSubStats() {
    base.FillSubStats();
    // Falls back to the base stats holder when no sub-stats holder is assigned.
    var holder = ItemSubStats == null ? ItemBaseStats.gameObject : ItemSubStats.gameObject;
    WeaponItem.ProjectileEffects.Damage.ForEach(stat => {
                                                  var child = NGUITools.AddChild(holder, ListElementPrefab);
                                                  // One row per damage effect, suffixed with the shot
                                                  // count: a weapon with 3 shots shows "x3".
                                                  child.GetComponent<ResourceItemPopulator>().PopulateEffect(stat, -1, "x" + WeaponItem.Shots, ShowLevelUpValueFinal);
                                                });
    // The status row is a centred icon at 0.65 scale followed by a 300-wide label; a time of 2 and
    // a chance of 0.25 gives "x 2", the localized TIME_TURNS, then "(25%)".
    if (WeaponItem.ProjectileEffects.Status != null) {
      var status = WeaponItem.ProjectileEffects.Status;
      var time = WeaponItem.ProjectileEffects.Time;
      var chance = WeaponItem.ProjectileEffects.Chance;
      var child = NGUITools.AddChild(holder, StatusPrefab);
      child.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
      child.GetComponent<StatusViewBase>().Status = status;
      child.gameObject.transform.localScale = Vector3.one * 0.65f;
      var text = NGUITools.AddChild(holder, TextPrefab);
      var widget = text.GetComponent<UIWidget>();
      widget.pivot = UIWidget.Pivot.Center;
      widget.width = 300;
      text.GetComponent<UILabel>().text = "x " + time + " " + Localization.Get("TIME_TURNS") + " (" + Mathf.RoundToInt(chance * 100) + "%)";
    }
  }

  public override Color GetColor() {
    var colors = GlobalColorsHolder.Instance;
    switch (WeaponItem.size) {
      case WeaponSize.MACHINEGUN:
        return colors.ItemColorWeaponMachinegun;
      case WeaponSize.TURRET:
        return colors.ItemColorWeaponTurret;
      case WeaponSize.CANNON:
        // The CANNON size uses the capital weapon colour.
        return colors.ItemColorWeaponCapital;
      case WeaponSize.ROCKET:
        return colors.ItemColorWeaponRocket;
      case WeaponSize.TORPEDO:
        return colors.ItemColorWeaponTorpedo;
      default:
        throw new System.ArgumentOutOfRangeException();
    }
  }
}
