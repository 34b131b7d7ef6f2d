/*
 * The static constructor builds, once per process, a table with one descriptor for each
 * EffectType. Explicit entries give the flags, the limiting stat, the default value, the resource
 * weight, the gain target and the unit price. A final pass adds a flagless, unpriced descriptor
 * for every value left over. A lookup by type returns the shared descriptor, and a lookup by flag
 * scans the whole table into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Describes a stat: its flags, the stat that limits it, its starting value and resource weight.
/// There is one shared instance per EffectType, so descriptors compare by reference.
/// </summary>
public class EffectDesc
{
    /// <summary>
    /// The field is initialized before the static constructor body runs, so Add always has a
    /// dictionary to fill. A second Add for the same type replaces the first.
    /// </summary>
    private static readonly Dictionary<EffectType, EffectDesc> all = new Dictionary<EffectType, EffectDesc>();

    public EffectType Name { get; private set; }
    public List<EffectFlag> Flags { get; private set; }
    /// <summary>The stat holding this one's maximum (NONE when unlimited).</summary>
    public EffectType LimitProperty { get; private set; }
    /// <summary>
    /// This is zero for every stat except MORALE and MAX_MORALE, which start at 1.
    /// </summary>
    public float DefaultValue { get; private set; }
    /// <summary>Weight of this stat as a found or looted resource.</summary>
    public float ResourceMult { get; private set; }
    /// <summary>The variable a gainer stat adds its power to on each gain step.</summary>
    internal EffectType GainTarget { get; private set; }
    /// <summary>Price of one point of this stat in metal, crystals and artifacts.</summary>
    internal float[] UnitPrice { get; private set; }

    static EffectDesc()
    {
        // HULL is a variable capped by MAX_HULL. Every VARIABLE stat names its cap as
        // LimitProperty except METAL, CRYSTALS, ARTIFACTS and RESEARCH, which have none.
        Add(EffectType.HULL, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.QUEST_START_TO_MAX }, EffectType.MAX_HULL);
        Add(EffectType.MAX_HULL, new[] { EffectFlag.SHIP_STAT }, metal: 2);
        // A gainer names the variable it feeds. HULL_GAIN feeds HULL and costs 10 metal and 1
        // artifact per point, so its UnitPrice is {10, 0, 1} in metal, crystals, artifacts order.
        Add(EffectType.HULL_GAIN, new[] { EffectFlag.SHIP_STAT, EffectFlag.SPACE_GAINER }, gain: EffectType.HULL, metal: 10, artifacts: 1);
        Add(EffectType.SHIELD, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.BATTLE_START_TO_MAX }, EffectType.MAX_SHIELD);
        Add(EffectType.MAX_SHIELD, new[] { EffectFlag.SHIP_STAT }, crystals: 2);
        Add(EffectType.SHIELD_GAIN, new[] { EffectFlag.SHIP_STAT, EffectFlag.BATTLE_GAINER }, gain: EffectType.SHIELD, crystals: 5);
        Add(EffectType.POWER, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.BATTLE_START_TO_MAX }, EffectType.MAX_POWER);
        Add(EffectType.MAX_POWER, new[] { EffectFlag.SHIP_STAT }, crystals: 2);
        Add(EffectType.POWER_GEN, new[] { EffectFlag.SHIP_STAT, EffectFlag.BATTLE_GAINER }, gain: EffectType.POWER, crystals: 5);
        Add(EffectType.MASS, new[] { EffectFlag.SHIP_STAT, EffectFlag.SUMS_WITH_ITEMS });
        Add(EffectType.MAX_MASS, new[] { EffectFlag.SHIP_STAT }, metal: 1);
        Add(EffectType.FUEL, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.FLEET_STAT, EffectFlag.QUEST_START_TO_MAX, EffectFlag.PROBED }, EffectType.MAX_FUEL);
        Add(EffectType.MAX_FUEL, new[] { EffectFlag.SHIP_STAT }, metal: 1);
        Add(EffectType.FUEL_CONSUMPTION, new[] { EffectFlag.SHIP_STAT });
        // The 1 after the limit is the default value, so MORALE starts at 1, as its cap MAX_MORALE
        // does.
        Add(EffectType.MORALE, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.QUEST_START_TO_MAX }, EffectType.MAX_MORALE, 1);
        Add(EffectType.MAX_MORALE, new[] { EffectFlag.SHIP_STAT }, def: 1);
        Add(EffectType.MORALE_GAIN, new[] { EffectFlag.SHIP_STAT, EffectFlag.SPACE_GAINER }, gain: EffectType.MORALE);
        Add(EffectType.TROOPERS, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.FLEET_STAT, EffectFlag.QUEST_START_TO_MAX }, EffectType.MAX_TROOPERS);
        Add(EffectType.MAX_TROOPERS, new[] { EffectFlag.SHIP_STAT }, metal: 5);
        Add(EffectType.PROBES, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.FLEET_STAT, EffectFlag.QUEST_START_TO_MAX }, EffectType.MAX_PROBES);
        Add(EffectType.MAX_PROBES, new[] { EffectFlag.SHIP_STAT }, crystals: 5);
        // Each of the four armor types is a ship stat that costs 10 metal per point.
        foreach (var armor in new[] { EffectType.ARMOR_BASE, EffectType.ARMOR_KINETIC, EffectType.ARMOR_PLASM, EffectType.ARMOR_EXPLOSIVE })
            Add(armor, new[] { EffectFlag.SHIP_STAT }, metal: 10);
        Add(EffectType.ACCURACY, new[] { EffectFlag.SHIP_STAT }, crystals: 10);
        Add(EffectType.EVASION, new[] { EffectFlag.SHIP_STAT }, crystals: 10);
        Add(EffectType.REACTION, new[] { EffectFlag.SHIP_STAT });
        // SPEED costs 20 metal and 10 crystals per point and is the only stat flagged
        // MAX_WITH_ITEMS.
        Add(EffectType.SPEED, new[] { EffectFlag.SHIP_STAT, EffectFlag.MAX_WITH_ITEMS }, metal: 20, crystals: 10);
        Add(EffectType.SUB_ARMOR, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.BATTLE_START_TO_MAX }, EffectType.SUB_ARMOR_MAX);
        Add(EffectType.SUB_COMMAND, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.BATTLE_START_TO_MAX }, EffectType.SUB_COMMAND_MAX);
        Add(EffectType.SUB_ENGINE, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.BATTLE_START_TO_MAX }, EffectType.SUB_ENGINE_MAX);
        Add(EffectType.SUB_SHIELD, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.BATTLE_START_TO_MAX }, EffectType.SUB_SHIELD_MAX);
        Add(EffectType.SUB_WEAPONS, new[] { EffectFlag.VARIABLE, EffectFlag.SHIP_STAT, EffectFlag.BATTLE_START_TO_MAX }, EffectType.SUB_WEAPONS_MAX);
        foreach (var max in new[] { EffectType.SUB_ARMOR_MAX, EffectType.SUB_COMMAND_MAX, EffectType.SUB_ENGINE_MAX, EffectType.SUB_SHIELD_MAX, EffectType.SUB_WEAPONS_MAX })
            Add(max, new[] { EffectFlag.SHIP_STAT });
        Add(EffectType.METAL, new[] { EffectFlag.VARIABLE, EffectFlag.FLEET_STAT, EffectFlag.PROBED }, metal: 1);
        // Only CRYSTALS (0.7), ARTIFACTS (0.15) and RESEARCH (0.7) have a resource weight other
        // than 1.
        Add(EffectType.CRYSTALS, new[] { EffectFlag.VARIABLE, EffectFlag.FLEET_STAT, EffectFlag.PROBED }, resMult: 0.7f, crystals: 1);
        Add(EffectType.ARTIFACTS, new[] { EffectFlag.VARIABLE, EffectFlag.FLEET_STAT, EffectFlag.RAIDED }, resMult: 0.15f, artifacts: 1);
        Add(EffectType.RESEARCH, new[] { EffectFlag.VARIABLE, EffectFlag.FLEET_STAT, EffectFlag.RAIDED }, resMult: 0.7f);
        Add(EffectType.FLEET_PLANETS_MAX, new[] { EffectFlag.FLEET_STAT });
        Add(EffectType.FLEET_PLANETS_PRODUCTION, new[] { EffectFlag.FLEET_STAT });
        Add(EffectType.FLEET_PLANETS_VISIBILITY, new[] { EffectFlag.FLEET_STAT });
        // This runs last so that explicit entries are not overwritten. It also gives NONE and
        // every other unlisted value an empty flag list, zero prices and weight 1.
        foreach (EffectType other in Enum.GetValues(typeof(EffectType)))
            if (!all.ContainsKey(other)) Add(other, new EffectFlag[0]);
    }

    private static void Add(EffectType name, EffectFlag[] flags, EffectType limit = EffectType.NONE, float def = 0,
        EffectType gain = EffectType.NONE, float resMult = 1, float metal = 0, float crystals = 0, float artifacts = 0)
    {
        all[name] = new EffectDesc
        {
            Name = name, Flags = flags.ToList(), LimitProperty = limit, DefaultValue = def, GainTarget = gain,
            ResourceMult = resMult, UnitPrice = new[] { metal, crystals, artifacts }
        };
    }

    public static EffectDesc Get(EffectType name)
    {
        // Every defined EffectType has an entry, so this throws KeyNotFoundException only for an
        // integer cast to EffectType that names no member.
        return all[name];
    }

    /// <summary>Every descriptor carrying the flag, in table order.</summary>
    public static List<EffectDesc> Get(EffectFlag flag)
    {
        // Builds a new list on every call, so callers may change it without touching the table.
        return all.Values.Where(desc => desc.Flags.Contains(flag)).ToList();
    }

    public string GetLocalizedName()
    {
        // The key is the enum name with a prefix, for example EFFECT_HULL for HULL.
        return Localization.Get("EFFECT_" + Name);
    }
}
