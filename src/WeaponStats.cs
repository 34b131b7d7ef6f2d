using UnityEngine;

/// <summary>Sits on weapon prefabs of the "Items" pool: the weapon's inventory icon.</summary>
public class WeaponStats : MonoBehaviour
{
    public Sprite icon;
}
