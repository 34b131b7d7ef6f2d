/// <summary>
/// Derives from the concrete ExplorableBodyController, so planets share its commands.
/// </summary>
public abstract class PlanetControllerBase : ExplorableBodyController
{
    public abstract void InitializePlanet(PlanetViewModel planet);

    public override ViewModel CreateEmpty()
    {
        return new PlanetViewModel(this);
    }

    public virtual PlanetViewModel CreatePlanet()
    {
        return (PlanetViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializePlanet((PlanetViewModel)viewModel);
    }
}
