using UnityEngine;

/// <summary>
/// Behaviour comes entirely from the generated base.
/// </summary>
public class WeaponHullItemManagerView : WeaponHullItemManagerViewViewBase
{
   
}
