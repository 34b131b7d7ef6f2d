/*
 * Adds a type and a fleet-wide flag to an item view model, plus a NextStep command routed to a
 * SupportItemControllerBase. Write and Read append both values after the base item's data in the
 * same order. WireCommands extends the base wiring rather than replacing it.
 */
using System.Collections.Generic;

/// <summary>
/// A support item (shield, engine, crew or simple module) for a ship's item slots; a Global item's
/// influence counts for the whole fleet.
/// </summary>
public class SupportItemViewModel : SupportItemViewModelBase
{
    public SupportItemViewModel(SupportItemControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public SupportItemViewModel()
    {
    }

    #region Properties

    public virtual P<SupportItemType> TypeProperty { get { return _TypeProperty; } }
    public virtual SupportItemType Type
    {
        get { return _TypeProperty.Value; }
        set { _TypeProperty.Value = value; }
    }
    public virtual P<bool> GlobalProperty { get { return _GlobalProperty; } }
    public virtual bool Global
    {
        get { return _GlobalProperty.Value; }
        set { _GlobalProperty.Value = value; }
    }

    #endregion

    #region Commands

    public virtual CommandWithSender<SupportItemViewModel> NextStep
    {
        get { return _NextStep; }
        set { _NextStep = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        // Calling base first keeps the item commands wired before NextStep is added.
        base.WireCommands(controller);
        // The controller must be a SupportItemControllerBase. Otherwise the as-cast gives null,
        // and reading NextStep from it throws.
        var supportItemController = controller as SupportItemControllerBase;
        NextStep = new CommandWithSender<SupportItemViewModel>(this, supportItemController.NextStep);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        // The enum is stored as its int value, so renumbering SupportItemType members changes what
        // saved data means.
        stream.SerializeInt("Type", (int)Type);
        stream.SerializeBool("Global", Global);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        // The cast accepts any int, including one that no SupportItemType member defines.
        Type = (SupportItemType)stream.DeserializeInt("Type");
        Global = stream.DeserializeBool("Global");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_TypeProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_GlobalProperty, false, false, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // typeof(void) marks NextStep as taking no argument besides its sender.
        list.Add(new ViewModelCommandInfo("NextStep", NextStep) { ParameterType = typeof(void) });
    }
}
