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

    public void PopualteBuilding(PlanetaryBuildingViewModel building)
    {
        PopualteBuilding(building, null);
    }

    /// <summary>
    /// Resource rows are filled only when a fleet is given and all three populators are assigned.
    /// Without them, only the icon, name and description change.
    /// </summary>
    public void PopualteBuilding(PlanetaryBuildingViewModel building, FleetViewModel fleet)
    {
        BuildingIcon.sprite2D = GlobalResourcesIconsHolder.Instance.FindBuildingIcon(building.NameKey);

        NameLabel.text = building.GetLocalizedName();

        // The description label is optional.
        if (DescriptionLabel != null) DescriptionLabel.text = building.GetLocalizedDescription();


        if (fleet != null && Metal != null && Crystals != null && Artifacts != null)
        {
            // A resource missing from the price shows as zero and keeps its current colour.
            ItemEffect price = building.Price.GetStat(EffectType.METAL);
            if (price == null)
                Metal.PopulateEffect(EffectType.METAL, 0);
            else
            {
                // A cost equal to the fleet's stock counts as affordable (white). Only a higher
                // cost turns red.
                bool level = price.Power <= fleet.Stats.GetStatValue(EffectType.METAL);
                Metal.PopulateEffect(price);
                Metal.Value.color = level ? Color.white : Color.red;
            }
            ItemEffect item2 = building.Price.GetStat(EffectType.CRYSTALS);
            if (item2 == null)
                Crystals.PopulateEffect(EffectType.CRYSTALS, 0);
            else
            {
                bool flag2 = item2.Power <= fleet.Stats.GetStatValue(EffectType.CRYSTALS);
                Crystals.PopulateEffect(item2);
                Crystals.Value.color = flag2 ? Color.white : Color.red;
            }
            ItemEffect effect3 = building.Price.GetStat(EffectType.ARTIFACTS);
            if (effect3 == null)
                Artifacts.PopulateEffect(EffectType.ARTIFACTS, 0);
            else
            {
                bool flag3 = effect3.Power <= fleet.Stats.GetStatValue(EffectType.ARTIFACTS);
                Artifacts.PopulateEffect(effect3);
                Artifacts.Value.color = flag3 ? Color.white : Color.red;
            }
        }
    }
}
