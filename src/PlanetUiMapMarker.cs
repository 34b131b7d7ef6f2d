/*
 * Fills a planet's map marker. When the planet has a faction, it shows that faction's icon, chosen
 * by SkinId. It builds the displayed name from the parent system's localized name plus a Roman
 * numeral for the orbit index.
 */
using UnityEngine;

public class PlanetUiMapMarker : PlanetUiMapMarkerViewBase
{
    public UI2DSprite faction;
    public override void PopulateDescription()
    {
        base.PopulateDescription();

        if (Planet.Faction != null)
        {
            faction.gameObject.SetActive(true);
            // FactionIcons is indexed by SkinId, so every faction's SkinId must be a valid index
            // into it.
            faction.sprite2D = GlobalColorsHolder.Instance.FactionIcons[Planet.Faction.SkinId];
        }
        else
            faction.gameObject.SetActive(false);
    }

    public override string GetExplorableBodyName()
    {
        return Localization.Get(this.ExplorableBody.ParentStellarSystem.NameKey) + GetOrbitName(Planet.Orbit);
    }

    public static string GetOrbitName(float orbit)
    {
        // The orbit distance becomes an index by dividing by SYSTEM_ORBIT_STEP and rounding. For
        // example, with a step of 10, an orbit of 28 gives 2.8, which rounds to 3 and yields "
        // III".
        return GetOrbitName(Mathf.RoundToInt(orbit / Consts.SYSTEM_ORBIT_STEP));
    }

    public static string GetOrbitName(int orbit)
    {
        // Indices 1 through 7 map to Roman numerals with a leading space, so they append straight
        // onto the system name. Any other index, including 0 and negatives, gives an empty suffix.
        switch (orbit)
        {
            case 1:
                return " I";
            case 2:
                return " II";
            case 3:
                return " III";
            case 4:
                return " IV";
            case 5:
                return " V";
            case 6:
                return " VI";
            case 7:
                return " VII";

        }
        return string.Empty;
    }
}
