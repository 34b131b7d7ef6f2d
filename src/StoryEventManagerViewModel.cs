/*
 * Manages story events for the view layer. Event definitions come from XML text assets in Unity
 * Resources. They are loaded once, on the first access to XmlContainer, into a single list that
 * merges a base file with per-mission and per-submission files, and the mission and submission
 * events are marked as quests. FindEventById searches that list. Runtime state is the current
 * chain event and a collection of pending events, and each gets this manager as its
 * ParentStoryEventManager when set or added. Nine commands forward to a
 * StoryEventManagerControllerBase, and the runtime state is serialized only on deep passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

public class StoryEventManagerViewModel : StoryEventManagerViewModelBase
{
    /// <summary>
    /// Cache for the merged event definitions. It stays null until XmlContainer is first read.
    /// </summary>
    XmlEventsContainer _container;
    GameRootManagerViewModel _ParentGameRootManager;

    public StoryEventManagerViewModel(StoryEventManagerControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public StoryEventManagerViewModel()
    {
    }

    /// <summary>
    /// Loading happens on the first get only, and later gets return the same container, so edits to
    /// its events list persist. Files load in this order: EventsInfo, then missions, then
    /// submissions. In DEMO_MODE each loop stops at 5 files instead of 16 missions and 20
    /// submissions.
    /// </summary>
    public XmlEventsContainer XmlContainer {
        get {
            if ( _container == null )
            {
                _container = XmlEventsContainer.Load("EventsInfo");
                for ( int i = 1; i <= (Consts.DEMO_MODE ? 5 : MISSIONS_ENTERED); i++ )
                {
                    var events = XmlEventsContainer.Load("Events/Mission_" + i).events;
                    // Every event from a mission file is flagged as a quest, overriding any quest
                    // value in its XML. Events from EventsInfo keep whatever their file says.
                    events.ForEach(x => x.quest = true);
                    _container.events.AddRange(events);
                }
                for (int i = 1; i <= (Consts.DEMO_MODE ? 5 : SUBMISSIONS_ENTERED); i++ )
                {
                    // The file name groups submissions by act. With SUBMISSIONS_PER_ACT at 5, i =
                    // 5 gives ceil(1.0) = 1 and Event_1_5, i = 6 gives ceil(1.2) = 2 and
                    // Event_2_6, and i = 20 gives Event_4_20. The float cast keeps the fraction.
                    // Integer division would give 1 for i = 6 and load Event_1_6 instead.
                    var events = XmlEventsContainer.Load("Events/Event_" + Mathf.CeilToInt(i / (float)SUBMISSIONS_PER_ACT) + "_" + i).events;
                    events.ForEach(x => x.quest = true);
                    _container.events.AddRange(events);
                }
            }
            return _container;
        }
    }

    /// <summary>
    /// One event definition. XmlSerializer maps each public field to a child element of the same
    /// name, and it reads options from an options element that holds option items. GetWeight meets
    /// the Weightable interface by returning weight.
    /// </summary>
    public class XmlEvent : WeightSelector.Weightable
    {
        public string id;
        public bool random;
        public float weight;
        public string trigger;
        public string planet;
        public bool quest;
        [XmlArray("options")]
        [XmlArrayItem("option")]
        public List<XmlOption> options = new List<XmlOption>();

        public float GetWeight() {
            return weight;
        }
    }

    /// <summary>
    /// One choice inside an event. Its availabilityClause list is read from flag elements under
    /// availabilityClause. If that element is missing, the initializer leaves the list empty rather
    /// than null.
    /// </summary>
    public class XmlOption
    {
        public string titleKey;
        public string nextEventId;
        public string nextQuestEventId;
        public string appliedStatusId;
        public int appliedStatusLength;
        public string addsFlag;
        public bool finishesQuest;
        public string finishesSubQuestId;
        public XmlBattleDesc battleDesc;
        public string unlocksAchievement;
        [XmlArray("availabilityClause")]
        [XmlArrayItem("flag")]
        public List<string> availabilityClause = new List<string>();
    }

    /// <summary>
    /// Battle parameters for an option. The tag and faction fields are enums, which XmlSerializer
    /// reads from enum member names, and unknown text makes deserialization fail.
    /// </summary>
    public class XmlBattleDesc
    {
        public PlanetForces tag;
        public float relativePoints;
        public FactionNameEnum faction;
        public string wonEventId;
    }

    [XmlRoot("eventsRoot")]
    public class XmlEventsContainer
    {
        [XmlArray("events")]
        [XmlArrayItem("event")]
        public List<XmlEvent> events = new List<XmlEvent>();

        /// <summary>
        /// Fails when the resource is missing or is not a TextAsset, because the as-cast then gives
        /// null and reading .text throws. XML whose root is not eventsRoot makes Deserialize throw
        /// InvalidOperationException.
        /// </summary>
        public static XmlEventsContainer Load(string fileName)
        {
            var textAsset = Resources.Load(fileName) as TextAsset;
            var xml = new XmlSerializer(typeof(XmlEventsContainer));
            using (TextReader reader = new StringReader(textAsset.text))
            {
                return xml.Deserialize(reader) as XmlEventsContainer;
            }
        }
    }

    public XmlEvent FindEventById(string id)
    {
        // A null id returns early without forcing the lazy load. Otherwise the first event with a
        // matching id wins, so with duplicate ids EventsInfo beats mission files, which beat
        // submission files. No match returns null.
        if ( id == null ) return null;
        return XmlContainer.events.FirstOrDefault(x => x.id == id);
    }

    /// <summary>
    /// These counts decide how many mission and submission files XmlContainer loads when not in
    /// demo mode.
    /// </summary>
    public static readonly int MISSIONS_ENTERED = 16;
    public static readonly int SUBMISSIONS_PER_ACT = 5;
    public static readonly int SUBMISSIONS_ENTERED = 20;

    #region Properties
    public virtual P<StoryEventViewModel> CurrentChainEventProperty {
        get {
            return _CurrentChainEventProperty;
        }
    }
    public virtual StoryEventViewModel CurrentChainEvent
    {
        get
        {
            return _CurrentChainEventProperty.Value;
        }
        set
        {
            _CurrentChainEventProperty.Value = value;
            // Assigning an event links it back to this manager. Assigning null clears the value
            // and leaves the previous event's parent link untouched.
            if ( value != null ) value.ParentStoryEventManager = this;
        }
    }
    public virtual ModelCollection<StoryEventViewModel> PendingEvents {
        get {
            return _PendingEventsProperty;
        }
    }
    #endregion

    #region Commands
    public virtual CommandWithSender<StoryEventManagerViewModel> GenerateRandomEvent
    {
        get
        {
            return _GenerateRandomEvent;
        }
        set
        {
            _GenerateRandomEvent = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, string> AddEvent
    {
        get
        {
            return _AddEvent;
        }
        set
        {
            _AddEvent = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption> RemoveCurrentEvent
    {
        get
        {
            return _RemoveCurrentEvent;
        }
        set
        {
            _RemoveCurrentEvent = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption> ApplyFleetStatus
    {
        get
        {
            return _ApplyFleetStatus;
        }
        set
        {
            _ApplyFleetStatus = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, string> ContinueEvent
    {
        get
        {
            return _ContinueEvent;
        }
        set
        {
            _ContinueEvent = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventViewModel> AddCreatedEvent
    {
        get
        {
            return _AddCreatedEvent;
        }
        set
        {
            _AddCreatedEvent = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, ExplorableBodyViewModel> GeneratePlanetBattle
    {
        get
        {
            return _GeneratePlanetBattle;
        }
        set
        {
            _GeneratePlanetBattle = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption> ApplySelectedOption
    {
        get
        {
            return _ApplySelectedOption;
        }
        set
        {
            _ApplySelectedOption = value;
        }
    }
    public virtual CommandWithSenderAndArgument<StoryEventManagerViewModel, ExplorableBodyViewModel> GeneratePlanetCaptureBattle
    {
        get
        {
            return _GeneratePlanetCaptureBattle;
        }
        set
        {
            _GeneratePlanetCaptureBattle = value;
        }
    }
    #endregion

    #region Parents
    public virtual GameRootManagerViewModel ParentGameRootManager
    {
        get { return _ParentGameRootManager; }
        set { _ParentGameRootManager = value; }
    }
    #endregion

    /// <summary>
    /// The controller must be a StoryEventManagerControllerBase. Otherwise the as-cast yields null,
    /// and the first command binding throws NullReferenceException.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        var controllerActual = controller as StoryEventManagerControllerBase;
        GenerateRandomEvent = new CommandWithSender<StoryEventManagerViewModel>(this, controllerActual.GenerateRandomEvent);
        AddEvent = new CommandWithSenderAndArgument<StoryEventManagerViewModel, string>(this, controllerActual.AddEvent);
        RemoveCurrentEvent = new CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption>(this, controllerActual.RemoveCurrentEvent);
        ApplyFleetStatus = new CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption>(this, controllerActual.ApplyFleetStatus);
        ContinueEvent = new CommandWithSenderAndArgument<StoryEventManagerViewModel, string>(this, controllerActual.ContinueEvent);
        AddCreatedEvent = new CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventViewModel>(this, controllerActual.AddCreatedEvent);
        GeneratePlanetBattle = new CommandWithSenderAndArgument<StoryEventManagerViewModel, ExplorableBodyViewModel>(this, controllerActual.GeneratePlanetBattle);
        ApplySelectedOption = new CommandWithSenderAndArgument<StoryEventManagerViewModel, StoryEventOption>(this, controllerActual.ApplySelectedOption);
        GeneratePlanetCaptureBattle = new CommandWithSenderAndArgument<StoryEventManagerViewModel, ExplorableBodyViewModel>(this, controllerActual.GeneratePlanetCaptureBattle);
    }

    public override void Write( ISerializerStream stream )
    {
        base.Write(stream);
        // Both fields are written only on deep serialization, so a shallow write adds nothing
        // beyond the base class.
        if ( stream.DeepSerialize ) stream.SerializeObject("CurrentChainEvent", CurrentChainEvent);
        if ( stream.DeepSerialize ) stream.SerializeArray("PendingEvents", PendingEvents);
    }

    public override void Read( ISerializerStream stream )
    {
        base.Read(stream);
        // Assigning through the CurrentChainEvent setter, rather than the property's Value, gives
        // the loaded event its parent link.
        if ( stream.DeepSerialize ) CurrentChainEvent = stream.DeserializeObject<StoryEventViewModel>("CurrentChainEvent");
        if ( stream.DeepSerialize )
        {
            // The list is cleared first so the loaded events replace the pending ones instead of
            // being appended to them.
            PendingEvents.Clear();
            PendingEvents.AddRange(stream.DeserializeObjectArray<StoryEventViewModel>("PendingEvents"));
        }
    }

    public override void Unbind()
    {
        base.Unbind();
        // Detaches the pending-events handler. After this, newly added events no longer get a
        // parent link.
        _PendingEventsProperty.CollectionChanged -= PendingEventsCollectionChanged;
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // Both runtime properties are registered with the first flag set, and only the collection
        // also sets the second flag.
        list.Add(new ViewModelPropertyInfo(_CurrentChainEventProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PendingEventsProperty, true, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // Each ParameterType matches its command's argument type. GenerateRandomEvent takes only
        // the sender, so it uses typeof(void).
        list.Add(new ViewModelCommandInfo("GenerateRandomEvent", GenerateRandomEvent) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("AddEvent", AddEvent) { ParameterType = typeof(string) });
        list.Add(new ViewModelCommandInfo("RemoveCurrentEvent", RemoveCurrentEvent) { ParameterType = typeof(StoryEventOption) });
        list.Add(new ViewModelCommandInfo("ApplyFleetStatus", ApplyFleetStatus) { ParameterType = typeof(StoryEventOption) });
        list.Add(new ViewModelCommandInfo("ContinueEvent", ContinueEvent) { ParameterType = typeof(string) });
        list.Add(new ViewModelCommandInfo("AddCreatedEvent", AddCreatedEvent) { ParameterType = typeof(StoryEventViewModel) });
        list.Add(new ViewModelCommandInfo("GeneratePlanetBattle", GeneratePlanetBattle) { ParameterType = typeof(ExplorableBodyViewModel) });
        list.Add(new ViewModelCommandInfo("ApplySelectedOption", ApplySelectedOption) { ParameterType = typeof(StoryEventOption) });
        list.Add(new ViewModelCommandInfo("GeneratePlanetCaptureBattle", GeneratePlanetCaptureBattle) { ParameterType = typeof(ExplorableBodyViewModel) });
    }

    protected override void PendingEventsCollectionChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs args )
    {
        // Only added items are handled. Remove and Reset notifications carry no NewItems and are
        // skipped.
        if ( args.NewItems == null ) return;
        // OfType skips entries that are not a StoryEventViewModel, including nulls. Each added
        // event is linked back to this manager, as the CurrentChainEvent setter does for the
        // current event.
        foreach ( var item in args.NewItems.OfType<StoryEventViewModel>() ) item.ParentStoryEventManager = this;
    }
}
