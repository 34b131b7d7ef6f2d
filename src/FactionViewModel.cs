/*
 * Adds a faction's NameKey, SkinId and Player flag to the base model and writes them as an int, an
 * int and a bool on every save. The UsedShipsIds list is saved and loaded only on deep
 * serialization, through AdditionalWrite and AdditionalRead. The model has no commands and keeps a
 * single parent link to a fleet.
 */
using System.Collections.Generic;

/// <summary>
/// One faction: its name, its colour and icon index (SkinId), whether the player leads it, and
/// the prebuilt ships it may field.
/// </summary>
public class FactionViewModel : FactionViewModelBase
{
    /// <summary>
    /// Set only through ParentFleet and never serialized, so a loaded faction has no parent fleet
    /// until other code assigns one.
    /// </summary>
    FleetViewModel _ParentFleet;

    public FactionViewModel(FactionControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public FactionViewModel()
    {
    }

    public override void AdditionalWrite(ISerializerStream stream)
    {
        base.AdditionalWrite(stream);
        // The ids go out through StringBoxerHelper.wrap here and come back in AdditionalRead by
        // unwrapping a StringBoxerHelper array, in the same deep-only branch.
        if (stream.DeepSerialize) stream.SerializeArray("UsedShipsIds", StringBoxerHelper.wrap(UsedShipsIds));
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);
        if (stream.DeepSerialize)
        {
            // Cleared first, so a deep load replaces the list instead of appending to the ids
            // already held.
            UsedShipsIds.Clear();
            UsedShipsIds.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("UsedShipsIds")));
        }
    }

    #region Properties
    public virtual P<FactionNameEnum> NameKeyProperty { get { return _NameKeyProperty; } }

    public virtual FactionNameEnum NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }

    public virtual P<int> SkinIdProperty { get { return _SkinIdProperty; } }

    public virtual int SkinId
    {
        get { return _SkinIdProperty.Value; }
        set { _SkinIdProperty.Value = value; }
    }

    public virtual P<bool> PlayerProperty { get { return _PlayerProperty; } }

    public virtual bool Player
    {
        get { return _PlayerProperty.Value; }
        set { _PlayerProperty.Value = value; }
    }

    public virtual ModelCollection<string> UsedShipsIds { get { return _UsedShipsIdsProperty; } }
    #endregion

    #region Parents
    public virtual FleetViewModel ParentFleet
    {
        get { return _ParentFleet; }
        set { _ParentFleet = value; }
    }
    #endregion

    /// <summary>
    /// No commands are wired; FactionControllerBase declares no handlers for them.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
    }

    /// <summary>
    /// NameKey is stored as its numeric value, like the other enums.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeInt("NameKey", (int)NameKey);
        stream.SerializeInt("SkinId", SkinId);
        stream.SerializeBool("Player", Player);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        NameKey = (FactionNameEnum)stream.DeserializeInt("NameKey");
        SkinId = stream.DeserializeInt("SkinId");
        Player = stream.DeserializeBool("Player");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // NameKey carries the same flag pattern as the enum properties of the other models.
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_SkinIdProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PlayerProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_UsedShipsIdsProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}
