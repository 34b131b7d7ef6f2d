/// <summary>
/// Enums for quests and the travel screen; QuestViewModel and QuestPlanetInfo store five of them as
/// ints, so reordering those members changes what saved data reads back.
/// </summary>
public enum QuestLocation
{
    TRIANGULUM, ORION
}

/// <summary>Shape of the map cells reserved for a mission's systems (GalaxyController.reserveOnMatrixForMission).</summary>
public enum QuestMapRouteType
{
    SQUARE, LINE_X, DIAGONAL
}

public enum PlanetRelativeLocation
{
    RANDOM, CURRENT, NEIGHBOUR, AWAY, AWAY_UNBALANCED
}

public enum PlanetForces
{
    NONE, NO_GUARD, NEUTRAL, MILITARY, PIRATE, SCOUT, TREASURE, FLAGMAN, FLAGMAN_EMPRESS
}

public enum FactionNameEnum
{
    NONE, FACTION_AUSLIA, FACTION_BOA, FACTION_EN_EIRE, FACTION_KALTHEM
}

public enum ResearchGroup
{
    HULLS, WEAPONS, DEFENSE, COMPUTERS, COLONIES
}

public enum TravelScreenMode
{
    GLOBAL, SYSTEM, SHIPS
}
