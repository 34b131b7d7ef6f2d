using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>A stat value: a descriptor and its power. Kept in view-model collections and saves.</summary>
public class ItemEffect : IUFSerializable
{
    private const float LEVEL_UP_MULT = 0.1f;

    private float power;
    private ChangeStream changes;
    private string id;

    public EffectDesc Type { get; private set; }

    public float Power
    {
        get { return power; }
        set
        {
            if (power == value) return;
            power = value;
            if (changes != null) changes.Publish(this);
        }
    }

    /// <summary>Publishes this effect whenever its power changes.</summary>
    public ChangeStream ChangedObservable
    {
        get { return changes ?? (changes = new ChangeStream()); }
    }

    public ItemEffect() : this(EffectType.NONE, 0) {}

    public ItemEffect(EffectType type, float power) : this(EffectDesc.Get(type), power) {}

    public ItemEffect(EffectDesc type, float power)
    {
        Type = type;
        this.power = power;
    }

    public ItemEffect(ItemEffect copy) : this(copy.Type, copy.Power) {}

    /// <summary>
    /// Sets the power, kept between 0 and the value of this stat's limit when the limit is in
    /// <paramref name="effects"/>.
    /// </summary>
    public void ClampForSetting(ICollection<ItemEffect> effects, float value)
    {
        if (Type.LimitProperty != EffectType.NONE && effects.HasStatValue(Type.LimitProperty))
            value = Mathf.Clamp(value, 0, effects.GetStatValue(Type.LimitProperty));
        Power = value;
    }

    /// <summary>A gainer stat adds its power to the variable it feeds, within that variable's limit.</summary>
    public void DoGain(ICollection<ItemEffect> effects, EffectFlag gainerFlag)
    {
        if (Type.GainTarget != EffectType.NONE && Power != 0)
            effects.ChangeStatValue(Type.GainTarget, Power);
    }

    public float GetLevelUpPower()
    {
        return Power * LEVEL_UP_MULT;
    }

    public string GetLevelUpPowerString(float value)
    {
        return Format(value);
    }

    /// <summary>What this stat adds to the price of what carries it: metal, crystals, artifacts.</summary>
    public List<ItemEffect> GetPrice()
    {
        var price = new List<ItemEffect>();
        var resources = new[] { EffectType.METAL, EffectType.CRYSTALS, EffectType.ARTIFACTS };
        for (int i = 0; i < resources.Length; i++)
            if (Type.UnitPrice[i] != 0) price.Add(new ItemEffect(resources[i], Type.UnitPrice[i] * Power));
        return price;
    }

    public string GetLocalizedName()
    {
        return Type.GetLocalizedName();
    }

    public string GetStringValue()
    {
        return Format(Power);
    }

    /// <summary>The value, followed by "/limit" unless <paramref name="valueLimit"/> is negative.</summary>
    public string GetStringValue(float valueLimit)
    {
        return valueLimit < 0 ? Format(Power) : Format(Power) + "/" + Format(valueLimit);
    }

    protected virtual string Format(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
        return Type.Name + " " + GetStringValue();
    }

    public string Identifier
    {
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public virtual void Write(ISerializerStream stream)
    {
        stream.SerializeString("Type", Type.Name.ToString());
        stream.SerializeFloat("Power", Power);
    }

    public virtual void Read(ISerializerStream stream)
    {
        Type = EffectDesc.Get((EffectType)Enum.Parse(typeof(EffectType), stream.DeserializeString("Type")));
        Power = stream.DeserializeFloat("Power");
    }

    /// <summary>Change stream of an effect; also subscribable with a plain callback.</summary>
    public class ChangeStream : UniRx.IObservable<ItemEffect>
    {
        private readonly UniRx.Subject<ItemEffect> subject = new UniRx.Subject<ItemEffect>();

        public IDisposable Subscribe(UniRx.IObserver<ItemEffect> observer)
        {
            return subject.Subscribe(observer);
        }

        public IDisposable Subscribe(Action<ItemEffect> onNext)
        {
            return UniRx.ObservableExtensions.Subscribe(subject, onNext);
        }

        internal void Publish(ItemEffect effect)
        {
            subject.OnNext(effect);
        }
    }
}
