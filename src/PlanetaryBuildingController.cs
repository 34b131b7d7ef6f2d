using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Builds planetary buildings from the "Buildings" catalogue and upgrades them for the owning fleet.
/// </summary>
public class PlanetaryBuildingController : PlanetaryBuildingControllerBase
{
    private XmlBuildingsContainer _buildingsContainer;

    /// <summary>
    /// The catalogue is parsed on first access and cached for the life of this controller.
    /// </summary>
    public XmlBuildingsContainer BuildingsContainer
    {
        get
        {
            if (_buildingsContainer == null)
                _buildingsContainer = XmlBuildingsContainer.Load("Buildings");
            return _buildingsContainer;
        }
    }

    public override void InitializePlanetaryBuilding(PlanetaryBuildingViewModel planetaryBuilding)
    {
    }

    /// <summary>
    /// A new level-0 building with no planet; First throws when the id is not in the catalogue.
    /// </summary>
    public PlanetaryBuildingViewModel CreatePlanetaryBuilding(string buildingId)
    {
        var buildingXml = BuildingsContainer.buildings.First(building => building.id == buildingId);
        var result = CreatePlanetaryBuilding();

        result.NameKey = buildingXml.id;
        result.NeededResource.AddRange(buildingXml.neededResources);
        buildingXml.price.ForEach(stat => result.Price.Add(new ItemEffect(stat.type, stat.power)));
        buildingXml.fleetEffects.ForEach(effect => result.FleetEffects.Add(new ItemEffectModifier(effect.type, effect.power, effect.influenceType)));

        return result;
    }

    /// <summary>
    /// The owner pays the price of the current level, then the level rises.
    /// </summary>
    public override void UpgradeBuilding(PlanetaryBuildingViewModel planetaryBuilding)
    {
        base.UpgradeBuilding(planetaryBuilding);

        var fleet = planetaryBuilding.Planet.FleetOwner;
        fleet.Stats.SubstractStats(planetaryBuilding.GetCraftingPrice());
        planetaryBuilding.Level++;

        // The fleet refreshes its building modifiers first, so the ships rebuild with the new level.
        fleet.Controller.ExecuteCommand(fleet.ConfigurationChanged);
        fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged));
    }

    [XmlRoot("buildingsRoot")]
    public class XmlBuildingsContainer
    {
        [XmlArray("buildings"), XmlArrayItem("building")]
        public List<XmlBuilding> buildings = new List<XmlBuilding>();

        public static XmlBuildingsContainer Load(string fileName)
        {
            // The resource must exist as a TextAsset; otherwise reading its text throws.
            TextAsset xml = Resources.Load(fileName) as TextAsset;
            XmlSerializer serializer = new XmlSerializer(typeof(XmlBuildingsContainer));

            using (StringReader reader = new StringReader(xml.text))
                return serializer.Deserialize(reader) as XmlBuildingsContainer;
        }
    }

    /// <summary>
    /// A building with no needed resource yields nothing and may stand on any planet.
    /// </summary>
    public class XmlBuilding
    {
        public string id;

        [XmlArray("neededResources"), XmlArrayItem("resource")]
        public List<EffectType> neededResources = new List<EffectType>();

        [XmlArray("price"), XmlArrayItem("stat")]
        public List<XmlStatusHolder.XmlItemEffect> price = new List<XmlStatusHolder.XmlItemEffect>();

        [XmlArray("fleetEffects"), XmlArrayItem("modifier")]
        public List<XmlStatusHolder.XmlItemEffectModifier> fleetEffects = new List<XmlStatusHolder.XmlItemEffectModifier>();
    }
}
