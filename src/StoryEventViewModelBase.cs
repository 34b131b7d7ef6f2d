/// <summary>
/// Declares a story event's observable state: id, origin body, chain event, story flag activator,
/// quest flag, planet string, and collections of options and availability clauses, all created by
/// name in Bind.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class StoryEventViewModelBase: ViewModel
{
	public P<string> _IdProperty;
	public P<ExplorableBodyViewModel> _OriginProperty;
	public P<StoryEventViewModel> _ChainEventProperty;
	public P<string> _StoryFlagActivatorProperty;
	public P<bool> _QuestProperty;
	public P<string> _PlanetProperty;
	public ModelCollection<StoryEventOption> _OptionsProperty;
	/// <summary>
	/// Neither collection gets a change handler in this class.
	/// </summary>
	public ModelCollection<string> _AvailabilityClauseProperty;


	public StoryEventViewModelBase(StoryEventControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public StoryEventViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_IdProperty = new P<string>(this, "Id");
		_OriginProperty = new P<ExplorableBodyViewModel>(this, "Origin");
		_ChainEventProperty = new P<StoryEventViewModel>(this, "ChainEvent");
		_StoryFlagActivatorProperty = new P<string>(this, "StoryFlagActivator");
		_QuestProperty = new P<bool>(this, "Quest");
		_PlanetProperty = new P<string>(this, "Planet");
		_OptionsProperty = new ModelCollection<StoryEventOption>(this, "Options");
		_AvailabilityClauseProperty = new ModelCollection<string>(this, "AvailabilityClause");
	}

	/// <summary>
	/// The three command fields each take a StoryEventOption argument with a StoryEventViewModel
	/// sender.
	/// </summary>
	protected CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption> _EventIsFinished;
	
	protected CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption> _BattleEventIsFinished;
	
	protected CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption> _ApplyOption;
	
}
