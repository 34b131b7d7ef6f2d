using UnityEngine;

public class Consts
{
    public static readonly string VERSION = "1.8";

    public static readonly int SELECTABLE_LAYER_INT = 14;
    public static readonly int ANIMATED_BUTTONS_ENABLE_MIN_LEVEL = 1;
    public static readonly float PLANET_DANGER_RAISE_STEP = 0.25f;
    public static readonly float MIN_DISTANCE_FROM_PLANET_TO_ORBIT = 5f;
    public static readonly float PLANET_ORBIT_RADIUS = 2f;
    public static readonly float SYSTEM_ORBIT_STEP = 15f;
    public static readonly float SYSTEM_ORBIT_SPEED = 55f;
    public static readonly float SYSTEM_GALAXY_STEP = 7f;
    public static readonly float ENEMY_SHIP_HULL_MULT = 0.5f;
    public static readonly float NO_RANDOM_EVENT_CHANCE = 0.975f;
    public static readonly float NO_ZONE_ENCOUNTER_EVENT_CHANCE = 0.6f;
    public static readonly int MAX_WEAPON_LEVEL = 3;
    public static readonly float DAMAGE_MORALE_INFLUENCE = 0.15f;
    public static readonly float DAMAGE_MORALE_INFLUENCE_COMMAND = 0.5f;
    public static readonly float SHIELD_DAMAGE_MORALE_INFLUENCE = 0.025f;
    public static readonly int MAX_FLEET_SHIPS_COUNT = 6;
    public static readonly float KINETIC_POWER_MULT = 1f;
    public static readonly float PLASM_POWER_MULT = 1.5f;
    public static readonly float EXPLOSIVE_POWER_MULT = 0.9f;
    public static readonly float LASER_POWER_MULT = 0.6f;

    public static readonly float SUBSYSTEM_HULL_MULT = 0.6f;
    public static readonly float SUBSYSTEM_SHIELD_MULT = 0.5f;
    public static readonly float SUBSYSTEM_OTHER_MULT = 0.3f;
    public static readonly float SUBSYSTEM_EVASION_MULT = 3f;
    public static readonly float SUBSYSTEM_ARMOR_MULT = 0.20f;
    public static readonly float SUBSYSTEM_OTHER_ARMOR_MULT = 0.60f;

    public static readonly float DROP_COMMON_ITEM_PER_SHIP = 0.025f;
    public static readonly float DROP_UNCOMMON_ITEM_PER_SHIP = 0.005f;
    public static readonly float DROP_RARE_ITEM_PER_SHIP = 0.002f;
    public static readonly float DROP_LEGENDARY_ITEM_PER_SHIP = 0.0003f;

    public static readonly float ONE_TURN_TRANSMISSION_REAL_TIME = 1f;

    // Graphics
    public static readonly int SMALL_ITEM_SIZE = 64;
    public static readonly int STANDARD_ITEM_SIZE = 96;
    public static readonly int BIG_ITEM_SIZE = 128;

    // AI
    public static readonly float AUTO_TIME_MULT = 3f;
    public static readonly float AI_MIN_POWER_TO_RECHARGE = 0.3f;
    public static readonly float AI_MIN_SHIELD_TO_RECHARGE = 0.3f;

    // GameLoader
    public static readonly int ADVANCED_TEXTURES_QUALITY_LEVEL = 3;
    public static readonly int ADVANCED_PLANETS_QUALITY_LEVEL = 4;


    public static readonly float PLANET_DANGER_LEVEL = 0.7f;
    public static readonly float PLANET_BLOCKADE_LEVEL = 0.9f;
    public static readonly float PLANET_CAPTURED_LEVEL = 1f;

    public static readonly float FLEET_SPEED_MULT = 1f;
    public static readonly float FUEL_CONSUMPTION_MULT = 1f;

#if DEMO
    public static readonly bool DEMO_MODE = false;
#else
    public static readonly bool DEMO_MODE = false;
#endif

    public static readonly int TECH_LEVEL;

#if STORY_DEBUG_MODE
    public static readonly bool STORY_DEBUG_MODE = true;
#else
    public static readonly bool STORY_DEBUG_MODE = false;
#endif

    public static readonly int COMPLETED_MISSIONS;

#if NO_OVERWEIGHT
    public static readonly bool NoOverweight = true;
#else
    public static readonly bool NoOverweight = false;
#endif
}
