/*
 * Holds the data and commands for one ship hull: its name keys, prefab name, selection flag,
 * slots, stats, modifiers and crafting price, plus links to a parent fleet and ship. Commands are
 * built from the controller passed to WireCommands, and each one passes this hull as the sender.
 * Write and Read keep scalar values in the same keyed order, while collections are stored and
 * restored only when the stream asks for deep serialization. Slots added to the hull get a
 * back-reference to it through the collection-changed handler.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class ShipHullViewModel : ShipHullViewModelBase
{
    /// <summary>
    /// A plain field that Write, Read and FillProperties do not touch, so it is neither persisted
    /// nor registered here.
    /// </summary>
    public PowerMode RequestedPowerMode;

    /// <summary>
    /// Plain references set only through ParentFleet and ParentShip; they are not serialized.
    /// </summary>
    private FleetViewModel _ParentFleet;
    private ShipViewModel _ParentShip;

    public ShipHullViewModel(ShipHullControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public ShipHullViewModel()
    {
    }

    public string GetNameLocalized()
    {
        // Uses the build name when it is non-empty, otherwise the configuration name, and quotes
        // it after the localized hull name with a trailing space. For example, with an empty
        // BuildNameKey the result is the localized NameKey, then a space, then the localized
        // configuration name in quotes and a trailing space.
        return Localization.Get(NameKey) + " \"" + Localization.Get(!string.IsNullOrEmpty(this.BuildNameKey) ? this.BuildNameKey : this.ConfigurationNameKey) + "\" ";
    }

    public string GetNameLocalized2Rows()
    {
        // Same name choice as GetNameLocalized, but a newline separates the hull name from the
        // quoted build or configuration name.
        return Localization.Get(NameKey) + "\n" + "\"" + Localization.Get(!string.IsNullOrEmpty(this.BuildNameKey) ? this.BuildNameKey : this.ConfigurationNameKey) + " \"";
    }

    public List<ItemEffect> GetDismantlePrice()
    {
        // Each entry keeps its type and order, and its power is scaled to 85 percent, so a power
        // of 100 becomes 85. The result is a new list, so CraftingPrice itself is unchanged, and
        // an empty price gives an empty list.
        return this.CraftingPrice.Select(effect => new ItemEffect(effect.Type, effect.Power * 0.85f)).ToList();
    }

    public override void AdditionalWrite(ISerializerStream stream)
    {
        // The base data goes first, and the keys "Stats", "Modifiers" and "CraftingPrice" must
        // match those that AdditionalRead looks up.
        base.AdditionalWrite(stream);
        if (stream.DeepSerialize) stream.SerializeArray("Stats", this.Stats);
        if (stream.DeepSerialize) stream.SerializeArray("Modifiers", this.Modifiers);
        if (stream.DeepSerialize) stream.SerializeArray("CraftingPrice", this.CraftingPrice);
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);
        if (stream.DeepSerialize)
        {
            // Clearing before AddRange makes the stored items replace the current contents instead
            // of being appended to them.
            this.Stats.Clear();
            this.Stats.AddRange(stream.DeserializeObjectArray<ItemEffect>("Stats"));
        }
        if (stream.DeepSerialize)
        {
            this.Modifiers.Clear();
            this.Modifiers.AddRange(stream.DeserializeObjectArray<ItemEffectModifier>("Modifiers"));
        }
        if (stream.DeepSerialize)
        {
            this.CraftingPrice.Clear();
            this.CraftingPrice.AddRange(stream.DeserializeObjectArray<ItemEffect>("CraftingPrice"));
        }
    }

    #region Properties

    public virtual P<string> NameKeyProperty
    {
        get { return _NameKeyProperty; }
    }

    public virtual string NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }

    public virtual P<string> PrefabNameProperty
    {
        get { return _PrefabNameProperty; }
    }

    public virtual string PrefabName
    {
        get { return _PrefabNameProperty.Value; }
        set { _PrefabNameProperty.Value = value; }
    }

    public virtual P<bool> SelectedProperty
    {
        get { return _SelectedProperty; }
    }

    public virtual bool Selected
    {
        get { return _SelectedProperty.Value; }
        set { _SelectedProperty.Value = value; }
    }

    public virtual P<string> ConfigurationNameKeyProperty
    {
        get { return _ConfigurationNameKeyProperty; }
    }

    public virtual string ConfigurationNameKey
    {
        get { return _ConfigurationNameKeyProperty.Value; }
        set { _ConfigurationNameKeyProperty.Value = value; }
    }

    public virtual P<string> BuildNameKeyProperty
    {
        get { return _BuildNameKeyProperty; }
    }

    public virtual string BuildNameKey
    {
        get { return _BuildNameKeyProperty.Value; }
        set { _BuildNameKeyProperty.Value = value; }
    }

    public virtual ModelCollection<ShipSlotViewModel> Slots
    {
        get { return _SlotsProperty; }
    }

    public virtual ModelCollection<ItemEffect> Stats
    {
        get { return _StatsProperty; }
    }

    public virtual ModelCollection<ItemEffectModifier> Modifiers
    {
        get { return _ModifiersProperty; }
    }

    public virtual ModelCollection<ItemEffect> CraftingPrice
    {
        get { return _CraftingPriceProperty; }
    }

    public virtual CommandWithSender<ShipHullViewModel> Select
    {
        get { return _Select; }
        set { _Select = value; }
    }

    public virtual CommandWithSender<ShipHullViewModel> Deselect
    {
        get { return _Deselect; }
        set { _Deselect = value; }
    }

    public virtual CommandWithSenderAndArgument<ShipHullViewModel, FleetViewModel> CreateForFleet
    {
        get { return _CreateForFleet; }
        set { _CreateForFleet = value; }
    }

    public virtual FleetViewModel ParentFleet
    {
        get { return _ParentFleet; }
        set { _ParentFleet = value; }
    }
    public virtual ShipViewModel ParentShip
    {
        get { return _ParentShip; }
        set { _ParentShip = value; }
    }
    #endregion

    protected override void WireCommands(Controller controller)
    {
        // Expects the controller to be a ShipHullControllerBase; the handlers below are taken from
        // that cast result.
        ShipHullControllerBase castedController = (controller as ShipHullControllerBase);
        // Binding this hull as sender means the controller's Select handler receives this view
        // model when the command runs.
        Select = new CommandWithSender<ShipHullViewModel>(this, castedController.Select);
        Deselect = new CommandWithSender<ShipHullViewModel>(this, castedController.Deselect);
        CreateForFleet = new CommandWithSenderAndArgument<ShipHullViewModel, FleetViewModel>(this, castedController.CreateForFleet);
    }

    #region Serialization

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        // Each key here must match the key that Read uses. Slots are written only under deep
        // serialization, so a shallow stream carries just the scalar values.
        stream.SerializeString("NameKey", NameKey);
        stream.SerializeString("PrefabName", PrefabName);
        stream.SerializeBool("Selected", Selected);
        stream.SerializeString("ConfigurationNameKey", ConfigurationNameKey);
        stream.SerializeString("BuildNameKey", BuildNameKey);
        if (stream.DeepSerialize) stream.SerializeArray("Slots", Slots);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        NameKey = stream.DeserializeString("NameKey");
        PrefabName = stream.DeserializeString("PrefabName");
        Selected = stream.DeserializeBool("Selected");
        ConfigurationNameKey = stream.DeserializeString("ConfigurationNameKey");
        BuildNameKey = stream.DeserializeString("BuildNameKey");
        if (stream.DeepSerialize)
        {
            // As in AdditionalRead, existing slots are dropped so the stream's array becomes the
            // whole collection.
            Slots.Clear();
            Slots.AddRange(stream.DeserializeObjectArray<ShipSlotViewModel>("Slots"));
        }
    }
    #endregion

    public override void Unbind()
    {
        base.Unbind();
        // Detaches the slot handler after the base unbind, so later changes to the collection no
        // longer call SlotsCollectionChanged on this instance.
        _SlotsProperty.CollectionChanged -= SlotsCollectionChanged;
    }

    #region Helper methods

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PrefabNameProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ConfigurationNameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_BuildNameKeyProperty, false, false, false, false));
        // Slots is the only entry here with the first flag set; the other three collections set
        // only the second flag.
        list.Add(new ViewModelPropertyInfo(_SlotsProperty, true, true, false, false));
        list.Add(new ViewModelPropertyInfo(_StatsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_ModifiersProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_CraftingPriceProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // Select and Deselect carry only the sender, so their parameter type is void, while
        // CreateForFleet declares FleetViewModel to match its argument.
        list.Add(new ViewModelCommandInfo("Select", Select) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Deselect", Deselect) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("CreateForFleet", CreateForFleet) { ParameterType = typeof(FleetViewModel) });
    }
    protected override void SlotsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // A change with no new items, such as a removal, returns early, so removed slots keep
        // their ParentShipHull. Items that are not ShipSlotViewModel are skipped by OfType.
        if (args.NewItems == null) return;
        foreach (var item in args.NewItems.OfType<ShipSlotViewModel>())
            item.ParentShipHull = this;
    }

    #endregion
}
