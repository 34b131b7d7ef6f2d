/*
 * Adds the InitializeFromXml command to the item catalogue view model. WireCommands binds it to
 * the controller's handler with this view model as sender, and FillCommands lists it after the
 * base's commands. Serialization, unbinding and property listing defer to the base.
 */
using System.Collections.Generic;

/// <summary>
/// Scene-wide view model of the item catalogue, which its controller reads from XML.
/// </summary>
public class InventoryManagerViewModel : InventoryManagerViewModelBase
{
    public InventoryManagerViewModel(InventoryManagerControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public InventoryManagerViewModel()
    {
    }

    #region Commands
    public virtual CommandWithSender<InventoryManagerViewModel> InitializeFromXml
    {
        get { return _InitializeFromXml; }
        set { _InitializeFromXml = value; }
    }
    #endregion

    protected override void WireCommands(Controller controller)
    {
        var controllerActual = controller as InventoryManagerControllerBase;
        // The controller must be an InventoryManagerControllerBase: otherwise the as cast yields
        // null and reading InitializeFromXml from it throws.
        InitializeFromXml = new CommandWithSender<InventoryManagerViewModel>(this, controllerActual.InitializeFromXml);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // ParameterType void marks a command that takes no argument beyond its sender.
        list.Add(new ViewModelCommandInfo("InitializeFromXml", InitializeFromXml) { ParameterType = typeof(void) });
    }
}
