/*
 * Holds the player's base model and keeps parent links in step: a fleet set on it points back to
 * the base, and the game root set on it reaches every quest already listed and each one added
 * later through the collection-change handler. The fleet and the quests are saved and loaded only
 * on deep serialization.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's home base: the fleet docked there and the quests it offers.
/// </summary>
public class PlayerBaseViewModel : PlayerBaseViewModelBase
{
    /// <summary>
    /// Backing field of ParentGameRootManager; Write and Read leave it out.
    /// </summary>
    GameRootManagerViewModel _ParentGameRootManager;

    public PlayerBaseViewModel(PlayerBaseControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public PlayerBaseViewModel()
    {
    }

    #region Properties
    public virtual P<FleetViewModel> PlayerFleetProperty { get { return _PlayerFleetProperty; } }

    public virtual FleetViewModel PlayerFleet
    {
        get { return _PlayerFleetProperty.Value; }
        // A null fleet is stored without touching any back-link, so the previous fleet keeps its
        // ParentPlayerBase.
        set { _PlayerFleetProperty.Value = value; if (value != null) value.ParentPlayerBase = this; }
    }

    public virtual ModelCollection<QuestViewModel> Quests { get { return _QuestsProperty; } }
    #endregion

    #region Parents
    /// <summary>
    /// The game root is handed on to every quest of the base, now and when added later.
    /// </summary>
    public virtual GameRootManagerViewModel ParentGameRootManager
    {
        get { return _ParentGameRootManager; }
        set
        {
            _ParentGameRootManager = value;
            foreach (var quest in Quests) quest.ParentGameRootManager = value;
        }
    }
    #endregion

    protected override void WireCommands(Controller controller)
    {
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        if (stream.DeepSerialize) stream.SerializeObject("PlayerFleet", PlayerFleet);
        if (stream.DeepSerialize) stream.SerializeArray("Quests", Quests);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        if (stream.DeepSerialize) PlayerFleet = stream.DeserializeObject<FleetViewModel>("PlayerFleet");
        if (stream.DeepSerialize)
        {
            // Clearing first makes a load replace the quests rather than append to them.
            Quests.Clear();
            Quests.AddRange(stream.DeserializeObjectArray<QuestViewModel>("Quests"));
        }
    }

    public override void Unbind()
    {
        base.Unbind();
        // Detaches the handler that hands the game root to newly added quests.
        _QuestsProperty.CollectionChanged -= QuestsCollectionChanged;
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // The first flag is set on both entries, which hold view models, and the second only on
        // the collection.
        list.Add(new ViewModelPropertyInfo(_PlayerFleetProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_QuestsProperty, true, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }

    protected override void QuestsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // Removals and resets carry no new items, so only added quests are touched, and OfType
        // skips any item that is not a QuestViewModel.
        if (args.NewItems == null) return;
        foreach (var item in args.NewItems.OfType<QuestViewModel>()) item.ParentGameRootManager = ParentGameRootManager;
    }
}
