/// <summary>
/// Holds the travel screen's mode property, registered in Bind under the lowercase name "mode",
/// with Exit, Battle and FinishQuest command fields.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class TravelRootViewModelBase: ViewModel
{
	public P<TravelScreenMode> _modeProperty;


	public TravelRootViewModelBase(TravelRootControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public TravelRootViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_modeProperty = new P<TravelScreenMode>(this, "mode");
	}

	protected CommandWithSender<TravelRootViewModel> _Exit;
	
	protected CommandWithSender<TravelRootViewModel> _Battle;
	
	protected CommandWithSender<TravelRootViewModel> _FinishQuest;
	
}
