/*
 * Keeps the state of one story event in observable properties and forwards its three commands to a
 * StoryEventControllerBase. WireCommands binds each command with this event as sender, so a view
 * invoking ApplyOption, EventIsFinished or BattleEventIsFinished with an option reaches the
 * controller as the pair (event, option). Saving is split in two. Write and Read handle Id and the
 * scalar values always, and the two view-model references only on deep streams. AdditionalWrite
 * and AdditionalRead handle the two collections, only on deep streams. FillProperties and
 * FillCommands report the same properties and commands for the framework to enumerate.
 */
using System.Collections.Generic;

/// <summary>
/// One story event as shown to the player: its options and, for events tied to a place, the body
/// it came from. The texts are localized under keys made from Id.
/// </summary>
public class StoryEventViewModel : StoryEventViewModelBase
{
    public StoryEventViewModel(StoryEventControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public StoryEventViewModel()
    {
    }

    /// <summary>
    /// Localization key of the event's title: Id + "_NAME", as for the sub quests listed by id.
    /// </summary>
    public string GetName()
    {
        // With Id "intro" this gives "intro_NAME". A null Id gives "_NAME", since string
        // concatenation treats null as empty.
        return Id + "_NAME";
    }

    /// <summary>
    /// Localization key of the event's text: Id + "_DESC".
    /// </summary>
    public string GetDescription()
    {
        // Same rule as GetName with another suffix: Id "intro" gives "intro_DESC".
        return Id + "_DESC";
    }

    /// <summary>
    /// Options and AvailabilityClause are written only on deep serialization; AdditionalRead reads them
    /// under the same condition.
    /// </summary>
    public override void AdditionalWrite(ISerializerStream stream)
    {
        // The base data goes first, matching AdditionalRead, which also calls its base before
        // reading these keys.
        base.AdditionalWrite(stream);
        if (stream.DeepSerialize) stream.SerializeArray("Options", Options);
        if (stream.DeepSerialize) stream.SerializeArray("AvailabilityClause", StringBoxerHelper.wrap(AvailabilityClause));
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);
        if (stream.DeepSerialize)
        {
            // Clearing and refilling keeps the same collection object, so anything bound to
            // Options stays attached. A shallow stream leaves the current options as they are.
            Options.Clear();
            Options.AddRange(stream.DeserializeObjectArray<StoryEventOption>("Options"));
        }
        if (stream.DeepSerialize)
        {
            AvailabilityClause.Clear();
            // Same in-place refill for the flags. The helper turns the wrapped array back into a
            // sequence of strings for AddRange.
            AvailabilityClause.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("AvailabilityClause")));
        }
    }

    #region Properties

    public virtual P<string> IdProperty { get { return _IdProperty; } }
    /// <summary>
    /// Each property reads and writes through the Value of its P&lt;T&gt; field and never replaces
    /// that field. The object handed out by the matching ...Property getter therefore stays the one
    /// that sees every change.
    /// </summary>
    public virtual string Id
    {
        get { return _IdProperty.Value; }
        set { _IdProperty.Value = value; }
    }
    public virtual P<ExplorableBodyViewModel> OriginProperty { get { return _OriginProperty; } }
    public virtual ExplorableBodyViewModel Origin
    {
        get { return _OriginProperty.Value; }
        set { _OriginProperty.Value = value; }
    }
    public virtual P<StoryEventViewModel> ChainEventProperty { get { return _ChainEventProperty; } }
    public virtual StoryEventViewModel ChainEvent
    {
        get { return _ChainEventProperty.Value; }
        set { _ChainEventProperty.Value = value; }
    }
    public virtual P<string> StoryFlagActivatorProperty { get { return _StoryFlagActivatorProperty; } }
    public virtual string StoryFlagActivator
    {
        get { return _StoryFlagActivatorProperty.Value; }
        set { _StoryFlagActivatorProperty.Value = value; }
    }
    public virtual P<bool> QuestProperty { get { return _QuestProperty; } }
    public virtual bool Quest
    {
        get { return _QuestProperty.Value; }
        set { _QuestProperty.Value = value; }
    }
    public virtual P<string> PlanetProperty { get { return _PlanetProperty; } }
    public virtual string Planet
    {
        get { return _PlanetProperty.Value; }
        set { _PlanetProperty.Value = value; }
    }
    /// <summary>
    /// The two collections have no setter. Their contents change only in place, as AdditionalRead
    /// does.
    /// </summary>
    public virtual ModelCollection<StoryEventOption> Options { get { return _OptionsProperty; } }
    public virtual ModelCollection<string> AvailabilityClause { get { return _AvailabilityClauseProperty; } }

    #endregion

    #region Commands

    /// <summary>
    /// All three commands take a StoryEventOption argument, matching the ParameterType that
    /// FillCommands reports.
    /// </summary>
    public virtual CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption> EventIsFinished
    {
        get { return _EventIsFinished; }
        set { _EventIsFinished = value; }
    }
    public virtual CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption> BattleEventIsFinished
    {
        get { return _BattleEventIsFinished; }
        set { _BattleEventIsFinished = value; }
    }
    public virtual CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption> ApplyOption
    {
        get { return _ApplyOption; }
        set { _ApplyOption = value; }
    }

    #endregion

    #region Parents

    /// <summary>
    /// These are plain fields, not P&lt;T&gt;, so setting a parent raises nothing. Neither Write
    /// nor FillProperties in this class includes them.
    /// </summary>
    private StoryEventManagerViewModel _ParentStoryEventManager;
    private ExplorableBodyViewModel _ParentExplorableBody;

    public virtual StoryEventManagerViewModel ParentStoryEventManager
    {
        get { return _ParentStoryEventManager; }
        set { _ParentStoryEventManager = value; }
    }
    public virtual ExplorableBodyViewModel ParentExplorableBody
    {
        get { return _ParentExplorableBody; }
        set { _ParentExplorableBody = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        // The controller must be a StoryEventControllerBase. Otherwise the as-cast yields null,
        // and reading its first method group throws NullReferenceException.
        var storyEventController = controller as StoryEventControllerBase;
        // Each command pairs this event as sender with a controller method that takes the event
        // and an option.
        EventIsFinished = new CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption>(this, storyEventController.EventIsFinished);
        BattleEventIsFinished = new CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption>(this, storyEventController.BattleEventIsFinished);
        ApplyOption = new CommandWithSenderAndArgument<StoryEventViewModel, StoryEventOption>(this, storyEventController.ApplyOption);
    }

    /// <summary>
    /// Origin and ChainEvent are written only on deep serialization; Read follows the same keys, order
    /// and conditions.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeString("Id", Id);
        // On a shallow stream neither key is written. Read then leaves the current Origin and
        // ChainEvent in place.
        if (stream.DeepSerialize) stream.SerializeObject("Origin", Origin);
        if (stream.DeepSerialize) stream.SerializeObject("ChainEvent", ChainEvent);
        stream.SerializeString("StoryFlagActivator", StoryFlagActivator);
        stream.SerializeBool("Quest", Quest);
        stream.SerializeString("Planet", Planet);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        Id = stream.DeserializeString("Id");
        if (stream.DeepSerialize) Origin = stream.DeserializeObject<ExplorableBodyViewModel>("Origin");
        if (stream.DeepSerialize) ChainEvent = stream.DeserializeObject<StoryEventViewModel>("ChainEvent");
        StoryFlagActivator = stream.DeserializeString("StoryFlagActivator");
        Quest = stream.DeserializeBool("Quest");
        Planet = stream.DeserializeString("Planet");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_IdProperty, false, false, false, false));
        // Origin and ChainEvent, the two view-model references, are the only entries that set the
        // first flag. Options and AvailabilityClause below are the only ones that set the second.
        list.Add(new ViewModelPropertyInfo(_OriginProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ChainEventProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_StoryFlagActivatorProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_QuestProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PlanetProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_OptionsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_AvailabilityClauseProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("EventIsFinished", EventIsFinished) { ParameterType = typeof(StoryEventOption) });
        list.Add(new ViewModelCommandInfo("BattleEventIsFinished", BattleEventIsFinished) { ParameterType = typeof(StoryEventOption) });
        list.Add(new ViewModelCommandInfo("ApplyOption", ApplyOption) { ParameterType = typeof(StoryEventOption) });
    }
}
