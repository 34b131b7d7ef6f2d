using UnityEngine;

/// <summary>
/// Behaviour comes from the generated base and the other part, WeaponHullItemManagerView.cs.
/// </summary>
public partial class WeaponHullItemManagerView : WeaponHullItemManagerViewViewBase
{
   
}
