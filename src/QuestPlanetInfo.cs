/*
 * Describes one planet a quest places and writes and reads it field by field through
 * ISerializerStream, as an item of QuestViewModel.PlanetsInfo. Read takes the same keys in the
 * same order as Write, with the three enums stored as ints, and PlanetBody is written as an object
 * whatever the stream's DeepSerialize setting.
 */
using System;

/// <summary>A planet a quest needs: where to place it, who holds it and the statuses it brings.</summary>
public class QuestPlanetInfo : IUFSerializable
{
    /// <summary>
    /// Backs Identifier only; Id is an auto-property with its own storage.
    /// </summary>
    private string id;

    public string Id { get; set; }
    /// <summary>Id of the quest planet this one is placed relative to (empty: the starting system).</summary>
    public string Relative { get; set; }
    public string SystemStatusId { get; set; }
    public string PlanetStatusId { get; set; }
    public PlanetRelativeLocation RelativeLocation { get; set; }
    public FactionNameEnum Faction { get; set; }
    public PlanetForces Force { get; set; }
    public ExplorableBodyViewModel PlanetBody { get; set; }

    public string Identifier
    {
        // A new GUID is made on first access and kept; neither Write nor Read touches it, so a
        // freshly loaded instance makes its own.
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeString("Id", Id);
        stream.SerializeString("Relative", Relative);
        stream.SerializeString("SystemStatusId", SystemStatusId);
        stream.SerializeString("PlanetStatusId", PlanetStatusId);
        stream.SerializeInt("RelativeLocation", (int)RelativeLocation);
        stream.SerializeInt("Faction", (int)Faction);
        stream.SerializeInt("Force", (int)Force);
        stream.SerializeObject("PlanetBody", PlanetBody);
    }

    public void Read(ISerializerStream stream)
    {
        Id = stream.DeserializeString("Id");
        Relative = stream.DeserializeString("Relative");
        SystemStatusId = stream.DeserializeString("SystemStatusId");
        PlanetStatusId = stream.DeserializeString("PlanetStatusId");
        RelativeLocation = (PlanetRelativeLocation)stream.DeserializeInt("RelativeLocation");
        Faction = (FactionNameEnum)stream.DeserializeInt("Faction");
        Force = (PlanetForces)stream.DeserializeInt("Force");
        PlanetBody = stream.DeserializeObject<ExplorableBodyViewModel>("PlanetBody");
    }
}
