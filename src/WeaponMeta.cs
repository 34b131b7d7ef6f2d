/*
 * Carries a weapon's turret references across pooled spawns by moving them between private fields
 * and a WeaponHullItemManagerView component.
 */
using UnityEngine;
using PathologicalGames;

public class WeaponMeta : MonoBehaviour {
	SmoothLookAtConstraint Platform;
	SmoothLookAtConstraint Guns;
	Transform[] BarrelTips;
	Transform FireEffect;
	Transform HitEffect;
	GameObject Projectile;
	bool WaitForAlign;
	bool ProjectileAfterFireEffect=false;

	/// <summary>
	/// If a manager component exists, its references are copied into the fields. Otherwise a new
	/// manager is added and filled from the fields, which hold whatever the last spawn copied.
	/// </summary>
	public void OnSpawned() {
		WeaponHullItemManagerView manager = GetComponent<WeaponHullItemManagerView>();
		if(manager != null) {
			Platform = manager.Platform;
			Guns = manager.Guns;
			BarrelTips = manager.BarrelTips;
			FireEffect = manager.FireEffect;
			HitEffect = manager.HitEffect;
			Projectile = manager.Projectile;
			WaitForAlign = manager.WaitForAlign;
			ProjectileAfterFireEffect = manager.ProjectileAfterFireEffect;
		}
		else {
			WeaponHullItemManagerView newManager = gameObject.AddComponent<WeaponHullItemManagerView>();
			newManager.Platform = Platform;
			newManager.Guns = Guns;
			newManager.BarrelTips = BarrelTips;
			newManager.FireEffect = FireEffect;
			newManager.HitEffect = HitEffect;
			newManager.Projectile = Projectile;
			newManager.WaitForAlign = WaitForAlign;
			newManager.ProjectileAfterFireEffect = ProjectileAfterFireEffect;
		}
	}
	
	
	/// <summary>
	/// Because the manager is removed on despawn, the next OnSpawned recreates it from the cached
	/// fields.
	/// </summary>
	public void OnDespawned() {
		Destroy(gameObject.GetComponent<WeaponHullItemManagerView>());
	}
}
