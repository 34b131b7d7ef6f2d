/// <summary>A difficulty level: multipliers of found resources, enemy strength and morale loss.</summary>
public class DifficultySetting
{
    /// <summary>
    /// The arguments are the resources, enemy power and morale drop multipliers, in that order.
    /// Easy finds 1.5 times the resources, meets 0.75 times the enemy power and loses half the
    /// morale.
    /// </summary>
    public static readonly DifficultySetting EasySetting = new DifficultySetting(1.5f, 0.75f, 0.5f);
    public static readonly DifficultySetting NormalSetting = new DifficultySetting(1f, 1f, 1f);
    public static readonly DifficultySetting HardSetting = new DifficultySetting(0.8f, 1.25f, 1.5f);
    public static readonly DifficultySetting ExtremeSetting = new DifficultySetting(0.6f, 1.5f, 2f);

    public float ResourcesPowerMult { get; private set; }
    public float EnemyPowerMult { get; private set; }
    public float MoraleDropMult { get; private set; }

    /// <summary>
    /// The constructor is private, so these four shared instances are the only settings.
    /// </summary>
    private DifficultySetting(float resourcesPowerMult, float enemyPowerMult, float moraleDropMult)
    {
        ResourcesPowerMult = resourcesPowerMult;
        EnemyPowerMult = enemyPowerMult;
        MoraleDropMult = moraleDropMult;
    }
}
