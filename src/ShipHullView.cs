/*
 * Spawns the 3D model of a ship hull from the "Hulls" pool under a separate holder object, builds
 * slot views for the model's slot markers, and plays its floating, escape and death animations.
 * ReCreate and OnEnable build the visual, while OnDisable and ClearVisuals tear it down, and
 * ShipIsVisible reports which state holds. The Slots, SelectionZone and Shields children are kept
 * in toShutDown, hidden while dying and reactivated on clearing or a skin update. Timed sequences
 * use UniRx streams of Update ticks, disposed together with the ship object or this view.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PathologicalGames;
using UniRx;
using UnityEngine;
using DarkTonic.MasterAudio;

public class ShipHullView : ShipHullViewViewBase
{
    [HideInInspector]
    public GameObject ShipIndependentHolder;
    [HideInInspector]
    public GameObject CreatedShip;

    [HideInInspector]
    public Transform FloatingTarget;

    private GameObject debris;
    /// <summary>
    /// Once set, later PlayDeathExplosions calls do nothing.
    /// </summary>
    private bool playedDead;

    private ShipMeta shipMeta;

    /// <summary>
    /// Becomes true only after CreateVisuals completes, and false at the start of ClearVisuals.
    /// </summary>
    public P<bool> ShipIsVisible = new P<bool>(false);

    /// <summary>
    /// Filled by CreatePrefab with three children of the spawned ship.
    /// </summary>
    private List<GameObject> toShutDown = new List<GameObject>();

    public override void AfterBind()
    {
        base.AfterBind();
        ReCreate();
    }

    public void ReCreate()
    {
        // Always tears down first, so calling it while inactive or without a prefab name leaves no
        // visual at all.
        ClearVisuals();
        if (gameObject.activeInHierarchy && ShipHull.PrefabName != null)
            CreateVisuals();
    }

    public void CreateVisuals()
    {
        // A hull whose parent ship is dead gets no visual.
        if (ShipHull.ParentShip != null && !ShipHull.ParentShip.IsAlive)
            return;
        
        if (ShipIndependentHolder != null)
            ClearVisuals();
        // The holder is a new root object placed to match this view's parent, and the ship and
        // slot views are attached to it instead of to this view.
        ShipIndependentHolder = new GameObject();
        ShipIndependentHolder.transform.AlignWithObject(transform.parent);
        ShipIndependentHolder.name = ShipHull.PrefabName;
        CreatedShip = CreatePrefab();
        shipMeta = CreatedShip.GetComponent<ShipMeta>();
        // Removes a rotator or mover left from an earlier death or escape, which a pooled instance
        // can still carry.
        ClearShip();
        // Slot views and the selection reference need CreatedShip and the holder, so this comes
        // before the floating setup in InitializeState.
        InitializeShipHull();
        InitializeState();

        ShipIsVisible.Value = true;
    }

    public void ClearVisuals()
    {
        ShipIsVisible.Value = false;
        slots.Where(slot => slot != null).ForEach(slot =>
        {
            slot.Hide();
            slot.gameObject.SetActive(false);
            Destroy(slot.gameObject);
        });
        slots.Clear();
        // The hidden children are reactivated before despawning, so the pooled instance goes back
        // with them active.
        toShutDown.ForEach(x =>
        {
            if (x != null)
                x.SetActive(true);
        });
        toShutDown.Clear();
        // Despawns only while the pool still reports the ship as spawned, so a second ClearVisuals
        // skips it; the instance is returned under the pool's transform.
        if (CreatedShip != null && PoolManager.Pools["Hulls"].IsSpawned(CreatedShip.transform))
        {
            ClearShip();
            PoolManager.Pools["Hulls"].Despawn(CreatedShip.transform, PoolManager.Pools["Hulls"].transform);
            CreatedShip = null;
        }
        if (FloatingTarget != null)
            Destroy(FloatingTarget.gameObject);

        if (ShipIndependentHolder != null)
            Destroy(ShipIndependentHolder);
    }

    public GameObject CreatePrefab()
    {
        var shipObject = PoolManager.Pools["Hulls"].Spawn(ShipHull.PrefabName, ShipIndependentHolder.transform).gameObject;
        shipObject.transform.AlignWithObject(ShipIndependentHolder.transform);
        
        shipObject.SetActive(true);
        // Children that carry a Camera component are left in whatever state they were in.
        shipObject.ForEachChild(item =>
        {
            if (item.GetComponent<Camera>() == null)
                item.SetActive(true);
        });

        // The prefab must contain Slots, SelectionZone and Shields children, or reading
        // .gameObject on a missing one throws.
        toShutDown.Add(shipObject.transform.FindChild("Slots").gameObject);
        toShutDown.Add(shipObject.transform.FindChild("SelectionZone").gameObject);
        toShutDown.Add(shipObject.transform.FindChild("Shields").gameObject);

        return shipObject;
    }

    private void InitializeState()
    {
        // Floating is used only for a ship that belongs to a fleet with a current position.
        if (ShipHull.ParentShip != null && ShipHull.ParentShip.ParentFleet != null && ShipHull.ParentShip.ParentFleet.CurrentPosition != null)
            InitializeFloatingMode();
    }

    private void InitializeFloatingMode()
    {
        if (FloatingTarget != null)
        {
            Destroy(FloatingTarget.gameObject);
            FloatingTarget = null;
        }
        // Waits about 0.1 s, creates the floating target at the holder, and points the ship's
        // SmoothTransformConstraint at it with a maximum speed of 3.
        if (ShipHull.ParentShip.IsAlive)
            UpdateAsObservable().Delay(TimeSpan.FromSeconds(.1f)).Take(1).Subscribe(x =>
            {
                if (FloatingTarget == null)
                {
                    FloatingTarget = new GameObject().transform;
                    FloatingTarget.name = "Floating_Target_" + name;
                    if (ShipIndependentHolder != null)
                        FloatingTarget.transform.AlignWithObject(ShipIndependentHolder.transform);
                    else
                        Destroy(FloatingTarget.gameObject);
                }
                // Stops here if the ship or holder went away during the delay.
                if(CreatedShip == null || ShipIndependentHolder == null || FloatingTarget == null)
                    return;
                
                var trans = CreatedShip.GetComponent<SmoothTransformConstraint>();
                trans.target = FloatingTarget;
                trans.positionMaxSpeed = 3f;
                
                // Every 2 s the target moves to a random point 0.5 units from the holder, with a
                // tilt of up to 1 degree on x and y and 20 degrees on z relative to the holder.
                // This stops once the target is gone or the ship, target or holder is destroyed.
                UpdateAsObservable().Sample(TimeSpan.FromSeconds(2)).TakeWhile(_ => FloatingTarget != null).Subscribe(x2 =>
                {
                    if (FloatingTarget != null && ShipIndependentHolder != null)
                    {
                        FloatingTarget.position = UnityEngine.Random.onUnitSphere * .5f + ShipIndependentHolder.transform.position;
                        FloatingTarget.rotation = Quaternion.Euler(UnityEngine.Random.Range(-1f, 1f),
                            UnityEngine.Random.Range(-1f, 1f),
                            UnityEngine.Random.Range(-20f, 20f)) *
                                                  ShipIndependentHolder.transform.rotation;
                    }
                }).DisposeWith(CreatedShip).DisposeWith(FloatingTarget.gameObject).DisposeWith(ShipIndependentHolder.gameObject);
            });
    }

    public void PlayDeathExplosions()
    {
        if (!playedDead)
        {
            playedDead = true;
            InitializeDyingMode();
        }
    }

    /// <summary>
    /// Drifts up and forward at speed 10; after 1 s it plays the escape effect and sound and speeds
    /// straight forward at 600, and 3 s later it clears the visual. CreatedShip must exist.
    /// </summary>
    public void PlayEscape()
    {
        if (FloatingTarget != null)
        {
            Destroy(FloatingTarget.gameObject);
            FloatingTarget = null;
        }

        var mover = CreatedShip.AddComponent<SimpleObjectMover>();
        mover.direction = new Vector3(0, 1, 1);
        mover.speed = 10;
        UpdateAsObservable().Delay(TimeSpan.FromSeconds(1)).Take(1).Subscribe(x =>
        {
            var spawned = PoolManager.Pools["Effects"].Spawn("EscapeEffect", CreatedShip.transform.position, Quaternion.identity);
            // The effect returns to the pool once its particle system duration has passed.
            PoolManager.Pools["Effects"].Despawn(spawned, spawned.GetComponent<ParticleSystem>().duration);

            MasterAudio.PlaySound3DAtTransform("EngineEscape", CreatedShip.transform);

            mover.direction = new Vector3(0, 0, 1);
            mover.speed = 600;
            UpdateAsObservable().Delay(TimeSpan.FromSeconds(3)).Take(1).Subscribe(x2 => ClearVisuals()).DisposeWith(CreatedShip).DisposeWith(this);
        }).DisposeWith(CreatedShip).DisposeWith(this);
    }

    /// <summary>
    /// Spins and sinks the ship along (0, -1, -1) at speed 2, hides the toShutDown children and
    /// plays an explosion sound. About 6 s later it spawns the main explosion and clears the
    /// visual.
    /// </summary>
    private void InitializeDyingMode()
    {
        if (FloatingTarget != null)
        {
            Destroy(FloatingTarget.gameObject);
            FloatingTarget = null;
        }
        if (CreatedShip == null)
            return;
        var rotator = CreatedShip.AddComponent<RandomRotator>();
        rotator.MaxSpeed = 25;
        rotator.UpdateRotation();
        var mover = CreatedShip.AddComponent<SimpleObjectMover>();
        mover.direction = new Vector3(0, -1, -1);
        mover.speed = 2;
        toShutDown.ForEach(x => x.SetActive(false));
        MasterAudio.PlaySound3DFollowTransformAndForget("ShipExplosion", CreatedShip.transform);

        UpdateAsObservable().Delay(TimeSpan.FromSeconds(6)).Take(1).Subscribe(x =>
        {
            if (!PoolManager.Pools.ContainsKey("Effects") || CreatedShip == null)
                return;
            var effect = PoolManager.Pools["Effects"].Spawn(GlobalColorsHolder.Instance.shipBaseExplosionEffect.transform, CreatedShip.transform.position, Quaternion.identity);
            PoolManager.Pools["Effects"].Despawn(effect,
                effect.GetComponent<ParticleSystem>().duration + effect.GetComponent<ParticleSystem>().startLifetime * 2);
            ClearVisuals();
        }).DisposeWith(CreatedShip).DisposeWith(this);
        
        // The interval is drawn once per call, from 0.5 to 1.5 s; for example, Random.value 0.3
        // gives a small explosion about every 0.8 s until the ship is cleared.
        UpdateAsObservable().Sample(TimeSpan.FromSeconds(.5f + UnityEngine.Random.value)).TakeWhile(_=>CreatedShip != null).Subscribe(x2 =>
        {
            if (!PoolManager.Pools.ContainsKey("Effects") || CreatedShip == null)
                return;
            var effect = PoolManager.Pools["Effects"].Spawn(GlobalColorsHolder.Instance.shipSubExplosionEffect.transform, GetRandomHullPointWorld(), Quaternion.Euler(UnityEngine.Random.insideUnitSphere * 180));
            PoolManager.Pools["Effects"].Despawn(effect, effect.GetComponent<ParticleSystem>().duration + effect.GetComponent<ParticleSystem>().startLifetime * 2);
        }).DisposeWith(CreatedShip).DisposeWith(this);

        // Adds two near-immediate small explosions, about 0.02 s apart, at the start of dying.
        UpdateAsObservable().Sample(TimeSpan.FromSeconds(0.02f)).TakeWhile(_=>CreatedShip != null).Take(2).Subscribe(x2 =>
        {
            if (!PoolManager.Pools.ContainsKey("Effects") || CreatedShip == null)
                return;

            var effect = PoolManager.Pools["Effects"].Spawn(GlobalColorsHolder.Instance.shipSubExplosionEffect.transform, GetRandomHullPointWorld(), Quaternion.Euler(UnityEngine.Random.insideUnitSphere * 180));
            PoolManager.Pools["Effects"].Despawn(effect, effect.GetComponent<ParticleSystem>().duration + effect.GetComponent<ParticleSystem>().startLifetime * 2);
        }).DisposeWith(CreatedShip).DisposeWith(this);
    }

    /// <summary>
    /// Both components may be absent; only the ones found are destroyed.
    /// </summary>
    private void ClearShip()
    {
        var rotator = CreatedShip.GetComponent<RandomRotator>();
        if (rotator != null)
            Destroy(rotator);
        var mover = CreatedShip.GetComponent<SimpleObjectMover>();
        if (mover != null)
            Destroy(mover);
    }

    public Transform GetTopDownCameraPosition()
    {
        // Transform.Find returns null when the prefab lacks the named child; the three getters
        // below work the same way.
        return CreatedShip.transform.Find("ShipInfoCamera");
    }

    public Transform GetBattleCameraPosition()
    {
        return CreatedShip.transform.Find("ShipBattleCamera");
    }

    public Transform GetInventoryCameraPosition()
    {
        return CreatedShip.transform.Find("InventoryCamera");
    }

    public Transform GetSlotsHolder()
    {
        return CreatedShip.transform.Find("Slots");
    }

    /// <summary>
    /// Picks a random mesh vertex and converts it to world space, and returns the origin when no
    /// ship exists.
    /// </summary>
    public Vector3 GetRandomHullPointWorld()
    {
        if (CreatedShip == null)
            return Vector3.zero;
        var meshFilter = CreatedShip.GetComponent<MeshFilter>();
        var vertices = meshFilter.mesh.vertices;
        var randomPoint = UnityEngine.Random.Range(0, vertices.Length);
        return meshFilter.transform.TransformPoint(vertices[randomPoint]);
    }

    private List<ShipSlotHullView> slots = new List<ShipSlotHullView>();

    private void InitializeShipHull()
    {
        slots.Clear();
        var slotsHolder = GetSlotsHolder();
        // Each marker under Slots is matched to the first slot model with the same name, and
        // markers with no match get no view.
        slotsHolder.ForEachChild(x =>
        {
            var slotName = x.name;
            var slot = ShipHull.Slots.FirstOrDefault(slotModel => slotModel.Name == slotName);
            if (slot != null)
            {
                var slotView = CreateSlotView(slot);
                // The slot view follows its marker through the constraint while being parented to
                // the holder, so ClearVisuals can destroy it apart from the pooled ship.
                slotView.transform.ConstraintTo(x.transform);
                slotView.transform.AttachToParent(ShipIndependentHolder.transform);
                slots.Add(slotView);
            }
        });

        var selectionZone = CreatedShip.transform.FindChild("SelectionZone").gameObject;

        // The selection zone gets a reference back to this view, added if missing; the ship root
        // must already carry its own ViewBaseReference.
        var baseRef = selectionZone.GetComponent<ViewBaseReference>();
        if (baseRef == null)
            baseRef = selectionZone.AddComponent<ViewBaseReference>();
        baseRef.ViewBase = this;

        var shipBaseRef = CreatedShip.GetComponent<ViewBaseReference>();
        shipBaseRef.ViewBase = this;

        UpdateSkin();
    }

    public void UpdateSkin()
    {
        if (ShipIndependentHolder == null)
            return;
        // Reactivates the children hidden by dying mode before applying the skin.
        toShutDown.ForEach(x => x.SetActive(true));
        if (ShipHull.ParentShip != null)
        {
            ShipIndependentHolder.SetActive(true);
            // A ship in a fleet takes its faction's SkinId; a ship without a fleet, or a hull
            // without a ship, uses skin 0.
            shipMeta.ApplySkin(ShipHull.ParentShip.ParentFleet != null ? ShipHull.ParentShip.ParentFleet.Faction.SkinId : 0);
        }
        else
        {
            shipMeta.ApplySkin(0);
        }
    }

    /// <summary>
    /// Weapon slots get a WeaponSlotHullView and item slots a SupportSlotHullView; any other slot
    /// type throws.
    /// </summary>
    private ShipSlotHullView CreateSlotView(ShipSlotViewModel slot)
    {
        var weaponSlot = slot as WeaponSlotViewModel;
        if (weaponSlot != null)
            return CreateView<WeaponSlotHullView>(weaponSlot);
        var itemSlot = slot as ItemSlotViewModel;
        if (itemSlot != null)
            return CreateView<SupportSlotHullView>(itemSlot);

        throw new Exception("Unknown slot type " + slot);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if (ShipHull.PrefabName != null)
            ReCreate();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        ClearVisuals();
    }
}
