/*
 * Holds the battle scene's observable state: the turn step, whether escape is allowed, the acting
 * ship, the fighting fleets and the turn queue, each backed by a P or ModelCollection that the
 * base class's Bind creates. Its three commands forward to the controller's Begin, NextTurn and
 * Finish with this view model as sender. The acting ship and every fleet added get a back-link to
 * this root.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Root of the battle scene: the fleets that fight, the turn queue and the ship whose turn it is.
/// The queue is rebuilt by Begin, so it is not saved.
/// </summary>
public class BattleRootViewModel : BattleRootViewModelBase
{
    public BattleRootViewModel(BattleRootControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public BattleRootViewModel()
    {
    }

    #region Properties
    public virtual P<int> BattleStepProperty { get { return _BattleStepProperty; } }

    public virtual int BattleStep
    {
        get { return _BattleStepProperty.Value; }
        set { _BattleStepProperty.Value = value; }
    }

    public virtual P<bool> EscapeableProperty { get { return _EscapeableProperty; } }

    public virtual bool Escapeable
    {
        get { return _EscapeableProperty.Value; }
        set { _EscapeableProperty.Value = value; }
    }

    public virtual P<ShipViewModel> CurrentShipProperty { get { return _CurrentShipProperty; } }

    public virtual ShipViewModel CurrentShip
    {
        get { return _CurrentShipProperty.Value; }
        // Besides storing the ship, this points its ParentBattleRoot at this root. Assigning null
        // clears only the current ship; the previous ship keeps its link.
        set { _CurrentShipProperty.Value = value; if (value != null) value.ParentBattleRoot = this; }
    }

    public virtual ModelCollection<FleetViewModel> Fleets { get { return _FleetsProperty; } }

    public virtual ModelCollection<ShipQueueItem> Queue { get { return _QueueProperty; } }
    #endregion

    #region Commands
    public virtual CommandWithSender<BattleRootViewModel> Begin
    {
        get { return _Begin; }
        set { _Begin = value; }
    }

    public virtual CommandWithSender<BattleRootViewModel> NextTurn
    {
        get { return _NextTurn; }
        set { _NextTurn = value; }
    }

    public virtual CommandWithSender<BattleRootViewModel> Finish
    {
        get { return _Finish; }
        set { _Finish = value; }
    }
    #endregion

    protected override void WireCommands(Controller controller)
    {
        // The controller must be a BattleRootControllerBase. Each command calls the matching
        // controller method with this view model as sender.
        var controllerActual = controller as BattleRootControllerBase;
        Begin = new CommandWithSender<BattleRootViewModel>(this, controllerActual.Begin);
        NextTurn = new CommandWithSender<BattleRootViewModel>(this, controllerActual.NextTurn);
        Finish = new CommandWithSender<BattleRootViewModel>(this, controllerActual.Finish);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeInt("BattleStep", BattleStep);
        stream.SerializeBool("Escapeable", Escapeable);
        // The step and the escape flag are always written; the ship and the fleets only when the
        // stream serializes deeply.
        if (stream.DeepSerialize) stream.SerializeObject("CurrentShip", CurrentShip);
        if (stream.DeepSerialize) stream.SerializeArray("Fleets", Fleets);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        BattleStep = stream.DeserializeInt("BattleStep");
        Escapeable = stream.DeserializeBool("Escapeable");
        // This goes through the CurrentShip setter, so the ship that is read also gets its
        // ParentBattleRoot link.
        if (stream.DeepSerialize) CurrentShip = stream.DeserializeObject<ShipViewModel>("CurrentShip");
        if (stream.DeepSerialize)
        {
            // Clearing first keeps a read from appending the saved fleets to ones already present.
            Fleets.Clear();
            Fleets.AddRange(stream.DeserializeObjectArray<FleetViewModel>("Fleets"));
        }
    }

    public override void Unbind()
    {
        base.Unbind();
        // Detaches the handler that the base class's Bind attached.
        _FleetsProperty.CollectionChanged -= FleetsCollectionChanged;
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_BattleStepProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_EscapeableProperty, false, false, false, false));
        // The second flag is set exactly on the two properties that hold view models, and the
        // third on the two collections.
        list.Add(new ViewModelPropertyInfo(_CurrentShipProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_FleetsProperty, true, true, false, false));
        list.Add(new ViewModelPropertyInfo(_QueueProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("Begin", Begin) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("NextTurn", NextTurn) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Finish", Finish) { ParameterType = typeof(void) });
    }

    protected override void FleetsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // A change with no new items, such as a removal or a Clear, has nothing to link; removed
        // fleets keep their ParentBattleRoot.
        if (args.NewItems == null) return;
        foreach (var item in args.NewItems.OfType<FleetViewModel>()) item.ParentBattleRoot = this;
    }
}
