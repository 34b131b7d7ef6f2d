using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A projectile's payload (damage, an optional status with its chance and duration), and as a
/// hit record the damage a ship took and where.
/// </summary>
public class DamageEffect : IUFSerializable
{
    private string id;

    public List<ItemEffect> Damage { get; set; }
    public Vector3 Location { get; set; }
    /// <summary>Stats of the firing ship and weapon that decide the hit (ACCURACY).</summary>
    public List<ItemEffect> SubStats { get; set; }
    public EffectType TargetSubsystem { get; set; }
    public StatusViewModel Status { get; set; }
    public float Chance { get; set; }
    public int Time { get; set; }

    public DamageEffect()
    {
        Damage = new List<ItemEffect>();
        SubStats = new List<ItemEffect>();
        TargetSubsystem = EffectType.HULL;
    }

    /// <summary>A copy with each damage scaled by the firing ship's modifiers of that damage type.</summary>
    public DamageEffect Modify(List<ItemEffectModifier> shipStatuses)
    {
        var modified = CloneEffect();
        modified.Damage.ForEach(effect => effect.Power = effect.Power.ModifyValueWithStatus(effect.Type, shipStatuses));
        return modified;
    }

    /// <summary>Accuracy of the shot: the ship's plus the weapon's.</summary>
    public void SetSubStats(ICollection<ItemEffect> shipComputed, ICollection<ItemEffect> weaponStats)
    {
        SubStats = new List<ItemEffect>
        {
            new ItemEffect(EffectType.ACCURACY, shipComputed.GetStatValue(EffectType.ACCURACY) + weaponStats.GetStatValue(EffectType.ACCURACY))
        };
    }

    public DamageEffect CloneEffect()
    {
        var clone = (DamageEffect)MemberwiseClone();
        clone.id = null;
        clone.Damage = Damage.Select(effect => new ItemEffect(effect)).ToList();
        clone.SubStats = SubStats.Select(effect => new ItemEffect(effect)).ToList();
        return clone;
    }

    public override string ToString()
    {
        return string.Join(", ", Damage.Select(effect => effect.ToString()).ToArray())
            + (Status != null ? " + " + Status.NameKey + " (" + Chance + ", " + Time + ")" : string.Empty);
    }

    public string Identifier
    {
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeArray("Damage", Damage);
        stream.SerializeObject("Status", Status);
        stream.SerializeFloat("Chance", Chance);
        stream.SerializeInt("Time", Time);
    }

    public void Read(ISerializerStream stream)
    {
        Damage = stream.DeserializeObjectArray<ItemEffect>("Damage").ToList();
        Status = stream.DeserializeObject<StatusViewModel>("Status");
        Chance = stream.DeserializeFloat("Chance");
        Time = stream.DeserializeInt("Time");
    }
}
