/// <summary>
/// Declares the story-event manager's observable state: the current chain event and a collection of
/// pending events. It also declares command fields for generating, adding, continuing and removing
/// events, applying options and statuses, and planet battles. Bind creates both properties and
/// forwards pending-event changes to an overridable hook.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class StoryEventManagerViewModelBase: ViewModel
{
	public P<StoryEventViewModel> _CurrentChainEventProperty;
	public ModelCollection<StoryEventViewModel> _PendingEventsProperty;


	public StoryEventManagerViewModelBase(StoryEventManagerControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public StoryEventManagerViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_CurrentChainEventProperty = new P<StoryEventViewModel>(this, "CurrentChainEvent");
		_PendingEventsProperty = new ModelCollection<StoryEventViewModel>(this, "PendingEvents");
		_PendingEventsProperty.CollectionChanged += PendingEventsCollectionChanged;
	}

	/// <summary>
	/// The commands differ by argument type: AddEvent and ContinueEvent take strings, the
	/// option-driven ones take StoryEventOption, and the planet battle generators take
	/// ExplorableBodyViewModel.
	/// </summary>
	protected CommandWithSender<StoryEventManagerViewModel> _GenerateRandomEvent;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, string> _AddEvent;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption> _RemoveCurrentEvent;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption> _ApplyFleetStatus;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, string> _ContinueEvent;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventViewModel> _AddCreatedEvent;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, ExplorableBodyViewModel> _GeneratePlanetBattle;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption> _ApplySelectedOption;
	
	protected CommandWithSenderAndArgument<StoryEventManagerViewModel, ExplorableBodyViewModel> _GeneratePlanetCaptureBattle;
	

	/// <summary>
	/// Empty by default; override it to react to changes in PendingEvents.
	/// </summary>
	protected virtual void PendingEventsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
	}
}
