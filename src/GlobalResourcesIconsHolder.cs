using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Icons of stats and buildings, set from the scene's copy.
/// </summary>
public class GlobalResourcesIconsHolder : SceneSingleton<GlobalResourcesIconsHolder>
{
    [Serializable]
    public class EffectIcon
    {
        public EffectType effect;
        public Sprite sprite;
        /// <summary>Icon object shown for the stat; the default icon prefab when unset.</summary>
        public GameObject prefab;
    }

    [Serializable]
    public class BuildingIcon
    {
        public string nameKey;
        public Sprite sprite;
    }

    public static GlobalResourcesIconsHolder Instance
    {
        get { return mInstance as GlobalResourcesIconsHolder; }
    }

    public List<EffectIcon> Icons = new List<EffectIcon>();
    public List<BuildingIcon> BuildingIcons = new List<BuildingIcon>();
    public GameObject DefaultIconPrefab;

    void Awake()
    {
        mInstance = this;
    }

    public Sprite FindBuildingIcon(string nameKey)
    {
        return BuildingIcons.Where(icon => icon.nameKey == nameKey).Select(icon => icon.sprite).FirstOrDefault();
    }

    public Sprite FindSpriteForIcon(EffectType effect)
    {
        return Icons.Where(icon => icon.effect == effect).Select(icon => icon.sprite).FirstOrDefault();
    }

    /// <summary>The icon object to instantiate for a stat.</summary>
    public GameObject FindForIcon(EffectType effect)
    {
        return Icons.Where(icon => icon.effect == effect && icon.prefab != null).Select(icon => icon.prefab).FirstOrDefault() ?? DefaultIconPrefab;
    }
}
