using System.Linq;

public class StellarSystemController : StellarSystemControllerBase
{
    public override void InitializeStellarSystem(StellarSystemViewModel stellarSystem)
    {
    }

    /// <summary>
    /// The day passes on for the star and every planet of the system.
    /// </summary>
    public override void NextStep(StellarSystemViewModel stellarSystem)
    {
        base.NextStep(stellarSystem);
        new[] { stellarSystem.Star }.Concat(stellarSystem.Planets).Where(body => body != null)
            .ForEach(body => body.Controller.ExecuteCommand(body.NextStep));
    }

    public override void Select(StellarSystemViewModel stellarSystem)
    {
        base.Select(stellarSystem);
        stellarSystem.Selected = true;
    }

    public override void Deselect(StellarSystemViewModel stellarSystem)
    {
        base.Deselect(stellarSystem);
        stellarSystem.Selected = false;
    }
}
