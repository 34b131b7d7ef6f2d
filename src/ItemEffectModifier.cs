/// <summary>An effect that changes a stat: adds its power, or scales the stat by it (PERCENT, 0.2 = +20%).</summary>
public class ItemEffectModifier : ItemEffect
{
    public EffectInfluenceType InfluenceType { get; private set; }

    /// <summary>
    /// Goes through the base's parameterless constructor (NONE, power 0) and leaves InfluenceType
    /// at its enum default until Read fills it.
    /// </summary>
    public ItemEffectModifier() {}

    public ItemEffectModifier(EffectType type, float power, EffectInfluenceType influenceType) : base(type, power)
    {
        InfluenceType = influenceType;
    }

    public float GetModifiedValue(float original)
    {
        // ADD adds the power; any other influence type scales instead, so an original of 50 with
        // power 0.2 gives 60.
        return InfluenceType == EffectInfluenceType.ADD ? original + Power : original * (1 + Power);
    }

    protected override string Format(float value)
    {
        // A PERCENT power of 0.2 shows as "+20%"; an ADD power of -5 shows as "-5".
        return (value >= 0 ? "+" : "") + (InfluenceType == EffectInfluenceType.PERCENT ? base.Format(value * 100) + "%" : base.Format(value));
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeInt("InfluenceType", (int)InfluenceType);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        InfluenceType = (EffectInfluenceType)stream.DeserializeInt("InfluenceType");
    }
}
