/*
 * Loads research definitions from an XML text resource, turns each one into a
 * ResearchableTechViewModel, and carries out researching a tech. The XML is deserialized on first
 * use through ResearchContainer and cached for later calls. InitializeResearchableTechs builds new
 * view models from the cached data, dropping techs above level 2 in demo mode. Research marks a
 * tech as researched, takes its price from the fleet's research stat, then logs an analytics event
 * and reports an achievement.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class ResearchableTechController : ResearchableTechControllerBase
{
    [Inject] public ShipHullController ShipHullController;
    [Inject] public PlanetaryBuildingController PlanetaryBuildingController;

    [XmlRoot("researchRoot")]
    public class XmlResearchesContainer
    {
        [XmlArray("researches"), XmlArrayItem("research")]
        public List<XmlResearch> techs = new List<XmlResearch>();

        /// <summary>
        /// Reads the named TextAsset from Resources and deserializes its text, with the
        /// researchRoot element as the root and research entries filling techs.
        /// </summary>
        public static XmlResearchesContainer Load(string fileName)
        {
            TextAsset xmlResearches = Resources.Load(fileName) as TextAsset;

            XmlSerializer serializer = new XmlSerializer(typeof(XmlResearchesContainer));

            using(System.IO.StringReader reader = new System.IO.StringReader(xmlResearches.text))
            {
                return serializer.Deserialize(reader) as XmlResearchesContainer;
            }
        }
    }

    public class XmlResearch
    {
        public int level;
        public ResearchGroup group;
        public string nameKey;
        [XmlArray("hulls"), XmlArrayItem("hull")] public List<XmlResearchHull> hullIds;
        [XmlArray("items"), XmlArrayItem("item")] public List<string> itemIds;
        [XmlArray("buildings"), XmlArrayItem("building")] public List<string> buildingIds;
        [XmlArray("influences"), XmlArrayItem("influence")] public List<XmlStatusHolder.XmlItemEffectModifier> influences;
    }

    public class XmlResearchHull
    {
        public string name;
        public string configuration;
    }
    
    private XmlResearchesContainer _xmlResearchContainer;
    public XmlResearchesContainer ResearchContainer
    {
        // The "Research" resource is parsed only once; later reads return the cached container.
        get { if (_xmlResearchContainer == null) _xmlResearchContainer = XmlResearchesContainer.Load("Research"); return _xmlResearchContainer; }
    }

    public List<ResearchableTechViewModel> InitializeResearchableTechs()
    {
        return ResearchContainer.techs
            .Where(tech => !Consts.DEMO_MODE || tech.level <= 2 )
            .Select(techXml =>
        {
            var tech = CreateResearchableTech();
            tech.Level = techXml.level;
            tech.Group = techXml.group;
            tech.NameKey = techXml.nameKey;
            // The hulls, items, buildings and influences lists are iterated with no null checks.
            techXml.hullIds.ForEach(xmlResHull => tech.Hulls.Add(new ResearchedHull(xmlResHull.name, xmlResHull.configuration)));
            techXml.itemIds.ForEach(id => tech.Items.Add(id));
            techXml.buildingIds.ForEach(id => tech.Buildings.Add(id));
            techXml.influences.ForEach(influence =>
            {
                ItemEffectModifier modifier = new ItemEffectModifier(influence.type, influence.power, influence.influenceType);
                tech.Modifiers.Add(modifier);
            });

            return tech;
        }).ToList();
    }

    public override void InitializeResearchableTech(ResearchableTechViewModel researchableTech)
    {
       
    }
    public override void Research(ResearchableTechViewModel researchableTech)
    {
        base.Research(researchableTech);

        // The count is taken before IsResearched is set, so only techs already researched at this
        // level and group are counted; for example, with two such techs the count is 2.
        int itemsInSameResearch = researchableTech.ParentFleet.Techs.Count(tech => tech.IsResearched && tech.Level == researchableTech.Level && tech.Group == researchableTech.Group);

        researchableTech.IsResearched = true;

        var fleet = researchableTech.ParentFleet;
        // The fleet's RESEARCH stat is lowered by the price's Power; that price comes from
        // GetPrice, which receives the count.
        fleet.Stats.ChangeStatValue(EffectType.RESEARCH, -researchableTech.GetPrice(itemsInSameResearch).Power);

        var analyticsKey = "TECH_RESEARCHED";  
        // The fleet values are read after the deduction, so the research figure sent is the
        // balance that remains.
        Dictionary<string, object> segmentation = new Dictionary<string, object>();
        segmentation.Add("NAME", researchableTech.NameKey);
        segmentation.Add("FLEET_POWER", fleet.FleetPower);
        segmentation.Add("FLEET_METAL", fleet.Stats.GetStatValue(EffectType.METAL));
        segmentation.Add("FLEET_CRYSTALS", fleet.Stats.GetStatValue(EffectType.CRYSTALS));
        segmentation.Add("FLEET_ARTIFACTS", fleet.Stats.GetStatValue(EffectType.ARTIFACTS));
        segmentation.Add("FLEET_RESEARCH", fleet.Stats.GetStatValue(EffectType.RESEARCH));   
        UnityEngine.Analytics.Analytics.CustomEvent(analyticsKey, segmentation);

        AchievementsManager.ReportAchievement("achievement_researcher");
    }
}
