/// <summary>
/// Travel-mode view whose mode-change override only forwards each change to the base handler.
/// </summary>
public class GalaxyMapTravelSelectionManager : GalaxyMapTravelSelectionManagerViewBase
{
    public override void modeChanged(TravelScreenMode value)
    {
        base.modeChanged(value);
    }
}
