/*
 * Models a planet building from its level, name key, planet, price, fleet modifiers and required
 * resources. From these it derives monthly and daily production, upgrade and dismantle costs, and
 * the fleet modifiers the building grants. Production and modifiers scale with GetEffectiveness,
 * which reads the owner fleet's planet-production stat, so Planet and its FleetOwner must be set
 * before those methods run. Serialization always writes the level and name key, and writes the
 * planet, price, modifiers and needed resources only on deep streams. The upgrade and month-end
 * commands are bound to the controller in WireCommands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlanetaryBuildingViewModel : PlanetaryBuildingViewModelBase
{
    public PlanetaryBuildingViewModel(PlanetaryBuildingControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }
    public PlanetaryBuildingViewModel()
    {
    }

    /// <summary>
    /// NameKey is used directly as the localization key, and the description uses the same key with
    /// "_DESC" appended.
    /// </summary>
    public string GetLocalizedName()
    {
        return Localization.Get(NameKey);
    }

    public string GetLocalizedDescription()
    {
        return Localization.Get(NameKey + "_DESC");
    }

    /// <summary>
    /// Production happens only when the planet's main resource is listed in NeededResource and the
    /// owner fleet is not overpopulated; otherwise the result is zero of the same type. Below the
    /// blockade level the full rate applies, between the blockade and captured levels one fifth of
    /// it, and above that zero. For example, power 100 with effectiveness 0.4 gives 40 normally and
    /// 8 under blockade.
    /// </summary>
    public virtual ItemEffect GetGain()
    {
        if (NeededResource.Contains(Planet.MainResource.Type.Name) && !Planet.FleetOwner.IsOverpopulated)
        {
            if (Planet.DangerLevel < Consts.PLANET_BLOCKADE_LEVEL)
                return new ItemEffect(Planet.MainResource.Type, Planet.MainResource.Power * GetEffectiveness());
    		if(Planet.DangerLevel < Consts.PLANET_CAPTURED_LEVEL)
    			return new ItemEffect(Planet.MainResource.Type, Planet.MainResource.Power * GetEffectiveness() * 0.2f);
    		return new ItemEffect(Planet.MainResource.Type, 0);
        }
        return new ItemEffect(Planet.MainResource.Type, 0);
    }

    /// <summary>
    /// Divides the monthly gain by 30, so 30 per month becomes 1 per day; GetGain builds a new
    /// ItemEffect each call, so this division does not alter the planet's resource.
    /// </summary>
    public virtual ItemEffect GetGainPerDay()
    {
        ItemEffect effect = GetGain();
        effect.Power = effect.Power / 30;
        return effect;
    }

    /// <summary>
    /// Gives the cost at the current level, with one entry per resource in the fixed order metal,
    /// crystals, artifacts.
    /// </summary>
    public virtual List<ItemEffect> GetCraftingPrice()
    {
        var price = new List<ItemEffect>();
        price.Add(new ItemEffect(EffectType.METAL, CalculateCraftingPrice(EffectType.METAL, Level)));
        price.Add(new ItemEffect(EffectType.CRYSTALS, CalculateCraftingPrice(EffectType.CRYSTALS, Level)));
        price.Add(new ItemEffect(EffectType.ARTIFACTS, CalculateCraftingPrice(EffectType.ARTIFACTS, Level)));
        return price;
    }

    /// <summary>
    /// The refund is one fifth of the price for the previous level; at Level 0 this asks for level
    /// -1, which CalculateCraftingPrice answers with the base price, so a level-0 building returns
    /// 20% of Price.
    /// </summary>
    public virtual List<ItemEffect> GetDismantlePrice()
    {
        var refund = new List<ItemEffect>();
        refund.Add(new ItemEffect(EffectType.METAL, CalculateCraftingPrice(EffectType.METAL, Level - 1)));
        refund.Add(new ItemEffect(EffectType.CRYSTALS, CalculateCraftingPrice(EffectType.CRYSTALS, Level - 1)));
        refund.Add(new ItemEffect(EffectType.ARTIFACTS, CalculateCraftingPrice(EffectType.ARTIFACTS, Level - 1)));
        refund.ForEach(value => value.Power *= 0.2f);
        return refund;
    }

    /// <summary>
    /// Caches the computed modifiers and rebuilds them only when the cache is null or reset is
    /// true, so later changes to level, rarity or fleet production show only after a reset call.
    /// </summary>
    private List<ItemEffectModifier> _actualModifiers;
    public List<ItemEffectModifier> GetActualModifiers(bool reset = false)
    {
        // When there is no owner or the owner is overpopulated, a fresh empty list is returned and
        // the cache is left as it was.
        if (Planet.FleetOwner == null || Planet.FleetOwner.IsOverpopulated)
            return new List<ItemEffectModifier>();

        if (_actualModifiers == null || reset)
        {
            var mult = 1f;
            // Sets the rarity multiplier: common 1, uncommon 1.2, rare 2 and legendary 4; any
            // other value keeps 1.
            switch (Planet.Rareness)
            {
                case Rarity.COMMON:
                    break;
                case Rarity.UNCOMMON:
                    mult = 1.2f;
                    break;
                case Rarity.RARE:
                    mult = 2f;
                    break;
                case Rarity.LEGENDARY:
                    mult = 4;
                    break;
            }

            _actualModifiers = FleetEffects.Select(mod => new ItemEffectModifier(mod.Type.Name, mod.Power * GetEffectiveness() * mult, mod.InfluenceType)).ToList();
        }
        return _actualModifiers;
    }

    /// <summary>
    /// Level -1 returns the base price unchanged. Otherwise the result is base × (2(level+1) +
    /// 2^level), so a base of 100 gives 300 at level 0, 600 at level 1 and 1000 at level 2; Max
    /// clamps negative results to 0.
    /// </summary>
    public virtual int CalculateCraftingPrice(EffectType type, int level)
    {
        if (level == -1)
            return Price.GetStatValueInt(type);
        return Mathf.RoundToInt(Mathf.Max(0f, Price.GetStatValueInt(type) * (2 * (level + 1) + 1 * Mathf.Pow(2, level))));
    }

    /// <summary>
    /// Multiplies the fleet's FLEET_PLANETS_PRODUCTION stat by a per-level factor of 0.1, 0.2, 0.4,
    /// 0.65 or 1.0 for levels 0 to 4, and returns 0 for any other level.
    /// </summary>
    public float GetEffectiveness()
    {
        float effect = Planet.FleetOwner.Stats.GetStatValue(EffectType.FLEET_PLANETS_PRODUCTION);
        if (Level == 0)
            return 0.1f * effect;
        if (Level == 1)
            return 0.2f * effect;
        if (Level == 2)
            return 0.4f * effect;
        if (Level == 3)
            return 0.65f * effect;
        if (Level == 4)
            return 1.0f * effect;
        return 0;
    }

    public string GetLevelString()
    {
        switch (Level)
        {
            case 0:
                return Localization.Get("LABEL_LEVEL") + " I";
            case 1:
                return Localization.Get("LABEL_LEVEL") + " II";
            case 2:
                return Localization.Get("LABEL_LEVEL") + " III";
            case 3:
                return Localization.Get("LABEL_LEVEL") + " IV";
            case 4:
                return Localization.Get("LABEL_LEVEL") + " V";
            default :
                return string.Empty;
        }
    }

    #region Serialization

    /// <summary>
    /// The collections are written only for deep serialization, and NeededResource is stored as
    /// enum names wrapped through StringBoxerHelper.
    /// </summary>
    public override void AdditionalWrite(ISerializerStream stream)
    {
        base.AdditionalWrite(stream);

        if (stream.DeepSerialize)
			stream.SerializeArray("FleetEffects", FleetEffects);

        if (stream.DeepSerialize)
			stream.SerializeArray("Price", Price);

		if (stream.DeepSerialize)
            stream.SerializeArray("NeededResource", StringBoxerHelper.wrap(NeededResource.Select(res => res.ToString())));
        
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);

        // Each collection is cleared before it is refilled, so a read replaces the contents
        // instead of appending; resource names are parsed back with Enum.Parse, which throws on a
        // name that is not in EffectType.
        if (stream.DeepSerialize)
        {
            FleetEffects.Clear();
            FleetEffects.AddRange(stream.DeserializeObjectArray<ItemEffectModifier>("FleetEffects"));
        }

        if (stream.DeepSerialize)
        {
            Price.Clear();
            Price.AddRange(stream.DeserializeObjectArray<ItemEffect>("Price"));
        }

        if (stream.DeepSerialize)
        {
            NeededResource.Clear();
            NeededResource.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("NeededResource")).Select(resText => (EffectType)System.Enum.Parse(typeof(EffectType), resText)).ToList());
        }
    }

    #endregion

    #region Entity properties

    private ExplorableBodyViewModel _ParentExplorableBody;
    private FleetViewModel _ParentFleet;

    public virtual P<int> LevelProperty { get { return _LevelProperty; } }
    public virtual int Level
    {
        get { return _LevelProperty.Value; }
        set { _LevelProperty.Value = value; }
    }
    public virtual P<string> NameKeyProperty { get { return _NameKeyProperty; } }
    public virtual string NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }
    public virtual P<ExplorableBodyViewModel> PlanetProperty { get { return _PlanetProperty; } }
    public virtual ExplorableBodyViewModel Planet
    {
        get { return _PlanetProperty.Value; }
        // Besides storing the planet, the setter points the new planet back at this building; a
        // null value changes only this side of the link.
        set
        {
            _PlanetProperty.Value = value;
			if(value != null)
				value.ParentPlanetaryBuilding = this;
        }
    }
    public virtual ModelCollection<ItemEffect> Price { get { return _PriceProperty; } }
    public virtual ModelCollection<ItemEffectModifier> FleetEffects { get { return _FleetEffectsProperty; } }
    public virtual ModelCollection<EffectType> NeededResource { get { return _NeededResourceProperty; } }

    public virtual ExplorableBodyViewModel ParentExplorableBody
    {
        get { return _ParentExplorableBody; }
        set { _ParentExplorableBody = value; }
    }
    public virtual FleetViewModel ParentFleet
    {
        get { return _ParentFleet; }
        set { _ParentFleet = value; }
    }

    #endregion



    #region Entity commands

    public virtual CommandWithSender<PlanetaryBuildingViewModel> UpgradeBuilding
    {
        get { return _UpgradeBuilding; }
        set { _UpgradeBuilding = value; }
    }
    public virtual CommandWithSender<PlanetaryBuildingViewModel> FinishMonth
    {
        get { return _FinishMonth; }
        set { _FinishMonth = value; }
    }

    #endregion



    /// <summary>
    /// Casts the controller to PlanetaryBuildingControllerBase, and each command pairs this view
    /// model as the sender with the matching controller handler.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        var concreteController = controller as PlanetaryBuildingControllerBase;
        UpgradeBuilding = new CommandWithSender<PlanetaryBuildingViewModel>(this, concreteController.UpgradeBuilding);
        FinishMonth = new CommandWithSender<PlanetaryBuildingViewModel>(this, concreteController.FinishMonth);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeInt("Level", Level);
        stream.SerializeString("NameKey", NameKey);
        if (stream.DeepSerialize)
            stream.SerializeObject("Planet", Planet);
    }

    /// <summary>
    /// Planet is read through its setter, so the planet's back-reference to this building is
    /// restored on deep reads.
    /// </summary>
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        Level = stream.DeserializeInt("Level");
        NameKey = stream.DeserializeString("NameKey");
        if (stream.DeepSerialize)
            Planet = stream.DeserializeObject<ExplorableBodyViewModel>("Planet");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_LevelProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PlanetProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PriceProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_FleetEffectsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_NeededResourceProperty, false, true, true, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("UpgradeBuilding", UpgradeBuilding) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("FinishMonth", FinishMonth) { ParameterType = typeof(void) });
    }
}
