/// <summary>
/// Item kinds and rarity, whose declaration order sets Rarify's steps.
/// </summary>
public enum WeaponSize
{
    MACHINEGUN, TURRET, CANNON, ROCKET, TORPEDO
}

public enum SupportItemType
{
    SIMPLE, SHIELD, ENGINE, CREW
}

public enum Rarity
{
    COMMON, UNCOMMON, RARE, LEGENDARY
}
