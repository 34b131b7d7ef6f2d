/// <summary>
/// Derives from the concrete ExplorableBodyController, so stars share its commands.
/// </summary>
public abstract class StarControllerBase : ExplorableBodyController
{
    public abstract void InitializeStar(StarViewModel star);

    public override ViewModel CreateEmpty()
    {
        return new StarViewModel(this);
    }

    public virtual StarViewModel CreateStar()
    {
        return (StarViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeStar((StarViewModel)viewModel);
    }
}
