/*
 * Fills a building card's icon, name and optional description from a PlanetaryBuildingViewModel.
 * When a fleet is supplied and all three resource rows are assigned, it also shows the metal,
 * crystals and artifacts prices and tints each one red when the fleet holds less of that resource
 * than the price.
 */
using UnityEngine;

public class BuildingInfoHolder : MonoBehaviour
{

    public UI2DSprite BuildingIcon;
    public UILabel NameLabel;
    public UILabel DescriptionLabel;

    public ResourceItemPopulator Metal;
    public ResourceItemPopulator Crystals;
    public ResourceItemPopulator Artifacts;

	public UIButton ConstructButton;

    /// <summary>
    /// This overload passes a null fleet, so only the icon, name and description are filled and the
    /// price rows keep their previous content.
    /// </summary>
    public void PopualteBuilding(PlanetaryBuildingViewModel building)
    {
        PopualteBuilding(building, null);
    }

    public void PopualteBuilding(PlanetaryBuildingViewModel building, FleetViewModel fleet)
    {
        BuildingIcon.sprite2D = GlobalResourcesIconsHolder.Instance.FindBuildingIcon(building.NameKey);

        NameLabel.text = building.GetLocalizedName();

        if (DescriptionLabel != null) DescriptionLabel.text = building.GetLocalizedDescription();


        // The affordability check needs the fleet, and the price block writes to every row, so if
        // any one row is unassigned none of them is updated.
        if (fleet != null && Metal != null && Crystals != null && Artifacts != null)
        {
            ItemEffect metalPrice = building.Price.GetStat(EffectType.METAL);
            // A resource missing from Price is shown as zero, and its label keeps whatever colour
            // it already had.
            if (metalPrice == null)
                Metal.PopulateEffect(EffectType.METAL, 0);
            else
            {
                // A price counts as affordable when it is at most the fleet's stat: a price of 50
                // against 50 metal stays white, and 51 turns red.
                bool metalAffordable = metalPrice.Power <= fleet.Stats.GetStatValue(EffectType.METAL);
                Metal.PopulateEffect(metalPrice);
                Metal.Value.color = metalAffordable ? Color.white : Color.red;
            }
            ItemEffect crystalsPrice = building.Price.GetStat(EffectType.CRYSTALS);
            if (crystalsPrice == null)
                Crystals.PopulateEffect(EffectType.CRYSTALS, 0);
            else
            {
                bool crystalsAffordable = crystalsPrice.Power <= fleet.Stats.GetStatValue(EffectType.CRYSTALS);
                Crystals.PopulateEffect(crystalsPrice);
                Crystals.Value.color = crystalsAffordable ? Color.white : Color.red;
            }
            ItemEffect artifactsPrice = building.Price.GetStat(EffectType.ARTIFACTS);
            if (artifactsPrice == null)
                Artifacts.PopulateEffect(EffectType.ARTIFACTS, 0);
            else
            {
                bool artifactsAffordable = artifactsPrice.Power <= fleet.Stats.GetStatValue(EffectType.ARTIFACTS);
                Artifacts.PopulateEffect(artifactsPrice);
                Artifacts.Value.color = artifactsAffordable ? Color.white : Color.red;
            }
        }
    }
}
