using System.Collections.Generic;

/// <summary>
/// A hull slot for support items; Type says which kind of support item fits it.
/// </summary>
public class ItemSlotViewModel : ItemSlotViewModelBase
{
    public ItemSlotViewModel(ItemSlotControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public ItemSlotViewModel()
    {
    }

    #region Properties

    public virtual P<SupportItemType> TypeProperty { get { return _TypeProperty; } }
    public virtual SupportItemType Type
    {
        get { return _TypeProperty.Value; }
        set { _TypeProperty.Value = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }

    /// <summary>
    /// Type is stored as an int, after the slot's name and item written by the base.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeInt("Type", (int)Type);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        Type = (SupportItemType)stream.DeserializeInt("Type");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_TypeProperty, false, false, true, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}
