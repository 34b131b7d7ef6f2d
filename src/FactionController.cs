/// <summary>
/// Concrete faction controller whose initialization hook leaves new factions unchanged.
/// </summary>
public class FactionController : FactionControllerBase
{
    public override void InitializeFaction(FactionViewModel faction)
    {
    }
}
