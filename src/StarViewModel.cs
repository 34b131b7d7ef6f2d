/*
 * Star view model that adds nothing of its own: command wiring, Write, Read, Unbind and the
 * property and command lists each only call the base class, so a star binds and serializes exactly
 * like its base view model. Any new star state needs matching Write and Read entries here.
 */
using System.Collections.Generic;

/// <summary>
/// The star at the centre of a stellar system; every property comes from ExplorableBodyViewModel.
/// </summary>
public class StarViewModel : StarViewModelBase
{
    public StarViewModel(StarControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public StarViewModel()
    {
    }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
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
    }
}
