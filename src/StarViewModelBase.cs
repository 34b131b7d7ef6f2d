/// <summary>
/// Star view model that adds nothing to ExplorableBodyViewModel; Bind only defers to the base.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class StarViewModelBase: ExplorableBodyViewModel
{
	public StarViewModelBase(StarControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public StarViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
	}

}
