/*
 * Decides when a pooled projectile hits. On entering a hull collider (layer 9) or a shield
 * collider (layer 17) that belongs to the ship its weapon is attacking, it reports the hit to the
 * owning weapon view and despawns itself. Hull hits may play an explosion sound, and shield hits
 * play a deflector effect and sound. A shield hit counts only while IgnoreShields is off and the
 * target's SHIELD stat is above zero; otherwise the projectile flies on to the hull. FixedUpdate
 * removes the projectile once the target is dead, and forces a hull hit after 7 seconds in flight,
 * so every shot resolves.
 */
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityEngine;

public class ProjectileDetoantor : MonoBehaviour
{
    public WeaponHullItemManagerView WeaponManagerParent;

    private float timeActive;
    public bool IgnoreShields;
    public string ExplosionSound;
    public string FireSound;
    private bool playedFire;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            var colliderRef = other.GetComponent<ViewBaseReference>();
            // Colliders without a ViewBaseReference are ignored, and so are colliders belonging to
            // ships other than the attacked one; the projectile simply keeps going.
            if(colliderRef == null) return;
            
            if(WeaponManagerParent.AttackedShip == colliderRef.ViewBase.ParentView)
            {
                WeaponManagerParent.OnHullCollided(transform);
                RemoveProjectile();
                if (!string.IsNullOrEmpty(ExplosionSound))
                    MasterAudio.PlaySound3DAtTransformAndForget(ExplosionSound, transform);
            }

        }
        else if (other.gameObject.layer == 17 && !IgnoreShields)
        {
            // The reference is read from the shield collider's parent, so the parent must exist.
            var colliderRef = other.transform.parent.GetComponent<ViewBaseReference>();
            if(colliderRef == null) return;
            
            if(WeaponManagerParent.AttackedShip == colliderRef.ViewBase.ParentView && WeaponManagerParent.AttackedShip.Ship.ComputedStatuses.GetStatValue(EffectType.SHIELD)>0)
            {
                WeaponManagerParent.OnShieldCollided(transform);
                RemoveProjectile();

                var hitEffect = PoolManager.Pools["Effects"].Spawn("ShieldDeflectorEffect", transform.position, transform.rotation).PlayParticlesIfPresent();
                PoolManager.Pools["Effects"].Despawn(hitEffect, 3.0f);
                MasterAudio.PlaySound3DAtTransformAndForget("ShieldsHit", transform);
            }

        }
    }

    void FixedUpdate()
    {
        timeActive += Time.fixedDeltaTime;
        if (!WeaponManagerParent.AttackedShip.Ship.IsAlive)
        {
            RemoveProjectile();
        }
        else if (gameObject.activeInHierarchy)
        {
            if (!string.IsNullOrEmpty(FireSound) && !playedFire)
            {
                MasterAudio.PlaySound3DAtTransformAndForget(FireSound, transform);
                playedFire = true;
            }
            // This timeout applies damage as a hull hit at the current position even though
            // nothing was touched.
            if (timeActive > 7)
            {
                timeActive = 0;
                WeaponManagerParent.OnHullCollided(transform);
                RemoveProjectile();
            }
        }
    }

    void RemoveProjectile()
    {
        // Removal can be reached from both the trigger and FixedUpdate, so the IsSpawned check
        // avoids despawning a transform that is no longer spawned.
        if (PoolManager.Pools["Proj"].IsSpawned(transform))
            PoolManager.Pools["Proj"].Despawn(transform);
        playedFire = false;
        timeActive = 0;

    }

    void OnSpawned()
    {
        timeActive = 0;
    }


    public Transform GetAttackedShip()
    {
        return WeaponManagerParent.AttackedShip.transform;
    }
}
