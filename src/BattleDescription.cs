/*
 * Describes, and saves, why an enemy fleet was spawned: its relative and absolute strength, the
 * body it came from, its force tag, its faction, and the story event option behind it. Write and
 * Read use the same keys in the same order. The lazily made identifier is never written, so a
 * description that is read back gets a fresh one when it is first asked for.
 */
using System;
using UnityEngine;

/// <summary>What an enemy fleet was spawned for: its strength, force, faction and the event behind it.</summary>
public class BattleDescription : IUFSerializable
{
    /// <summary>Fleet points per relative point at military level 1.</summary>
    private const float POINTS_PER_RELATIVE = 100f;
    private string id;

    public float RelativePoints { get; set; }
    public int Points { get; set; }
    public ExplorableBodyViewModel Origin { get; set; }
    public PlanetForces Tag { get; set; }
    public FactionNameEnum Faction { get; set; }
    public string WonEventId { get; set; }
    public StoryEventOption CausingEvent { get; set; }

    public void initPointsFromRelative(float militaryLevel)
    {
        // Example: RelativePoints 1.5 at military level 2 gives round(1.5 * 2 * 100) = 300 points.
        Points = Mathf.RoundToInt(RelativePoints * militaryLevel * POINTS_PER_RELATIVE);
    }

    public string Identifier
    {
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeFloat("RelativePoints", RelativePoints);
        stream.SerializeInt("Points", Points);
        stream.SerializeObject("Origin", Origin);
        // Enums are stored as their integer values, so renumbering PlanetForces or FactionNameEnum
        // changes what old saves read back.
        stream.SerializeInt("Tag", (int)Tag);
        stream.SerializeInt("Faction", (int)Faction);
        stream.SerializeString("WonEventId", WonEventId);
        stream.SerializeObject("CausingEvent", CausingEvent);
    }

    public void Read(ISerializerStream stream)
    {
        RelativePoints = stream.DeserializeFloat("RelativePoints");
        Points = stream.DeserializeInt("Points");
        Origin = stream.DeserializeObject<ExplorableBodyViewModel>("Origin");
        Tag = (PlanetForces)stream.DeserializeInt("Tag");
        Faction = (FactionNameEnum)stream.DeserializeInt("Faction");
        WonEventId = stream.DeserializeString("WonEventId");
        CausingEvent = stream.DeserializeObject<StoryEventOption>("CausingEvent");
    }
}
