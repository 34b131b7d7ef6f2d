public enum StatusTrigger
{
    NONE, STRATEGY, ON_OVERWEIGHT, ON_SHIELDS_DOWN, ON_HULL_BELOW_FIFTY, ON_HULL_BELOW_TEN,
    ON_MORALE_BELOW_FIFTY, ON_MORALE_BELOW_TEN, ON_SUB_ARMOR_DOWN, ON_SUB_COMMAND_DOWN,
    ON_SUB_ENGINE_DOWN, ON_SUB_SHIELDS_DOWN, ON_SUB_WEAPONS_DOWN
}

public enum StatusMood
{
    POSITIVE, NEGATIVE, NEUTRAL, NETURAL = NEUTRAL
}

/// <summary>A ship's power distribution; the name is also the id of the status it applies.</summary>
public enum PowerMode
{
    BALANCED, BALANCED_DISTRIBUTION, DEFENSE, WEAPONS
}
