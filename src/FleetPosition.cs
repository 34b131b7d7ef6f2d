using System;
using UnityEngine;

/// <summary>Where a fleet is or is heading: a body in orbit, or a point in a system's space.</summary>
public class FleetPosition : IUFSerializable
{
    private string id;

    public ExplorableBodyViewModel ExplorableBody { get; private set; }
    public StellarSystemViewModel StellarSystem { get; private set; }
    public Vector3 SpacePosition { get; private set; }
    /// <summary>Next system on the route to this target; cleared after each jump.</summary>
    public StellarSystemViewModel NextStepStellarSystem { get; set; }

    public FleetPosition() {}

    public FleetPosition(ExplorableBodyViewModel body)
    {
        ExplorableBody = body;
        StellarSystem = body.ParentStellarSystem;
    }

    public FleetPosition(StellarSystemViewModel system)
    {
        StellarSystem = system;
    }

    public FleetPosition(Vector3 spacePosition, StellarSystemViewModel system)
    {
        SpacePosition = spacePosition;
        StellarSystem = system;
    }

    /// <summary>Position of the body in its system; the star sits at the centre.</summary>
    public Vector3 GetBodyCoordinates()
    {
        var planet = ExplorableBody as PlanetViewModel;
        return planet != null ? planet.Position : Vector3.zero;
    }

    public Vector3 GetFleetCoordinates()
    {
        return ExplorableBody != null ? GetBodyCoordinates() : SpacePosition;
    }

    public string Identifier
    {
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeObject("ExplorableBody", ExplorableBody);
        stream.SerializeObject("StellarSystem", StellarSystem);
        stream.SerializeVector3("SpacePosition", SpacePosition);
        stream.SerializeObject("NextStepStellarSystem", NextStepStellarSystem);
    }

    public void Read(ISerializerStream stream)
    {
        ExplorableBody = stream.DeserializeObject<ExplorableBodyViewModel>("ExplorableBody");
        StellarSystem = stream.DeserializeObject<StellarSystemViewModel>("StellarSystem");
        SpacePosition = stream.DeserializeVector3("SpacePosition");
        NextStepStellarSystem = stream.DeserializeObject<StellarSystemViewModel>("NextStepStellarSystem");
    }
}
