/// <summary>
/// Sets a stellar system's Selected flag: Select turns it on and Deselect off, each after the base
/// hook; initialization adds nothing.
/// </summary>
public class StellarSystemController : StellarSystemControllerBase
{
    public override void InitializeStellarSystem(StellarSystemViewModel stellarSystem)
    {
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
