using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Describes a stat: its flags, the stat that limits it, its starting value and resource weight.
/// There is one shared instance per EffectType, so descriptors compare by reference.
/// </summary>
public class EffectDesc
{
    private static readonly Dictionary<EffectType, EffectDesc> all = new Dictionary<EffectType, EffectDesc>();

    public EffectType Name { get; private set; }
    public List<EffectFlag> Flags { get; private set; }
    /// <summary>The stat holding this one's maximum (NONE when unlimited).</summary>
    public EffectType LimitProperty { get; private set; }
    public float DefaultValue { get; private set; }
    /// <summary>Weight of this stat as a found or looted resource.</summary>
    public float ResourceMult { get; private set; }
    /// <summary>The variable a gainer stat adds its power to on each gain step.</summary>
    internal EffectType GainTarget { get; private set; }
    /// <summary>Price of one point of this stat in metal, crystals and artifacts.</summary>
    internal float[] UnitPrice { get; private set; }

    static EffectDesc()
    {
        const EffectFlag V = EffectFlag.VARIABLE, S = EffectFlag.SHIP_STAT, F = EffectFlag.FLEET_STAT,
            Q = EffectFlag.QUEST_START_TO_MAX, B = EffectFlag.BATTLE_START_TO_MAX;

        Add(EffectType.HULL, new[] { V, S, Q }, EffectType.MAX_HULL);
        Add(EffectType.MAX_HULL, new[] { S }, metal: 2);
        Add(EffectType.HULL_GAIN, new[] { S, EffectFlag.SPACE_GAINER }, gain: EffectType.HULL, metal: 10, artifacts: 1);
        Add(EffectType.SHIELD, new[] { V, S, B }, EffectType.MAX_SHIELD);
        Add(EffectType.MAX_SHIELD, new[] { S }, crystals: 2);
        Add(EffectType.SHIELD_GAIN, new[] { S, EffectFlag.BATTLE_GAINER }, gain: EffectType.SHIELD, crystals: 5);
        Add(EffectType.POWER, new[] { V, S, B }, EffectType.MAX_POWER);
        Add(EffectType.MAX_POWER, new[] { S }, crystals: 2);
        Add(EffectType.POWER_GEN, new[] { S, EffectFlag.BATTLE_GAINER }, gain: EffectType.POWER, crystals: 5);
        Add(EffectType.MASS, new[] { S, EffectFlag.SUMS_WITH_ITEMS });
        Add(EffectType.MAX_MASS, new[] { S }, metal: 1);
        Add(EffectType.FUEL, new[] { V, S, F, Q, EffectFlag.PROBED }, EffectType.MAX_FUEL);
        Add(EffectType.MAX_FUEL, new[] { S }, metal: 1);
        Add(EffectType.FUEL_CONSUMPTION, new[] { S });
        Add(EffectType.MORALE, new[] { V, S, Q }, EffectType.MAX_MORALE, 1);
        Add(EffectType.MAX_MORALE, new[] { S }, def: 1);
        Add(EffectType.MORALE_GAIN, new[] { S, EffectFlag.SPACE_GAINER }, gain: EffectType.MORALE);
        Add(EffectType.TROOPERS, new[] { V, S, F, Q }, EffectType.MAX_TROOPERS);
        Add(EffectType.MAX_TROOPERS, new[] { S }, metal: 5);
        Add(EffectType.PROBES, new[] { V, S, F, Q }, EffectType.MAX_PROBES);
        Add(EffectType.MAX_PROBES, new[] { S }, crystals: 5);
        foreach (var armor in new[] { EffectType.ARMOR_BASE, EffectType.ARMOR_KINETIC, EffectType.ARMOR_PLASM, EffectType.ARMOR_EXPLOSIVE })
            Add(armor, new[] { S }, metal: 10);
        Add(EffectType.ACCURACY, new[] { S }, crystals: 10);
        Add(EffectType.EVASION, new[] { S }, crystals: 10);
        Add(EffectType.REACTION, new[] { S });
        Add(EffectType.SPEED, new[] { S, EffectFlag.MAX_WITH_ITEMS }, metal: 20, crystals: 10);
        Add(EffectType.SUB_ARMOR, new[] { V, S, B }, EffectType.SUB_ARMOR_MAX);
        Add(EffectType.SUB_COMMAND, new[] { V, S, B }, EffectType.SUB_COMMAND_MAX);
        Add(EffectType.SUB_ENGINE, new[] { V, S, B }, EffectType.SUB_ENGINE_MAX);
        Add(EffectType.SUB_SHIELD, new[] { V, S, B }, EffectType.SUB_SHIELD_MAX);
        Add(EffectType.SUB_WEAPONS, new[] { V, S, B }, EffectType.SUB_WEAPONS_MAX);
        foreach (var max in new[] { EffectType.SUB_ARMOR_MAX, EffectType.SUB_COMMAND_MAX, EffectType.SUB_ENGINE_MAX, EffectType.SUB_SHIELD_MAX, EffectType.SUB_WEAPONS_MAX })
            Add(max, new[] { S });
        Add(EffectType.METAL, new[] { V, F, EffectFlag.PROBED }, metal: 1);
        Add(EffectType.CRYSTALS, new[] { V, F, EffectFlag.PROBED }, resMult: 0.7f, crystals: 1);
        Add(EffectType.ARTIFACTS, new[] { V, F, EffectFlag.RAIDED }, resMult: 0.15f, artifacts: 1);
        Add(EffectType.RESEARCH, new[] { V, F, EffectFlag.RAIDED }, resMult: 0.7f);
        Add(EffectType.FLEET_PLANETS_MAX, new[] { F });
        Add(EffectType.FLEET_PLANETS_PRODUCTION, new[] { F });
        Add(EffectType.FLEET_PLANETS_VISIBILITY, new[] { F });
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
        return all[name];
    }

    /// <summary>Every descriptor carrying the flag, in table order.</summary>
    public static List<EffectDesc> Get(EffectFlag flag)
    {
        return all.Values.Where(desc => desc.Flags.Contains(flag)).ToList();
    }

    public string GetLocalizedName()
    {
        return Localization.Get("EFFECT_" + Name);
    }
}
