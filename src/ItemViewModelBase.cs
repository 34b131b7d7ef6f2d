/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class ItemViewModelBase : ViewModel {
    public P<System.String> _PrefabNameProperty;
    public P<ShipSlotViewModel> _SlotIdProperty;
    public P<System.String> _NameKeyProperty;
    public P<System.Int32> _LevelProperty;
    public P<Rarity> _RarityProperty;
    public ModelCollection<ItemEffect> _StatsProperty;
    public ModelCollection<ItemEffectModifier> _InfluenceProperty;
    public ModelCollection<ItemEffect> _CraftingPriceProperty;
    protected CommandWithSenderAndArgument<ItemViewModel, ShipSlotViewModel> _Attach;
    protected CommandWithSenderAndArgument<ItemViewModel, ShipSlotViewModel> _Detach;
    protected CommandWithSender<ItemViewModel> _LevelUp;
    protected CommandWithSender<ItemViewModel> _Activate;
    protected CommandWithSenderAndArgument<ItemViewModel, FleetViewModel> _ConstructItem;
    protected CommandWithSenderAndArgument<ItemViewModel, Rarity> _Rarify;
    
    public ItemViewModelBase(ItemControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public ItemViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _PrefabNameProperty = new P<System.String>(this, "PrefabName");
        _SlotIdProperty = new P<ShipSlotViewModel>(this, "SlotId");
        _NameKeyProperty = new P<System.String>(this, "NameKey");
        _LevelProperty = new P<System.Int32>(this, "Level");
        _RarityProperty = new P<Rarity>(this, "Rarity");
        _StatsProperty = new ModelCollection<ItemEffect>(this, "Stats");
        _InfluenceProperty = new ModelCollection<ItemEffectModifier>(this, "Influence");
        _CraftingPriceProperty = new ModelCollection<ItemEffect>(this, "CraftingPrice");
    }
}
