using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A planet circling its star: Orbit is the distance from the star and Angle its place on the
/// orbit, in degrees; Position follows from both.
/// </summary>
public class PlanetViewModel : PlanetViewModelBase
{
    public PlanetViewModel(PlanetControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public PlanetViewModel()
    {
    }

    /// <summary>
    /// System-local position on the XZ plane, Orbit away from the star at the origin. Angle 0 lies on
    /// the X axis and 90 on the Z axis, so Orbit 30 at Angle 90 gives (0, 0, 30).
    /// </summary>
    public override Vector3 ComputePosition()
    {
        float radians = Angle * Mathf.Deg2Rad;
        return new Vector3(Mathf.Cos(radians) * Orbit, 0f, Mathf.Sin(radians) * Orbit);
    }

    #region Properties

    public virtual P<float> OrbitProperty { get { return _OrbitProperty; } }
    public virtual float Orbit
    {
        get { return _OrbitProperty.Value; }
        set { _OrbitProperty.Value = value; }
    }
    public virtual P<float> AngleProperty { get { return _AngleProperty; } }
    public virtual float Angle
    {
        get { return _AngleProperty.Value; }
        set { _AngleProperty.Value = value; }
    }
    public virtual P<Vector3> PositionProperty { get { return _PositionProperty; } }
    public virtual Vector3 Position
    {
        get { return _PositionProperty.Value; }
        set { _PositionProperty.Value = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }

    /// <summary>
    /// Position is computed from Orbit and Angle, so only those two are written.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeFloat("Orbit", Orbit);
        stream.SerializeFloat("Angle", Angle);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        Orbit = stream.DeserializeFloat("Orbit");
        Angle = stream.DeserializeFloat("Angle");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_OrbitProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_AngleProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PositionProperty, false, false, false, true));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}
