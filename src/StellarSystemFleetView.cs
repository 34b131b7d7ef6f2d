/// <summary>
/// Fleet view inside a star system: hands its fleet to the map view after binding and, whenever the
/// fleet moves to a non-null position, shows that position's stellar system in the close view.
/// </summary>
public class StellarSystemFleetView : StellarSystemFleetViewViewBase
{
    public StellarSystemFleetMapView PlayerFleetView;
    public StellarSystemCloseView StellarSystemCloseView;
    public SelectionView SelectionView;

    public override void AfterBind()
    {
        base.AfterBind();
        PlayerFleetView.Fleet = Fleet;
    }

    public override void CurrentPositionChanged(FleetPosition value)
    {
        base.CurrentPositionChanged(value);
        if (value != null)
            StellarSystemCloseView.StellarSystem = value.StellarSystem;
    }
}
