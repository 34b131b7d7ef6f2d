using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public static class GameLogicExtensions
{
    /// <summary>
    /// Calculates the absolute modifier for the given EffectDesc based on the enumerable.
    /// </summary>
    /// <param name="enumerable">The modifiers that should be used for calcutlation.</param> 
    /// <param name="type">The group of modifiers that should be used for calcutlation.</param> 
    /// <returns>The absolute modifier value based on the enumerable and group.</returns>
    public static float CalculateAbsoluteModifier(this IEnumerable<ItemEffectModifier> enumerable, EffectDesc type)
    {
        // Only ADD modifiers of exactly this type are summed; an empty or non-matching sequence
        // sums to 0.
        return enumerable.Where( itemModifier => itemModifier.Type == type && itemModifier.InfluenceType == EffectInfluenceType.ADD).Select(item => item.Power).Sum();
    }

    /// <summary>
    /// Calculates the percentage modifier for the given EffectDesc based on the enumerable.
    /// </summary>
    /// <param name="enumerable">The modifiers that should be used for calcutlation.</param> 
    /// <param name="type">The group of modifiers that should be used for calcutlation.</param> 
    /// <returns>The percentage modifier value based on the enumerable and group.</returns>
    public static float CalculatePercentModifier(this IEnumerable<ItemEffectModifier> enumerable, EffectDesc type)
    {
        // Only PERCENT modifiers of exactly this type are summed; the result is a fraction, used
        // as 1 + sum in ModifyValueWithStatus.
        return enumerable.Where( itemModifier => itemModifier.Type == type && itemModifier.InfluenceType == EffectInfluenceType.PERCENT).Select(item => item.Power).Sum();
    }

    /// <summary>
    /// Modifies the given value by the given EffectDesc based on the given enumerable of ItemEffectModifiers.
    /// </summary>
    /// <param name="value">The value that should be modified.</param>
    /// <param name="type">The EffectDesc which should be used to modify the value.</param>
    /// <param name="modifiers">The modifers that should be used to modify the value.</param>
    /// <returns>The modified value based on the effectType and modifiers.</returns>
    public static float ModifyValueWithStatus(this float value, EffectDesc type, IEnumerable<ItemEffectModifier> modifiers)
    {
        // Without modifiers there is no calculation required or possible
        if (null == modifiers)
        {
            return value;
        }

        // Only modifiers whose Type matches the given EffectDesc count; modifiers for other
        // descriptors are ignored, so a list with no match leaves the value unchanged.
        var percentModifier = CalculatePercentModifier(modifiers, type);
        var absoluteModifier = CalculateAbsoluteModifier(modifiers, type);

        // Flat modifiers are applied before the percentage, so the percentage also scales them.
        // Percentages are fractions summed across modifiers; e.g. value 10, +5 flat, +0.2 and +0.3
        // percent gives (10 + 5) * 1.5 = 22.5. The factor is clamped at zero, so percentages
        // summing below -1 give 0 rather than flipping the sign.
        return (value + absoluteModifier) * Mathf.Clamp(1 + percentModifier, 0, float.MaxValue);
    }

    /// <summary>
    /// Gets the ItemEffect of a list of ItemEffects by the given EffectType.
    /// </summary>
    /// <param name="effects">The list of effects that should be used to search.</param>
    /// <param name="type">The EffectType which should be searched for.</param>
    /// <returns>The ItemEffect for the given EffectType.</returns>
    public static ItemEffect GetStat(this ICollection<ItemEffect> effects, EffectType type)
    {
        // Returns null when no effect has this type; the first match wins if the list has
        // duplicates.
        return effects.FirstOrDefault(effect => effect.Type.Name == type);
    }

    /// <summary>
    /// Gets the value of an ItemEffect of a list of ItemEffects by the given EffectType.
    /// </summary>
    /// <param name="effects">The list of effects that should be used to search.</param>
    /// <param name="type">The EffectType which should be searched for.</param>
    /// <returns>The power of the ItemEffect for the given EffectType.</returns>
    public static float GetStatValue(this ICollection<ItemEffect> effects, EffectType type)
    {
        var res = effects.FirstOrDefault(effect => effect.Type.Name == type);

        // A missing stat reads as 0, so it cannot be told apart from a stat stored as 0.
        return res?.Power ?? 0;
    }

    /// <summary>
    /// Gets the price of a list of ItemEffects.
    /// </summary>
    /// <param name="stats">The list of ItemEffects which should be used to calculate the price.</param>
    /// <returns>The price for the given list of ItemEffects.</returns>
    public static List<ItemEffect> GetStatsPrice(this ICollection<ItemEffect> stats)
    {
        var prc = stats.Select(effect => effect.GetPrice()).ToList();
        // Prices are summed per resource across all items and floored at 0, so negative price
        // parts can lower the total but never below zero. E.g. metal prices 30 and -50 give 0
        // metal.
        var pMetal = Mathf.Max(0,prc.Sum(price => GetStatValue(price,EffectType.METAL)));
        var pCrystal = Mathf.Max(0,prc.Sum(price => GetStatValue(price,EffectType.CRYSTALS)));
        var pArtifact = Mathf.Max(0,prc.Sum(price => GetStatValue(price,EffectType.ARTIFACTS)));
        var rtn = new List<ItemEffect>();
        // Resources totalling 0 are left out, so an item list with no cost yields an empty list.
        if (pMetal > 0) rtn.Add( new ItemEffect(EffectType.METAL, pMetal));
        if (pCrystal > 0) rtn.Add( new ItemEffect(EffectType.CRYSTALS, pCrystal));
        if (pArtifact > 0) rtn.Add( new ItemEffect(EffectType.ARTIFACTS, pArtifact));
        return rtn;
    }

    /// <summary>
    /// Gets the price of a list of ItemEffectModifiers.
    /// </summary>
    /// <param name="stats">The list of ItemEffectModifiers which should be used to calculate the price.</param>
    /// <returns>The price for the given list of ItemEffectModifiers.</returns>
    public static List<ItemEffect> GetStatsPrice(this ICollection<ItemEffectModifier> stats)
    {
        var prc = stats.Select(effect => effect.GetPrice()).ToList();
        // Same totals as the ItemEffect overload: summed per resource, floored at 0, and zero
        // totals omitted.
        var pMetal = Mathf.Max(0,prc.Sum(price => GetStatValue(price,EffectType.METAL)));
        var pCrystal = Mathf.Max(0,prc.Sum(price => GetStatValue(price,EffectType.CRYSTALS)));
        var pArtifact = Mathf.Max(0,prc.Sum(price => GetStatValue(price,EffectType.ARTIFACTS)));
        var rtn = new List<ItemEffect>();
        if (pMetal > 0) rtn.Add( new ItemEffect(EffectType.METAL, pMetal));
        if (pCrystal > 0) rtn.Add( new ItemEffect(EffectType.CRYSTALS, pCrystal));
        if (pArtifact > 0) rtn.Add( new ItemEffect(EffectType.ARTIFACTS, pArtifact));
        return rtn;
    }

    /// <summary>
    /// Gets the modified value of a list of ItemEffects type and modifier value.
    /// </summary>
    /// <param name="effects">The list of effects that should be used to search.</param>
    /// <param name="type">The EffectType which should be searched for.</param>
    /// <param name="modifiers">The modifiers that should be used for calculation</param>
    /// <returns>The power of the ItemEffect for the given EffectType, modified by the given modifiers.</returns>
    public static float GetModifiedStatValue(this ICollection<ItemEffect> effects, EffectType type, List<ItemEffectModifier> modifiers)
    {
        var stat = effects.FirstOrDefault(effect => effect.Type.Name == type);
        // A stat missing from the list gives 0 without applying modifiers, so flat bonuses do not
        // create a value from nothing.
        return stat?.Power.ModifyValueWithStatus(EffectDesc.Get(type), modifiers) ?? 0;
    }

    /// <summary>
    /// Gets the INT VALUE of an ItemEffect of a list of ItemEffects by the given EffectType.
    /// </summary>
    /// <param name="effects">The list of effects that should be used to search.</param>
    /// <param name="type">The EffectType which should be searched for.</param>
    /// <returns>The value of the ItemEffect for the given EffectType.</returns>
    public static int GetStatValueInt(this ICollection<ItemEffect> effects, EffectType type)
    {
        var stat = effects.FirstOrDefault(effect => effect.Type.Name == type);
        // The value is floored rather than rounded, so 2.9 gives 2 and -0.1 gives -1. A missing
        // stat gives 0.
        return Mathf.FloorToInt(stat?.Power ?? 0);
    }

    /// <summary>
    /// Subtracts the given list of ItemEffects from the given list of ItemEffects.
    /// </summary>
    /// <param name="effects">The list of effects that should be subtracted from.</param>
    /// <param name="substractables">The list of subtractables.</param>
    /// <returns>The list of ItemEffects which is given minus the subtracted ones.</returns>
    public static ICollection<ItemEffect> SubstractStats(this ICollection<ItemEffect> effects, ICollection<ItemEffect> substractables)
    {
        substractables.ForEach(sub =>
        {
            // Zero entries are skipped so they do not create new empty stats.
            if (sub.Power == 0) return;

            var existingEffect = effects.FirstOrDefault(effect => effect.Type.Name == sub.Type.Name);
            if (existingEffect != null)
                existingEffect.Power -= sub.Power;
            else
                effects.SetStatValue(sub.Type.Name, -sub.Power);
        });

        return effects;
    }

    /// <summary>
    /// Adds the given list of ItemEffects to the given list of ItemEffects.
    /// </summary>
    /// <param name="effects">The list of effects that should be added.</param>
    /// <param name="addables">The list of addables.</param>
    /// <returns>The list of ItemEffects which is given plus the added ones.</returns>
    public static ICollection<ItemEffect> AddStats(this ICollection<ItemEffect> effects, ICollection<ItemEffect> addables)
    {
        addables.ForEach(add =>
        {
            // Zero entries are skipped so they do not create new empty stats.
            if (add.Power == 0) return;

            var existingEffect = effects.FirstOrDefault(effect => effect.Type.Name == add.Type.Name);
            if (existingEffect != null)
                existingEffect.Power += add.Power;
            else
                effects.SetStatValue(add.Type.Name, add.Power);
        });

        return effects;
    }

    /// <summary>
    /// Applys the variational effects of a list of modifiers to the given list of ItemEffects.
    /// </summary>
    /// <param name="effects">The list of effects that should be modified.</param>
    /// <param name="modifiers">The list of modifiers.</param>
    /// <returns>The list of ItemEffects which is given, modified by the modifiers.</returns>
    public static ICollection<ItemEffect> ApplyVarStats(this ICollection<ItemEffect> effects, ICollection<ItemEffectModifier> modifiers)
    {
        var applied = new HashSet<EffectType>();
        modifiers.ForEach(modifier =>
        {
            // A zero-power modifier is skipped unless its type is VARIABLE, because a non-variable
            // zero modifier cannot change the value.
            if (modifier.Power == 0 && !modifier.Type.Flags.Contains(EffectFlag.VARIABLE)) return;

			// Only stats already present are rewritten; a modifier for a stat the list lacks adds
			// nothing.
			if (effects.HasStatValue(modifier.Type.Name) && applied.Add(modifier.Type.Name))
			{
			    var stat = effects.GetStat(modifier.Type.Name);
                // The full modifier list is passed, so every modifier of this stat's type is
                // applied together. A stat with several modifiers is recomputed only once.
                effects.SetStatValue(modifier.Type.Name, stat.Power.ModifyValueWithStatus(stat.Type, modifiers));
			}
        });

        return effects;
    }

    /// <summary>
    /// Multiplies the given list of ItemEffects to the given list of ItemEffects.
    /// </summary>
    /// <param name="effects">The list of effects that should be multiplied.</param>
    /// <param name="mults">The list of multipliers.</param>
    /// <returns>The list of ItemEffects which is given multiplied with the mults.</returns>
    public static ICollection<ItemEffect> MultStats(this ICollection<ItemEffect> effects, ICollection<ItemEffect> mults)
    {
        mults.ForEach(mult =>
        {
        	// A factor of 1 changes nothing and is skipped; stats missing from effects are never
        	// added here.
        	if (mult.Power == 1) return;

            var oldValue = effects.FirstOrDefault(effect => effect.Type.Name == mult.Type.Name);
            if (oldValue != null)
                oldValue.Power *= mult.Power;
        });

        return effects;
    }

    /// <summary>
    /// Adds the given list of ItemEffects to the given list of ItemEffects.
    /// </summary>
    /// <param name="effects">The list of effects that should be added.</param>
    /// <param name="addables">The list of addables.</param>
    /// <returns>The list of ItemEffects which is given plus the added ones.</returns>
    public static ICollection<XmlStatusHolder.XmlItemEffect> AddStats(this ICollection<XmlStatusHolder.XmlItemEffect> effects, ICollection<XmlStatusHolder.XmlItemEffect> addables)
    {
        addables.ForEach((add) =>
        {
            // Zero entries are skipped so they do not create new empty entries.
            if (add.power == 0) return;

            var existingEffect = effects.FirstOrDefault(effect => effect.type == add.type);
           
            if (existingEffect != null)
                existingEffect.power += add.power;
            else
                effects.SetStatValue(add.type, add.power);
        });

        return effects;
    }

    /// <summary>
    /// Multiplies the given list of ItemEffects to the given list of ItemEffects.
    /// </summary>
    /// <param name="effects">The list of effects that should be multiplied.</param>
    /// <param name="mults">The list of multipliers.</param>
    /// <param name="addIfNone">If true, new ItemEffects may be added.</param>
    /// <returns>The list of ItemEffects which is given multiplied with the mults.</returns>
    public static ICollection<XmlStatusHolder.XmlItemEffect> MultStats(this ICollection<XmlStatusHolder.XmlItemEffect> effects, ICollection<XmlStatusHolder.XmlItemEffect> mults,
        bool addIfNone)
    {
        mults.ForEach((mult) =>
        {
            // A factor of 1 changes nothing and is skipped.
            if (mult.power == 1) return;

            var existingEffect = effects.FirstOrDefault(effect => effect.type == mult.type);

            if (existingEffect != null)
                existingEffect.power *= mult.power;
            else if (addIfNone)
                effects.Add(new XmlStatusHolder.XmlItemEffect(mult.type, mult.power));
        });

        return effects;
    }

    /// <summary>
    /// Multiplies the given list of ItemEffects to the given list of ItemEffects.
    /// </summary>
    /// <param name="effects">The list of effects that should be multiplied.</param>
    /// <param name="mults">The list of multipliers.</param>
    /// <returns>The list of ItemEffects which is given multiplied with the mults.</returns>
    public static ICollection<XmlStatusHolder.XmlItemEffect> MultStats(this ICollection<XmlStatusHolder.XmlItemEffect> effects, ICollection<XmlStatusHolder.XmlItemEffect> mults) => effects.MultStats(mults, false);

    /// <summary>
    /// Sets the value of a the given EffectType in the given ItemEffect list.
    /// </summary>
    /// <param name="effects">The list of effects that should be multiplied.</param>
    /// <param name="type">The EffectType whose value should be set.</param>
    /// <param name="value">The valuue.</param>
    public static void SetStatValue(this ICollection<XmlStatusHolder.XmlItemEffect> effects, EffectType type, float value)
    {
        var stat = effects.FirstOrDefault(effect => effect.type == type);
        // Values within 0.001 of the current power are treated as equal, and nothing is written.
        if (stat != null && Math.Abs(stat.power - value) < 0.001f) return;

        if (stat != null)
            stat.power = value;
        else
            effects.Add(new XmlStatusHolder.XmlItemEffect {type = type, power = value});
    }

    /// <summary>
    /// Multiplies the given list of effects to the given multiplicator.
    /// </summary>
    /// <param name="effects">The list of effects that should be multiplied.</param>
    /// <param name="mult">The multiplicator.</param>
    /// <returns>The list of effects multiplied with the mult.</returns>
    public static ICollection<ItemEffect> MultStatsNum(this ICollection<ItemEffect> effects, float mult)
    {
        effects.ForEach((effect) =>
        {
            // Zero powers stay zero under any multiplier, so they are skipped.
            if (effect.Power == 0) return;

            effect.Power *= mult;
        });

        return effects;
    }

    /// <summary>
    /// Gets the modified value of a list of ItemEffects type and modifier value.
    /// </summary>
    /// <param name="effects">The list of effects that should be used to search.</param>
    /// <param name="type">The EffectType which should be searched for.</param>
    /// <param name="modifiers">The modifiers that should be used for calculation</param>
    /// <returns>The power of the ItemEffect for the given EffectType, modified by the given modifiers.</returns>
    public static int GetModifiedStatValueInt(this ICollection<ItemEffect> effects, EffectType type, List<ItemEffectModifier> modifiers)
    {
        var stat = effects.FirstOrDefault(effect => effect.Type.Name == type);
        // A missing stat gives 0. The modified value is floored, so 22.5 becomes 22 and -0.5
        // becomes -1.
        return Mathf.FloorToInt(stat?.Power.ModifyValueWithStatus(EffectDesc.Get(type), modifiers) ?? 0);
    }

    /// <summary>
    /// Checks if the given list of effects has enough power to satisfy the given price.
    /// </summary>
    /// <param name="effects">The  list of effects that should be checked for their power.</param>
    /// <param name="price">The price whose requirement should be fullfilled.</param>
    /// <returns>True, if the given effect list satisfy the given price.</returns>
    public static bool HasEnough(this ICollection<ItemEffect> effects, ICollection<ItemEffect> price)
    {
        bool enough = true;
        price.ForEach((cost) =>
        {
            // Every price entry is checked. A resource missing from effects counts as 0, and a
            // resource missing from the price counts as costing 0.
            if (effects.GetStatValue(cost.Type.Name) < cost.Power) enough = false;
        });

        return enough;
    }

    /// <summary>
    /// Determines if thhe given effect list has the given EffectFlag.
    /// </summary>
    /// <param name="effects">The effects that should be checked.</param>
    /// <param name="flag">The flag.</param>
    /// <returns>True, if the givven effect list has the given EffectFlag.</returns>
    public static bool HasStatFlag(this ICollection<ItemEffect> effects, EffectFlag flag) => effects.FirstOrDefault(effect => effect.Type.Flags.Contains(flag)) != null;



    /// <summary>
    /// Determines if thhe given effect list has the given EffectType.
    /// </summary>
    /// <param name="effects">The effects that should be checked.</param>
    /// <param name="type">Type that should be checked</param>
    /// <returns>True, if the givven effect list has the given EffectType.</returns>
	public static bool HasStatValue(this ICollection<ItemEffect> effects, EffectType type) => effects.FirstOrDefault(effect => effect.Type.Name == type) != null;

	/// <summary>
    /// Determines if thhe given modifier list has the given EffectType.
    /// </summary>
    /// <param name="effects">The effects that should be checked.</param>
    /// <param name="type">Type that should be checked</param>
    /// <returns>True, if the givven modifier list has the given EffectType.</returns>
	public static bool HasStatValue(this ICollection<ItemEffectModifier> effects, EffectType type) =>  effects.FirstOrDefault(effect => effect.Type.Name == type)  != null;
    

    /// <summary>
    /// Grants the given effects for usage for the next battle.
    /// </summary>
    /// <param name="effects">The effects.</param>
    public static void BattleGainStats(this ICollection<ItemEffect> effects) => effects.Where(effect => effect.Type.Flags.Contains(EffectFlag.BATTLE_GAINER)).ForEach(effect => effect.DoGain(effects, EffectFlag.BATTLE_GAINER));

    /// <summary>
    /// Grants the given effects for surviving for at least one further space.
    /// </summary>
    /// <param name="effects">The effects.</param>
    public static void SpaceGainStats(this ICollection<ItemEffect> effects) => effects.Where(effect => effect.Type.Flags.Contains(EffectFlag.SPACE_GAINER)).ForEach(effect => effect.DoGain(effects, EffectFlag.SPACE_GAINER));

    /// <summary>
    /// Sets the given effect to the given value and adds it to the list if it does not exist yet.
    /// </summary>
    /// <param name="effects">The effect that should be set.</param>
    /// <param name="type">The EffectType.</param>
    /// <param name="value">The target value.</param>
    public static void SetStatValue(this ICollection<ItemEffect> effects, EffectType type, float value)
    {
        var stat = effects.FirstOrDefault(effect => effect.Type.Name == type);
        // Values within 0.001 of the current power count as unchanged, so the stat is left as is
        // and ClampForSetting is not called.
        if (stat != null && Math.Abs(stat.Power - value) < 0.001f) return;

        if (stat != null)
            stat.ClampForSetting(effects, value);
        else
        {
            // The new stat starts at 0 and is set through ClampForSetting, so the stored value
            // passes the same limits as an existing stat.
            var newStat = new ItemEffect(type, 0);
            newStat.ClampForSetting(effects, value);
            effects.Add(newStat);
        }
    }

    /// <summary>
    /// Changes the given effect by the given value and adds it to the list if it does not exist yet.
    /// </summary>
    /// <param name="effects">The effects.</param>
    /// <param name="type">The EffectType.</param>
    /// <param name="value">The target value.</param>
    public static void ChangeStatValue(this ICollection<ItemEffect> effects, EffectType type, float value)
    {
        var stat = effects.FirstOrDefault(effect => effect.Type.Name == type);
        if (stat != null)
            stat.ClampForSetting(effects, stat.Power + value);
        else
        {
            // The stat is built with the value and then set to the same value through
            // ClampForSetting, so a new entry is limited like an existing one.
            var newStat = new ItemEffect(type, value);
            newStat.ClampForSetting(effects, value);
            effects.Add(newStat);
        }
    }
}
