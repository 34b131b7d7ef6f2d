/// <summary>
/// Holds at most one selection: selecting something deselects whatever was selected before.
/// </summary>
public class SelectionSystemController : SelectionSystemControllerBase
{
    /// <summary>
    /// Adds no setup of its own.
    /// </summary>
    public override void InitializeSelectionSystem(SelectionSystemViewModel selectionSystem)
    {
    }

    public override void Reset(SelectionSystemViewModel selectionSystem)
    {
        base.Reset(selectionSystem);
        // Reset ends with nothing selected: every filled slot is emptied and its object receives
        // Deselect.
        ClearSelection(selectionSystem);
    }

    public override void SelectStellarSystem(SelectionSystemViewModel selectionSystem, StellarSystemViewModel arg)
    {
        base.SelectStellarSystem(selectionSystem, arg);
        // Clearing first leaves at most one slot filled across all four types, so selecting a
        // fleet while a ship is selected deselects the ship. Reselecting the current object
        // deselects it and then selects it again.
        ClearSelection(selectionSystem);
        selectionSystem.SelectedStellarSystem = arg;
        // arg must not be null, since its Controller is used; Select runs only after the slot
        // already holds arg.
        arg.Controller.ExecuteCommand(arg.Select);
    }

    public override void SelectExplorableBody(SelectionSystemViewModel selectionSystem, ExplorableBodyViewModel arg)
    {
        base.SelectExplorableBody(selectionSystem, arg);
        ClearSelection(selectionSystem);
        selectionSystem.SelectedExplorableBody = arg;
        arg.Controller.ExecuteCommand(arg.Select);
    }

    public override void SelectFleet(SelectionSystemViewModel selectionSystem, FleetViewModel arg)
    {
        base.SelectFleet(selectionSystem, arg);
        ClearSelection(selectionSystem);
        selectionSystem.SelectedFleet = arg;
        arg.Controller.ExecuteCommand(arg.Select);
    }

    public override void SelectShip(SelectionSystemViewModel selectionSystem, ShipViewModel arg)
    {
        base.SelectShip(selectionSystem, arg);
        ClearSelection(selectionSystem);
        selectionSystem.SelectedShip = arg;
        arg.Controller.ExecuteCommand(arg.Select);
    }

    private void ClearSelection(SelectionSystemViewModel selectionSystem)
    {
        // All four slots are read first and emptied before any Deselect runs, so a Deselect
        // handler already sees an empty selection.
        var system = selectionSystem.SelectedStellarSystem;
        var body = selectionSystem.SelectedExplorableBody;
        var fleet = selectionSystem.SelectedFleet;
        var ship = selectionSystem.SelectedShip;

        selectionSystem.SelectedStellarSystem = null;
        selectionSystem.SelectedExplorableBody = null;
        selectionSystem.SelectedFleet = null;
        selectionSystem.SelectedShip = null;

        // Each slot is checked on its own, so several filled slots, as a deep Read can leave, are
        // all cleared and deselected.
        if (system != null) system.Controller.ExecuteCommand(system.Deselect);
        if (body != null) body.Controller.ExecuteCommand(body.Deselect);
        if (fleet != null) fleet.Controller.ExecuteCommand(fleet.Deselect);
        if (ship != null) ship.Controller.ExecuteCommand(ship.Deselect);
    }
}
