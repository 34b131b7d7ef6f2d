using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Builds statuses from the "Statuses" catalogue. Every call returns a new view model, so a status
/// changed by one owner (resource scaling of event statuses) never alters another.
/// </summary>
public class StatusController : StatusControllerBase
{
    private XmlStatusesContainer _statusesContainer;

    /// <summary>
    /// The catalogue is parsed on first access and cached for the life of this controller.
    /// </summary>
    public XmlStatusesContainer StatusesContainer
    {
        get
        {
            if (_statusesContainer == null)
                _statusesContainer = XmlStatusesContainer.Load("Statuses");
            return _statusesContainer;
        }
    }

    public override void InitializeStatus(StatusViewModel status)
    {
    }

    /// <summary>
    /// First throws when the id is not in the catalogue.
    /// </summary>
    public StatusViewModel CreateStatusById(string id)
    {
        return CreateStatusFromXml(StatusesContainer.statuses.First(status => status.id == id));
    }

    /// <summary>
    /// The first catalogue status with this trigger; First throws when there is none.
    /// </summary>
    public StatusViewModel CreateStatusByTrigger(StatusTrigger trigger)
    {
        return CreateStatusFromXml(StatusesContainer.statuses.First(status => status.trigger == trigger));
    }

    private StatusViewModel CreateStatusFromXml(XmlStatus statusXml)
    {
        var status = CreateStatus();

        status.Id = statusXml.id;
        status.NameKey = statusXml.nameKey;
        status.Mood = statusXml.mood;
        status.Global = statusXml.global;
        status.Trigger = statusXml.trigger;
        statusXml.effects.ForEach(effect => status.Effects.Add(new ItemEffectModifier(effect.type, effect.power, effect.influenceType)));

        return status;
    }

    [XmlRoot("statusesRoot")]
    public class XmlStatusesContainer
    {
        [XmlArray("statuses"), XmlArrayItem("status")]
        public List<XmlStatus> statuses = new List<XmlStatus>();

        public static XmlStatusesContainer Load(string fileName)
        {
            // The resource must exist as a TextAsset; otherwise reading its text throws.
            TextAsset xml = Resources.Load(fileName) as TextAsset;
            XmlSerializer serializer = new XmlSerializer(typeof(XmlStatusesContainer));

            using (StringReader reader = new StringReader(xml.text))
                return serializer.Deserialize(reader) as XmlStatusesContainer;
        }
    }

    /// <summary>
    /// A status left without a trigger element gets StatusTrigger.NONE.
    /// </summary>
    public class XmlStatus
    {
        public string id;
        public string nameKey;
        public StatusMood mood;
        public bool global;
        public StatusTrigger trigger;

        [XmlArray("effects"), XmlArrayItem("effect")]
        public List<XmlStatusHolder.XmlItemEffectModifier> effects = new List<XmlStatusHolder.XmlItemEffectModifier>();
    }
}
