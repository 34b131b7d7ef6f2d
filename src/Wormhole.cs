/*
 * Represents a link between two stellar systems that has no direction: either side finds the
 * other, two links over the same pair in either order count as duplicates, and writing to or
 * reading from a stream carries just the two sides.
 */
using System;

/// <summary>An undirected jump link between two stellar systems.</summary>
public class Wormhole : IUFSerializable
{
    /// <summary>
    /// Set to a new GUID the first time Identifier is read, and left out of Write, so it does not
    /// carry over when the wormhole is serialized and read back.
    /// </summary>
    private string id;

    public StellarSystemViewModel SideA { get; private set; }
    public StellarSystemViewModel SideB { get; private set; }

    public Wormhole() {}

    public Wormhole(StellarSystemViewModel sideA, StellarSystemViewModel sideB)
    {
        SideA = sideA;
        SideB = sideB;
    }

    public bool Connects(StellarSystemViewModel system)
    {
        return SideA == system || SideB == system;
    }

    /// <summary>True when both link the same pair, in either order.</summary>
    public bool IsDuplicates(Wormhole other)
    {
        return Connects(other.SideA) && Connects(other.SideB);
    }

    public StellarSystemViewModel GetOther(StellarSystemViewModel system)
    {
        // A system on neither side also gives SideA.
        return SideA == system ? SideB : SideA;
    }

    public string Identifier
    {
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeObject("SideA", SideA);
        stream.SerializeObject("SideB", SideB);
    }

    public void Read(ISerializerStream stream)
    {
        SideA = stream.DeserializeObject<StellarSystemViewModel>("SideA");
        SideB = stream.DeserializeObject<StellarSystemViewModel>("SideB");
    }
}
