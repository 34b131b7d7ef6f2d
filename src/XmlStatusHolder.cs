/// <summary>XML shapes of effects shared by every data file: &lt;x&gt;&lt;type&gt;METAL&lt;/type&gt;&lt;power&gt;10&lt;/power&gt;&lt;/x&gt;.</summary>
public class XmlStatusHolder
{
    public class XmlItemEffect
    {
        public EffectType type;
        public float power;

        public XmlItemEffect() {}

        public XmlItemEffect(EffectType type, float power)
        {
            this.type = type;
            this.power = power;
        }
    }

    /// <summary>
    /// Carries the same type and power as XmlItemEffect, plus an influenceType; it has only the
    /// default constructor, so its fields are filled one by one.
    /// </summary>
    public class XmlItemEffectModifier
    {
        public EffectType type;
        public float power;
        public EffectInfluenceType influenceType;
    }
}
