/// <summary>
/// Leaves InitializePlanet empty, so planets get only ExplorableBodyController's setup.
/// </summary>
public class PlanetController : PlanetControllerBase
{
    public override void InitializePlanet(PlanetViewModel planet)
    {
    }
}
