/*
 * Holds four selection slots, for a stellar system, a body, a fleet and a ship, and exposes Reset
 * and four Select commands. WireCommands connects each command to the method of the same name on
 * the SelectionSystemControllerBase it is given, passing this view model as sender. Setting the
 * fleet or ship slot also points that object's ParentSelectionSystem back here, while stellar
 * systems and bodies get no such link. SelectionChanged is derived from the four slots by
 * ComputeSelectionChanged, and on deep serialization Write and Read carry the four selected
 * objects under matching keys in matching order.
 */
using System.Collections.Generic;

/// <summary>
/// What the player has selected: a stellar system, a body, a fleet or a ship. Bindings on
/// SelectionChanged run for each new selection.
/// </summary>
public class SelectionSystemViewModel : SelectionSystemViewModelBase
{
    public SelectionSystemViewModel(SelectionSystemControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public SelectionSystemViewModel()
    {
    }

    /// <summary>
    /// True while anything is selected. It is recomputed on every change of a selection, and
    /// each recomputation notifies its bindings even when the value stays the same.
    /// </summary>
    public override bool ComputeSelectionChanged()
    {
        // Example: with only a fleet selected this returns true; after Reset empties all four
        // slots it returns false.
        return SelectedStellarSystem != null || SelectedExplorableBody != null || SelectedFleet != null || SelectedShip != null;
    }

    #region Properties
    public virtual P<StellarSystemViewModel> SelectedStellarSystemProperty { get { return _SelectedStellarSystemProperty; } }

    public virtual StellarSystemViewModel SelectedStellarSystem
    {
        get { return _SelectedStellarSystemProperty.Value; }
        set { _SelectedStellarSystemProperty.Value = value; }
    }

    public virtual P<ExplorableBodyViewModel> SelectedExplorableBodyProperty { get { return _SelectedExplorableBodyProperty; } }

    public virtual ExplorableBodyViewModel SelectedExplorableBody
    {
        get { return _SelectedExplorableBodyProperty.Value; }
        set { _SelectedExplorableBodyProperty.Value = value; }
    }

    public virtual P<FleetViewModel> SelectedFleetProperty { get { return _SelectedFleetProperty; } }

    public virtual FleetViewModel SelectedFleet
    {
        get { return _SelectedFleetProperty.Value; }
        // Only a non-null fleet gets its ParentSelectionSystem set; emptying the slot leaves the
        // old fleet's link pointing here.
        set { _SelectedFleetProperty.Value = value; if (value != null) value.ParentSelectionSystem = this; }
    }

    public virtual P<ShipViewModel> SelectedShipProperty { get { return _SelectedShipProperty; } }

    public virtual ShipViewModel SelectedShip
    {
        get { return _SelectedShipProperty.Value; }
        // Same as for the fleet: only a non-null ship is linked back to this selection system.
        set { _SelectedShipProperty.Value = value; if (value != null) value.ParentSelectionSystem = this; }
    }

    public virtual P<bool> SelectionChangedProperty { get { return _SelectionChangedProperty; } }

    public virtual bool SelectionChanged
    {
        get { return _SelectionChangedProperty.Value; }
        set { _SelectionChangedProperty.Value = value; }
    }
    #endregion

    #region Commands
    /// <summary>
    /// Each command passes this view model to the controller as sender; the Select commands also
    /// carry the object being selected.
    /// </summary>
    public virtual CommandWithSender<SelectionSystemViewModel> Reset
    {
        get { return _Reset; }
        set { _Reset = value; }
    }

    public virtual CommandWithSenderAndArgument<SelectionSystemViewModel, StellarSystemViewModel> SelectStellarSystem
    {
        get { return _SelectStellarSystem; }
        set { _SelectStellarSystem = value; }
    }

    public virtual CommandWithSenderAndArgument<SelectionSystemViewModel, FleetViewModel> SelectFleet
    {
        get { return _SelectFleet; }
        set { _SelectFleet = value; }
    }

    public virtual CommandWithSenderAndArgument<SelectionSystemViewModel, ShipViewModel> SelectShip
    {
        get { return _SelectShip; }
        set { _SelectShip = value; }
    }

    public virtual CommandWithSenderAndArgument<SelectionSystemViewModel, ExplorableBodyViewModel> SelectExplorableBody
    {
        get { return _SelectExplorableBody; }
        set { _SelectExplorableBody = value; }
    }
    #endregion

    protected override void WireCommands(Controller controller)
    {
        // If the controller is not a SelectionSystemControllerBase, the cast yields null and
        // creating the first command throws.
        var controllerActual = controller as SelectionSystemControllerBase;
        Reset = new CommandWithSender<SelectionSystemViewModel>(this, controllerActual.Reset);
        SelectStellarSystem = new CommandWithSenderAndArgument<SelectionSystemViewModel, StellarSystemViewModel>(this, controllerActual.SelectStellarSystem);
        SelectFleet = new CommandWithSenderAndArgument<SelectionSystemViewModel, FleetViewModel>(this, controllerActual.SelectFleet);
        SelectShip = new CommandWithSenderAndArgument<SelectionSystemViewModel, ShipViewModel>(this, controllerActual.SelectShip);
        SelectExplorableBody = new CommandWithSenderAndArgument<SelectionSystemViewModel, ExplorableBodyViewModel>(this, controllerActual.SelectExplorableBody);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        // The selected objects are written only on deep serialization; a shallow write stores no
        // part of the selection.
        if (stream.DeepSerialize) stream.SerializeObject("SelectedStellarSystem", SelectedStellarSystem);
        if (stream.DeepSerialize) stream.SerializeObject("SelectedExplorableBody", SelectedExplorableBody);
        if (stream.DeepSerialize) stream.SerializeObject("SelectedFleet", SelectedFleet);
        if (stream.DeepSerialize) stream.SerializeObject("SelectedShip", SelectedShip);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        // Loading goes through the setters, so a loaded fleet or ship is linked back to this
        // selection system, but no Select or Deselect command runs on load and several slots may
        // end up filled together.
        if (stream.DeepSerialize) SelectedStellarSystem = stream.DeserializeObject<StellarSystemViewModel>("SelectedStellarSystem");
        if (stream.DeepSerialize) SelectedExplorableBody = stream.DeserializeObject<ExplorableBodyViewModel>("SelectedExplorableBody");
        if (stream.DeepSerialize) SelectedFleet = stream.DeserializeObject<FleetViewModel>("SelectedFleet");
        if (stream.DeepSerialize) SelectedShip = stream.DeserializeObject<ShipViewModel>("SelectedShip");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_SelectedStellarSystemProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectedExplorableBodyProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectedFleetProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectedShipProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectionChangedProperty, false, false, false, true));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // ParameterType records what each command takes: nothing for Reset, and the selected
        // object's view model type for each Select command.
        list.Add(new ViewModelCommandInfo("Reset", Reset) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("SelectStellarSystem", SelectStellarSystem) { ParameterType = typeof(StellarSystemViewModel) });
        list.Add(new ViewModelCommandInfo("SelectFleet", SelectFleet) { ParameterType = typeof(FleetViewModel) });
        list.Add(new ViewModelCommandInfo("SelectShip", SelectShip) { ParameterType = typeof(ShipViewModel) });
        list.Add(new ViewModelCommandInfo("SelectExplorableBody", SelectExplorableBody) { ParameterType = typeof(ExplorableBodyViewModel) });
    }
}
