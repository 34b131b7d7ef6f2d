/*
 * Pairs a hull id with a configuration id, saved and loaded under the same two keys by Write and
 * Read.
 */
using System;

/// <summary>A hull configuration unlocked by a research.</summary>
public class ResearchedHull : IUFSerializable
{
    private string id;

    public string hullId;
    public string configurationId;

    public ResearchedHull() {}

    public ResearchedHull(string hullId, string configurationId)
    {
        this.hullId = hullId;
        this.configurationId = configurationId;
    }

    public string Identifier
    {
        // The GUID is made on first access and never serialized, so a loaded or recreated hull
        // gets a new Identifier.
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeString("hullId", hullId);
        stream.SerializeString("configurationId", configurationId);
    }

    public void Read(ISerializerStream stream)
    {
        hullId = stream.DeserializeString("hullId");
        configurationId = stream.DeserializeString("configurationId");
    }
}
