/*
 * Holds galaxy state for the view layer: two integer quest bounds kept in observable P<int>
 * properties, a collection of stellar system view models, a collection of wormholes, and two
 * commands that forward to a GalaxyControllerBase. Write and Read carry the quest bounds on every
 * pass but the systems only on deep serialization. AdditionalWrite and AdditionalRead do the same
 * for the wormholes. On read, each collection is cleared before it is refilled. Systems added to
 * the collection get this galaxy as their ParentGalaxy through the change handler, and Unbind
 * detaches that handler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using ProtoBuf;
using System.Linq;

#pragma warning disable 0618

public class GalaxyViewModel : GalaxyViewModelBase
{
    #region Parents
    /// <summary>
    /// Parent links are plain backing fields. Unlike the quest bounds, they raise no change
    /// notification and are not serialized here.
    /// </summary>
    GameRootManagerViewModel _ParentGameRootManager;
    public virtual GameRootManagerViewModel ParentGameRootManager
    {
        get { return _ParentGameRootManager; }
        set { _ParentGameRootManager = value; }
    }

    QuestViewModel _ParentQuest;
    public virtual QuestViewModel ParentQuest
    {
        get
        {
            return _ParentQuest;
        }
        set
        {
            _ParentQuest = value;
        }
    }
    #endregion

    public GalaxyViewModel()
    {
    }

    public GalaxyViewModel(GalaxyControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    /// <summary>
    /// Wormholes are written only on deep serialization. A shallow write leaves them out, and a
    /// shallow read leaves the current list as it is.
    /// </summary>
    public override void AdditionalWrite(ISerializerStream stream)
    {
        base.AdditionalWrite(stream);
        if ( stream.DeepSerialize ) stream.SerializeArray("Wormholes", Wormholes);
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);
        if ( stream.DeepSerialize )
        {
            // Clearing first makes the read replace the list. Without it, reading twice would
            // append a second copy of every wormhole.
            Wormholes.Clear();
            Wormholes.AddRange(stream.DeserializeObjectArray<Wormhole>("Wormholes"));
        }
    }

    #region Properties
    /// <summary>
    /// This P&lt;int&gt; wrapper is what FillProperties registers. QuestBegin and QuestEnd only
    /// read and write its Value.
    /// </summary>
    public virtual P<int> QuestBeginProperty {
        get {
            return _QuestBeginProperty;
        }
    }
    public virtual int QuestBegin
    {
        get
        {
            return _QuestBeginProperty.Value;
        }
        set
        {
            _QuestBeginProperty.Value = value;
        }
    }
    public virtual P<int> QuestEndProperty {
        get {
            return _QuestEndProperty;
        }
    }
    public virtual int QuestEnd
    {
        get
        {
            return _QuestEndProperty.Value;
        }
        set
        {
            _QuestEndProperty.Value = value;
        }
    }
    public virtual ModelCollection<StellarSystemViewModel> Systems {
        get {
            return _SystemsProperty;
        }
    }
    public virtual ModelCollection<Wormhole> Wormholes {
        get {
            return _WormholesProperty;
        }
    }
    #endregion

    #region Commands
    public virtual CommandWithSender<GalaxyViewModel> Generate
    {
        get
        {
            return _Generate;
        }
        set
        {
            _Generate = value;
        }
    }
    public virtual CommandWithSender<GalaxyViewModel> NextStep
    {
        get
        {
            return _NextStep;
        }
        set
        {
            _NextStep = value;
        }
    }
    #endregion

    /// <summary>
    /// The controller must be a GalaxyControllerBase. Otherwise the as-cast yields null, and
    /// reading its command methods throws NullReferenceException.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        var controllerActual = controller as GalaxyControllerBase;
        Generate = new CommandWithSender<GalaxyViewModel>(this, controllerActual.Generate);
        NextStep = new CommandWithSender<GalaxyViewModel>(this, controllerActual.NextStep);
    }

    public override void Write( ISerializerStream stream )
    {
        base.Write(stream);
        // Values are fetched by name, so the keys written here must match the ones Read looks up.
        stream.SerializeInt("QuestBegin", QuestBegin);
        stream.SerializeInt("QuestEnd", QuestEnd);
        if ( stream.DeepSerialize ) stream.SerializeArray("Systems", Systems);
    }

    public override void Read( ISerializerStream stream )
    {
        base.Read(stream);
        QuestBegin = stream.DeserializeInt( "QuestBegin" );
        QuestEnd = stream.DeserializeInt( "QuestEnd" );
        if ( stream.DeepSerialize )
        {
            // This is the same clear-then-add step as for wormholes, so deserialized systems
            // replace the current ones.
            Systems.Clear();
            Systems.AddRange(stream.DeserializeObjectArray<StellarSystemViewModel>("Systems"));
        }
    }

    public override void Unbind()
    {
        base.Unbind();
        _SystemsProperty.CollectionChanged -= SystemsCollectionChanged;
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_QuestBeginProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_QuestEndProperty, false, false, false, false));
        // Systems and Wormholes differ only in the first flag, which only Systems sets. The quest
        // bounds pass false for all four flags.
        list.Add(new ViewModelPropertyInfo(_SystemsProperty, true, true, false, false));
        list.Add(new ViewModelPropertyInfo(_WormholesProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // Both commands take only the sender, so each is registered with typeof(void) as its
        // parameter type.
        list.Add(new ViewModelCommandInfo("Generate", Generate) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("NextStep", NextStep) { ParameterType = typeof(void) });
    }

    protected override void SystemsCollectionChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs args )
    {
        // NewItems is non-null for Add and Replace notifications but not for Remove or Reset.
        if ( args.NewItems == null ) return;
        // OfType drops entries that are not a StellarSystemViewModel, including nulls. For an Add
        // of one system, that system's ParentGalaxy becomes this galaxy.
        foreach ( var item in args.NewItems.OfType<StellarSystemViewModel>() ) item.ParentGalaxy = this;
    }
}
