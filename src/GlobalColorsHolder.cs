/*
 * Holds the scene's shared UI root and camera, effect and info-panel prefabs, faction icons and
 * colours, and the colours that tag item kinds, status messages, missions, wormholes and orbits,
 * all filled in on the scene's copy in the Unity inspector. Awake registers that copy as the
 * shared instance, and other code reaches it through Instance.
 */
using UnityEngine;

/// <summary>
/// Scene-wide colours, UI anchors and shared prefabs, set from the scene's copy.
/// </summary>
public class GlobalColorsHolder : SceneSingleton<GlobalColorsHolder>
{
    /// <summary>
    /// Sizes FactionIcons; the FractionColors initializer also has eight entries, so a SkinId from
    /// 0 to 7 indexes both arrays.
    /// </summary>
    private const int FACTION_SKINS = 8;

    public static GlobalColorsHolder Instance
    {
        // The as cast gives null until Awake has run.
        get { return mInstance as GlobalColorsHolder; }
    }

    public GameObject UiRoot;
    public Camera UiCamera;
    public GameObject MapPlanetDangerZone;
    public GameObject ButtonBackgroundPrefab;
    public GameObject StarInfoPrefab;
    public GameObject PlanetInfoPrefab;
    public GameObject shipBaseExplosionEffect;
    public GameObject shipSubExplosionEffect;

    /// <summary>Indexed by a faction's SkinId.</summary>
    public Sprite[] FactionIcons = new Sprite[FACTION_SKINS];
    /// <summary>Indexed by a faction's SkinId.</summary>
    public Color[] FractionColors = { Color.white, Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, Color.magenta, Color.gray };

    public Color ItemColorWeaponMachinegun = Color.white;
    public Color ItemColorWeaponTurret = Color.white;
    public Color ItemColorWeaponCapital = Color.white;
    public Color ItemColorWeaponRocket = Color.white;
    public Color ItemColorWeaponTorpedo = Color.white;
    public Color ItemColorSimple = Color.white;
    public Color ItemColorShield = Color.white;
    public Color ItemColorEngine = Color.white;
    public Color ItemColorCrew = Color.white;
    public Color statusEventPositive = Color.green;
    public Color statusEventNegative = Color.red;
    public Color statusCaptain = Color.yellow;
    public Color completedMissionColor = Color.green;
    public Color itemWarning = Color.yellow;
    public Color itemBad = Color.red;
    public Color activeWormholeColor = Color.cyan;
    public Color planetOrbitLineColor = Color.gray;

    void Awake()
    {
        // If several copies exist, the one that runs Awake last becomes the instance.
        mInstance = this;
    }
}
