/*
 * Runs one weapon's attack during a battle turn. ActivateExecuted finds the battle root and
 * resolves the attacked ship view. It also precomputes damage from the firing ship's modifiers and
 * places one temporary target point per round on the enemy hull. A UniRx stream then fires sampled
 * shots once the barrel is aligned, until the round count is used up. Fire spawns effects and a
 * projectile, wires its seeker and detonator back to this view, and cycles barrels, and the
 * detonator's hit callbacks apply a cloned damage effect. A second stream ends the activity and
 * cleans up once all projectiles are gone or the target is dead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class WeaponHullItemManagerView : WeaponHullItemManagerViewViewBase
{
    public SmoothLookAtConstraint Platform;
    public SmoothLookAtConstraint Guns;
    public Transform[] BarrelTips;
    public Transform FireEffect;
    public Transform HitEffect;
    public GameObject Projectile;
    /// <summary>
    /// This is the maximum angle, in degrees, between the current barrel's forward direction and
    /// the first target point that still allows firing.
    /// </summary>
    public static readonly float LOCK_ON_ANGLE_TOLERANCE = 5;
    public bool WaitForAlign;
    public bool ProjectileAfterFireEffect;

    [HideInInspector]
    public List<GameObject> aliveProjectiles = new List<GameObject>();

    [HideInInspector]
    public CommonShipView AttackedShip;

    /// <summary>
    /// These are temporary empty GameObjects on the attacked hull, created in ActivateExecuted and
    /// destroyed in StopItemActivity.
    /// </summary>
    private Transform[] TargetLocations;
    private DamageEffect calculatedProjectileEffects;
    private BattleRootView battleRootView;
    private int currentBarrelId;
    private IDisposable firingSubscription;

    /// <summary>
    /// A WeaponMeta is added on the first spawn only; a pooled instance that is spawned again keeps
    /// the one it already has.
    /// </summary>
    public void OnSpawned()
    {
        if (GetComponent<WeaponMeta>() == null) {
            var itemMeta = gameObject.AddComponent<WeaponMeta>();
            itemMeta.OnSpawned();
        }
    }
    
    public override void ActivateExecuted()
    {
        // A non-null battleRootView means an activity is already running, so further activations
        // are ignored until StopItemActivity clears it.
        if(battleRootView != null) return;
        var battleRootGo = GameObject.Find("/FleetScreen/Battle");
        if (battleRootGo == null) return;
        battleRootView = battleRootGo.GetComponent<BattleRootView>();
        // Without a target or a battle root view, the activation is abandoned and the target is
        // cleared.
        if (WeaponItem.Target == null || battleRootView == null)
        {
            battleRootView = null;
            WeaponItem.Target = null;
            return;
        }
        AttackedShip = battleRootView.GetShipView(WeaponItem.Target);

        //Calculating status 
        var statuses = WeaponItem.ParentShipSlot.ParentShipHull.ParentShip.GetAllStatusModifiers();
        // Damage is computed once per activation from the firing ship's modifiers and stats; each
        // hit later clones it.
        calculatedProjectileEffects = WeaponItem.ProjectileEffects.Modify(statuses);
        calculatedProjectileEffects.SetSubStats(WeaponItem.ParentShipSlot.ParentShipHull.ParentShip.ComputedStatuses, WeaponItem.Stats);

        var rounds = WeaponItem.GetRoundsPerTurn();
        aliveProjectiles.Clear();
        // Example: 3 rounds per turn creates three points named TL_<name>_0 to _2, each at a
        // random hull point, and the turrets aim at the first.
        TargetLocations = new Transform[rounds];
        for (var i = 0; i < rounds; i++)
        {
            var targetLoc = new GameObject().transform;
            targetLoc.name = "TL_" + this.Item.NameKey+"_"+i;
            targetLoc.transform.position = AttackedShip.GetRandomHullPointWorld();
            TargetLocations[i] = targetLoc;

        }
        if (Platform != null)
            Platform.target = TargetLocations[0];
        if (Guns != null)
            Guns.target = TargetLocations[0];
        //Perform shooting effects
        
        firingSubscription = UpdateAsObservable().SkipWhile(_ => !IsLockedOnTarget).Sample(TimeSpan.FromSeconds(WeaponItem.ShotsDelta * UnityEngine.Random.Range(0.7f, 1.3f))).Take(rounds)
            .Subscribe(_ => Fire());
        
        battleRootView.ItemActivityStarted(WeaponItem.TargetsAllyOnly);
        // This stream checks every frame and calls StopItemActivity once, the first time the
        // activity counts as finished.
        UpdateAsObservable().SkipWhile(_ => !IsItemActivityFinished()).First().Subscribe(_ => StopItemActivity());
    }

    private void Fire()
    {
        if (TargetLocations == null) return;
        // Each shot picks a random target point, so rounds can land on different spots of the
        // hull.
        var target = TargetLocations[UnityEngine.Random.Range(0, TargetLocations.Length)];
        Transform activeFire;
        if (FireEffect != null)
        {
            activeFire =
                PoolManager.Pools["Effects"].Spawn(FireEffect).PlayParticlesIfPresent();
            var parSys = activeFire.GetComponent<ParticleSystem>();
            // The muzzle effect returns to the pool after its particle duration, or after 0.1
            // seconds if it has no particle system.
            if (parSys != null)
                PoolManager.Pools["Effects"].Despawn(activeFire,
                    activeFire.GetComponent<ParticleSystem>().duration);
            else
                PoolManager.Pools["Effects"].Despawn(activeFire, 0.1f);
            // The effect is parented to the current barrel, so it sits at the muzzle and moves
            // with it.
            activeFire.parent = getCurrentBarrel();
            activeFire.localPosition = Vector3.zero;
            activeFire.LookAt(target);
        }
        //Spawn projectile
        var projectile = PoolManager.Pools["Proj"].Spawn(Projectile.transform, getCurrentBarrel().position, getCurrentBarrel().rotation);
        aliveProjectiles.Add(projectile.gameObject);
        projectile.gameObject.SetActive(true);

        // A projectile may carry any of the three seeker types; each one present receives this
        // view and the chosen target.
        var simpleSeeker = projectile.GetComponent<SimpleSeeker>();
        if (simpleSeeker != null)
        {
            simpleSeeker.WeaponManagerParent = this;
            simpleSeeker.Target = target;
        }

        var missleSeeker = projectile.GetComponent<MissleSeeker>();
        if (missleSeeker != null)
        {
            missleSeeker.WeaponManagerParent = this;
            missleSeeker.Target = target;
        }

        var laserSeeker = projectile.GetComponent<LaserSeeker>();
        if (laserSeeker != null)
        {
            laserSeeker.WeaponManagerParent = this;
            laserSeeker.Target = target;
        }
        var detonator = projectile.GetComponent<ProjectileDetoantor>();
        // The detonator is used without a null check, so every projectile prefab must have one.
        detonator.WeaponManagerParent = this;
        nextBarrel();
    }

    public void OnShieldCollided(Transform projectile)
    {
        ShowHitExplosion(projectile);
        ApplyStats(projectile);

    }

   

    public void OnHullCollided(Transform projectile)
    {
        ShowHitExplosion(projectile);
        ApplyStats(projectile);
        
    }
    

    /// <summary>
    /// Each hit clones the shared precomputed effect, so the location and subsystem are set per hit
    /// without changing the original.
    /// </summary>
    private void ApplyStats(Transform projectile)
    {
        var hitPos = projectile.position;
        var damageEffectInstanced = calculatedProjectileEffects.CloneEffect();
        damageEffectInstanced.Location = hitPos;
        damageEffectInstanced.TargetSubsystem = WeaponItem.SubsystemTarget;

        
        AttackedShip.ExecuteApplyProjectileEffect(damageEffectInstanced);
        

    }
    

    /// <summary>
    /// The activity is finished when all rounds were fired and none of their objects is still
    /// active, or when the target is missing or dead. Because &amp;&amp; binds tighter than ||, the
    /// target checks apply on their own.
    /// </summary>
    private bool IsItemActivityFinished()
    {
        return (aliveProjectiles.Count == WeaponItem.GetRoundsPerTurn() &&
                aliveProjectiles.Any(x => x.gameObject.activeInHierarchy) == false 
               || WeaponItem.Target == null || !WeaponItem.Target.IsAlive);
    }

    void StopItemActivity()
    {
        // Disposing stops any remaining shots, for example when the target dies before all rounds
        // are fired.
        firingSubscription.Dispose();
        battleRootView.ItemActivityFinished();
        battleRootView = null;
        // The target points are scene objects created in ActivateExecuted, so they are destroyed
        // here.
        TargetLocations.ForEach(x=>Destroy(x.gameObject) );
        TargetLocations = null;
        aliveProjectiles.Clear();
        WeaponItem.Target = null;
    }


    void ShowHitExplosion(Transform projectile)
    {
        if (HitEffect != null)
        {
            var hitEffectGo =
                PoolManager.Pools["Effects"].Spawn(HitEffect).PlayParticlesIfPresent();
            var parSys = hitEffectGo.GetComponent<ParticleSystem>();
            if (parSys != null)
                PoolManager.Pools["Effects"].Despawn(hitEffectGo,
                    hitEffectGo.GetComponent<ParticleSystem>().duration);
            else
                PoolManager.Pools["Effects"].Despawn(hitEffectGo, 0.06f);
            hitEffectGo.position = projectile.position;
        }
    }

    bool IsLockedOnTarget
    {
        get
        {
            // A weapon that does not wait for alignment always counts as locked on.
            if(!WaitForAlign) return true;
            if (TargetLocations == null) return false;
            var barell = getCurrentBarrel();
            var toTarget = TargetLocations[0].position - barell.position;
            var barrelForward = barell.forward;
            var angle = Vector3.Angle(toTarget, barrelForward);
            return (angle < LOCK_ON_ANGLE_TOLERANCE);
        }
    }

    Transform getCurrentBarrel()
    {
        return BarrelTips[currentBarrelId];
    }

    void nextBarrel()
    {
        // The index cycles through the barrel tips; with 2 tips it runs 0, 1, 0, 1.
        currentBarrelId = ++currentBarrelId;
        if (currentBarrelId >= BarrelTips.Length)
            currentBarrelId = 0;

    }
}
