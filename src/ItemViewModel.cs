/*
 * Item model for ships. It derives crafting and dismantle costs from per-resource base prices and
 * the item's level. It finds the fleet or ship holding the item through the ParentShipSlot, hull,
 * ship and fleet chain, and builds a sort key from cost and location. The generated half exposes
 * observable properties and binds each command to the matching ItemControllerBase method with this
 * item as sender. It also reads and writes the scalar fields, while the Stats, Influence and
 * CraftingPrice collections and the SlotId reference travel only in deep serialization.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;



public partial class ItemViewModel : ItemViewModelBase {

	public ItemViewModel(ItemControllerBase controller, bool initialize = true)
		: base(controller, initialize) {
	}


	public ItemViewModel()
	{
	}

	public FleetViewModel GetFleetOfItem() {
		// An item held directly by a fleet returns that fleet. Otherwise every link of the slot
		// chain must be set, since none is checked here; GetContainingFleet is the checked
		// variant.
		if (ParentFleet != null) return ParentFleet;
		return ParentShipSlot.ParentShipHull.ParentShip.ParentFleet;
	}

	/// <summary>
	/// Returns one entry each for METAL, CRYSTALS and ARTIFACTS, all priced at the current Level.
	/// </summary>
	public virtual List<ItemEffect> GetCraftingPrice(){
		List<ItemEffect> returnList = new List<ItemEffect> ();

		returnList.Add( new ItemEffect( EffectType.METAL, CalculateCraftingPrice(EffectType.METAL, Level)));
		returnList.Add( new ItemEffect( EffectType.CRYSTALS, CalculateCraftingPrice(EffectType.CRYSTALS, Level)));
		returnList.Add( new ItemEffect( EffectType.ARTIFACTS, CalculateCraftingPrice(EffectType.ARTIFACTS, Level)));

		return returnList;
	}
	public virtual List<ItemEffect> GetDismantlePrice(){
		List<ItemEffect> returnList = new List<ItemEffect> ();

		// Dismantling prices the level below the current one, so a level-0 item takes the level -1
		// branch and gets the raw base price.
		returnList.Add( new ItemEffect( EffectType.METAL, CalculateCraftingPrice(EffectType.METAL, Level - 1)));
		returnList.Add( new ItemEffect( EffectType.CRYSTALS, CalculateCraftingPrice(EffectType.CRYSTALS, Level - 1)));
		returnList.Add( new ItemEffect( EffectType.ARTIFACTS, CalculateCraftingPrice(EffectType.ARTIFACTS, Level - 1)));

		// Each refund is cut to 30%: a base price of 10 at level 0 yields 10 × 0.3 = 3.
		returnList.ForEach( value => value.Power *= 0.3f);

		return returnList;
	}

	/// <summary>
	/// For level -1 the base price from CraftingPrice is returned unchanged. Otherwise the base is
	/// scaled by 2·(level+1) + 2^level, clamped at 0 and rounded. With a base of 10, level 0 gives
	/// 10 × (2 + 1) = 30 and level 2 gives 10 × (6 + 4) = 100.
	/// </summary>
	public virtual int CalculateCraftingPrice(EffectType type, int level){
		if(level == -1) return CraftingPrice.GetStatValueInt(type);
		return Mathf.RoundToInt (Mathf.Max (0, CraftingPrice.GetStatValueInt (type)*(2 * (level+1) + Mathf.Pow (2, level))));
	}


	/// <summary>
	/// Same lookup as GetFleetOfItem, but each link of the slot chain is checked, and null is
	/// returned when any link is missing.
	/// </summary>
	public FleetViewModel GetContainingFleet() {
		if (ParentFleet != null) return ParentFleet;
		if(ParentShipSlot != null && ParentShipSlot.ParentShipHull != null && ParentShipSlot.ParentShipHull.ParentShip != null && ParentShipSlot.ParentShipHull.ParentShip.ParentFleet != null)
			return this.ParentShipSlot.ParentShipHull.ParentShip.ParentFleet;
		
		return null;
	}

	/// <summary>
	/// Returns the ship the item is slotted into, or null when the slot, its hull or its ship is
	/// missing.
	/// </summary>
	public ShipViewModel GetContainingShip() {
		if(ParentShipSlot != null && ParentShipSlot.ParentShipHull != null && ParentShipSlot.ParentShipHull.ParentShip != null)
			return this.ParentShipSlot.ParentShipHull.ParentShip;
		
		return null;
	}

	public string NameKeyDescr
	{
		get 
		{ 
			return NameKey + "_DESC";
		}
	}

	/// <summary>
	/// Builds a sort key in which pricier items get smaller numbers. Cost weights metal ×1,
	/// crystals ×10 and artifacts ×100. A negative level adds 9,000,000, being in a fleet adds
	/// 4,000,000, and the total is subtracted from 90,000,000. For example, metal 30, crystals 20
	/// and artifacts 0 in a fleet give 30 + 200 + 4,000,000 = 4,000,230, so the key is 85,999,770.
	/// </summary>
	public int GetOrderNumber() {
		var cost =
			CalculateCraftingPrice(EffectType.METAL, this.Level) +
			CalculateCraftingPrice(EffectType.CRYSTALS, this.Level) * 10 +
			CalculateCraftingPrice(EffectType.ARTIFACTS, this.Level) * 100;
		
		if (this.Level < 0) {
			cost += 9000000;
		}
		
		if (this.GetContainingFleet() != null) {
			cost += 4000000;
		}
		
		return 90000000 - cost;
	}

	/// <summary>
	/// The three collections are written only in deep serialization, after the base class's data.
	/// </summary>
	public override void AdditionalWrite(ISerializerStream stream)
	{
		base.AdditionalWrite (stream);
		
		if (stream.DeepSerialize)
		{
			stream.SerializeArray<ItemEffect> ("Stats", this.Stats);
		}
		
		if (stream.DeepSerialize)
		{
			stream.SerializeArray<ItemEffectModifier> ("Influence", Influence);
		}
		
		if (stream.DeepSerialize)
		{
			stream.SerializeArray<ItemEffect> ("CraftingPrice", CraftingPrice);
		}
		
	}
	
	/// <summary>
	/// Each collection is cleared before it is refilled, so entries are replaced rather than
	/// appended; a shallow stream leaves the current contents as they are.
	/// </summary>
	public override void AdditionalRead(ISerializerStream stream)
	{
		base.AdditionalRead(stream);

		if (stream.DeepSerialize)
		{
			Stats.Clear();
			Stats.AddRange(stream.DeserializeObjectArray<ItemEffect>("Stats"));
		}
		
		if (stream.DeepSerialize)
		{
			Influence.Clear();
			Influence.AddRange(stream.DeserializeObjectArray<ItemEffectModifier>("Influence"));
		}
		
		if (stream.DeepSerialize)
		{
			CraftingPrice.Clear();
			CraftingPrice.AddRange(stream.DeserializeObjectArray<ItemEffect>("CraftingPrice"));
		}
		
	}
	
	public override string ToString ()
	{
		// Puts the name key, prefab name and level on one line, and the three collections, each
		// joined by spaces, on a second line.
		return string.Format ("{0} ({1}) lv.{2})\n Stats={3} - Influence={4} - CraftingPrice={5}", 
		                      NameKey, 
		                      PrefabName, 
		                      Level,
		                      string.Join (" ", Stats.Select (x => x.ToString()).ToArray()), 
		                      string.Join (" ", Influence.Select (x => x.ToString()).ToArray()), 
		                      string.Join (" ", CraftingPrice.Select (x => x.ToString()).ToArray())
		                      );
	}
}

public partial class ItemViewModel {
	
	/* properties */

	public virtual P<string> PrefabNameProperty
	{
		get { return _PrefabNameProperty; }
	}
	public virtual string PrefabName
	{
		get { return _PrefabNameProperty.Value; }
		set { _PrefabNameProperty.Value = value; }
	}
	public virtual P<ShipSlotViewModel> SlotIdProperty
	{
		get { return _SlotIdProperty; }
	}
	/// <summary>
	/// Gets or sets the slot identifier. and attaches item to slot
	/// </summary>
	/// <value>The slot identifier.</value>
	public virtual ShipSlotViewModel SlotId
	{
		get { return _SlotIdProperty.Value; }
		// Assigning a non-null slot also points that slot's ParentItem back at this item. Read
		// goes through this setter, so deserialized slots get the back-reference too.
		set { _SlotIdProperty.Value = value; if( value != null) value.ParentItem = this; }
	}
	public virtual P<string> NameKeyProperty
	{
		get { return _NameKeyProperty; }
	}
	public virtual string NameKey
	{
		get { return _NameKeyProperty.Value; }
		set { _NameKeyProperty.Value = value; }
	}
	public virtual P<int> LevelProperty
	{
		get { return _LevelProperty; }
	}
	public virtual int Level
	{
		get { return _LevelProperty.Value; }
		set { _LevelProperty.Value = value; }
	}
	public virtual P<Rarity> RarityProperty
	{
		get { return _RarityProperty; }
	}
	public virtual Rarity Rarity
	{
		get { return _RarityProperty.Value; }
		set { _RarityProperty.Value = value; }
	}
	public virtual ModelCollection<ItemEffect> Stats
	{
		get { return _StatsProperty; }
	}
	public virtual ModelCollection<ItemEffectModifier> Influence
	{
		get { return _InfluenceProperty; }
	}
	public virtual ModelCollection<ItemEffect> CraftingPrice
	{
		get { return _CraftingPriceProperty; }
	}
	
	
	/* commands */

	public virtual CommandWithSenderAndArgument<ItemViewModel, ShipSlotViewModel> Attach
	{
		get { return _Attach; }
		set { _Attach = value; }
	}
	
	public virtual CommandWithSenderAndArgument<ItemViewModel, ShipSlotViewModel> Detach
	{
		get { return _Detach; }
		set { _Detach = value; }
	}
	
	public virtual CommandWithSender<ItemViewModel> LevelUp
	{
		get { return _LevelUp; }
		set { _LevelUp = value; }
	}
	
	public virtual CommandWithSender<ItemViewModel> Activate
	{
		get { return _Activate; }
		set { _Activate = value; }
	}
	
	public virtual CommandWithSenderAndArgument<ItemViewModel, FleetViewModel> ConstructItem
	{
		get { return _ConstructItem; }
		set { _ConstructItem = value; }
	}
	
	public virtual CommandWithSenderAndArgument<ItemViewModel, Rarity> Rarify
	{
		get { return _Rarify; }
		set { _Rarify = value; }
	}
	
	
	/* fields */

	private FleetViewModel _ParentFleet;
	/// <summary>
	/// A plain back-reference to a fleet that holds the item directly; it is neither observable nor
	/// written by Write.
	/// </summary>
	public virtual FleetViewModel ParentFleet
	{
		get { return _ParentFleet; }
		set { _ParentFleet = value; }
	}
	private ShipSlotViewModel _ParentShipSlot;
	/// <summary>
	/// The slot the item sits in, which is the start of the chain that GetContainingShip and
	/// GetContainingFleet walk.
	/// </summary>
	public virtual ShipSlotViewModel ParentShipSlot
	{
		get { return _ParentShipSlot; }
		set { _ParentShipSlot = value; }
	}
	protected override void WireCommands(Controller controller)
	{
		// The cast uses as, so the controller must be an ItemControllerBase for the bindings below
		// to work.
		var typedController = (controller as ItemControllerBase);
		Attach = new CommandWithSenderAndArgument<ItemViewModel, ShipSlotViewModel>(this, typedController.Attach);
		Detach = new CommandWithSenderAndArgument<ItemViewModel, ShipSlotViewModel>(this, typedController.Detach);
		LevelUp = new CommandWithSender<ItemViewModel>(this, typedController.LevelUp);
		Activate = new CommandWithSender<ItemViewModel>(this, typedController.Activate);
		ConstructItem = new CommandWithSenderAndArgument<ItemViewModel, FleetViewModel>(this, typedController.ConstructItem);
		Rarify = new CommandWithSenderAndArgument<ItemViewModel, Rarity>(this, typedController.Rarify);
		
	}
	/// <summary>
	/// Field order matches Read. SlotId is included only in deep serialization, and Rarity is
	/// stored as its integer value.
	/// </summary>
	public override void Write(ISerializerStream stream)
	{
		base.Write(stream);
		stream.SerializeString("PrefabName", PrefabName);
		if (stream.DeepSerialize)
		stream.SerializeObject("SlotId", SlotId);
		stream.SerializeString("NameKey", NameKey);
		stream.SerializeInt("Level", Level);
		stream.SerializeInt("Rarity", (int)Rarity);

	}
	public override void Read(ISerializerStream stream)
	{
		base.Read(stream);
		PrefabName = stream.DeserializeString("PrefabName");
		if (stream.DeepSerialize)
		SlotId = stream.DeserializeObject<ShipSlotViewModel>("SlotId");
		NameKey = stream.DeserializeString("NameKey");
		Level = stream.DeserializeInt("Level");
		Rarity = (Rarity)stream.DeserializeInt("Rarity");

	}
	
	public override void Unbind()
	{
		base.Unbind();
		
		
	}

	protected override void FillProperties(List<ViewModelPropertyInfo> list)
	{
		base.FillProperties(list);
		list.Add(new ViewModelPropertyInfo(_PrefabNameProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_SlotIdProperty, true, false, false, false));
		list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_LevelProperty, false, false, false, false));
		list.Add(new ViewModelPropertyInfo(_RarityProperty, false, false, true, false));
		list.Add(new ViewModelPropertyInfo(_StatsProperty, false, true, false, false));
		list.Add(new ViewModelPropertyInfo(_InfluenceProperty, false, true, false, false));
		list.Add(new ViewModelPropertyInfo(_CraftingPriceProperty, false, true, false, false));
		
	}

	protected override void FillCommands (List<ViewModelCommandInfo> list)
	{
		base.FillCommands (list);
		list.Add (new ViewModelCommandInfo ("Attach", Attach) {ParameterType = typeof(ShipSlotViewModel)});
		list.Add (new ViewModelCommandInfo ("Detach", Detach) {ParameterType = typeof(ShipSlotViewModel)});
		// Commands that take no argument are registered with void as their parameter type.
		list.Add (new ViewModelCommandInfo ("LevelUp", LevelUp) {ParameterType = typeof(void)});
		list.Add (new ViewModelCommandInfo ("Activate", Activate) {ParameterType = typeof(void)});
		list.Add (new ViewModelCommandInfo ("ConstructItem", ConstructItem) {ParameterType = typeof(FleetViewModel)});
		list.Add (new ViewModelCommandInfo ("Rarify", Rarify) {ParameterType = typeof(Rarity)});
	}
}
