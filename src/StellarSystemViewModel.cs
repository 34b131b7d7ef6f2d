/*
 * Keeps a stellar system's galaxy location, star, planets, status, quest and flags, and computes
 * points inside the system from its planets' orbits. GetJumpPoint and GetRandomSystemPoint both
 * scale by GetSystemRadius, so a planet on a wider orbit moves every jump point outward and widens
 * the random area. Setting the star or status, or adding planets, points those objects'
 * ParentStellarSystem back here. ParentGalaxy must be set before GetActiveWormholes is called. The
 * NextStep, Select and Deselect commands forward to the StellarSystemControllerBase given to
 * WireCommands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One stellar system of the galaxy: a star with its planets at Location in the galaxy. Positions
/// inside the system (planets, fleets, jump points) are local to it, with the star at the origin.
/// </summary>
public class StellarSystemViewModel : StellarSystemViewModelBase
{
    public StellarSystemViewModel(StellarSystemControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public StellarSystemViewModel()
    {
    }

    /// <summary>
    /// The galaxy's wormholes that have this system at one end.
    /// </summary>
    public IEnumerable<Wormhole> GetActiveWormholes()
    {
        // Where is deferred, so the filter runs each time the result is enumerated and sees the
        // galaxy's wormholes as they are at that moment.
        return ParentGalaxy.Wormholes.Where(wormhole => wormhole.Connects(this));
    }

    /// <summary>
    /// Where the way to other leaves this system: on the XZ plane, one orbit step beyond the outermost
    /// planet, in the direction of other's Location. The same pair always gives the same point, so a
    /// fleet moving onto it stops exactly there.
    /// </summary>
    public Vector3 GetJumpPoint(StellarSystemViewModel other)
    {
        var direction = other.Location - Location;
        // The height difference is dropped to keep the point on the XZ plane; if both systems
        // share X and Z, the direction is zero, normalized returns zero, and the jump point falls
        // on the star.
        direction.y = 0f;
        // Example: this system at (0,0,0), other at (30,5,40) and outermost orbit 10: the
        // direction (30,0,40) normalizes to (0.6,0,0.8), and the point is (0.6,0,0.8) times 10 +
        // SYSTEM_ORBIT_STEP.
        return direction.normalized * GetSystemRadius();
    }

    /// <summary>
    /// A random point of the system on the XZ plane, at most as far from the star along X and along Z
    /// as the jump points are.
    /// </summary>
    public Vector3 GetRandomSystemPoint()
    {
        return Vector3.zero.RandomInXZPlane(GetSystemRadius());
    }

    private float GetSystemRadius()
    {
        // Only entries that are PlanetViewModel count, and other bodies in Planets are ignored;
        // with none, DefaultIfEmpty makes the radius just SYSTEM_ORBIT_STEP. Example: orbits 3, 7
        // and 5 give 7 + SYSTEM_ORBIT_STEP.
        return Planets.OfType<PlanetViewModel>().Select(planet => planet.Orbit).DefaultIfEmpty(0f).Max() + Consts.SYSTEM_ORBIT_STEP;
    }

    #region Properties

    public virtual P<Vector3> LocationProperty { get { return _LocationProperty; } }
    public virtual Vector3 Location
    {
        get { return _LocationProperty.Value; }
        set { _LocationProperty.Value = value; }
    }
    public virtual P<ExplorableBodyViewModel> StarProperty { get { return _StarProperty; } }
    public virtual ExplorableBodyViewModel Star
    {
        get { return _StarProperty.Value; }
        // Only a non-null star is linked back; a replaced star keeps its old ParentStellarSystem.
        set { _StarProperty.Value = value; if (value != null) value.ParentStellarSystem = this; }
    }
    public virtual P<string> NameKeyProperty { get { return _NameKeyProperty; } }
    public virtual string NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }
    public virtual P<bool> SelectedProperty { get { return _SelectedProperty; } }
    public virtual bool Selected
    {
        get { return _SelectedProperty.Value; }
        set { _SelectedProperty.Value = value; }
    }
    public virtual P<bool> ExploredProperty { get { return _ExploredProperty; } }
    public virtual bool Explored
    {
        get { return _ExploredProperty.Value; }
        set { _ExploredProperty.Value = value; }
    }
    public virtual P<StatusViewModel> StellarSystemStatusProperty { get { return _StellarSystemStatusProperty; } }
    public virtual StatusViewModel StellarSystemStatus
    {
        get { return _StellarSystemStatusProperty.Value; }
        set { _StellarSystemStatusProperty.Value = value; if (value != null) value.ParentStellarSystem = this; }
    }
    public virtual P<QuestViewModel> QuestCreatorProperty { get { return _QuestCreatorProperty; } }
    public virtual QuestViewModel QuestCreator
    {
        get { return _QuestCreatorProperty.Value; }
        // Unlike the star and status, a quest set here gets no parent link.
        set { _QuestCreatorProperty.Value = value; }
    }
    public virtual ModelCollection<ExplorableBodyViewModel> Planets { get { return _PlanetsProperty; } }

    #endregion

    #region Commands

    public virtual CommandWithSender<StellarSystemViewModel> NextStep
    {
        get { return _NextStep; }
        set { _NextStep = value; }
    }
    public virtual CommandWithSender<StellarSystemViewModel> Select
    {
        get { return _Select; }
        set { _Select = value; }
    }
    public virtual CommandWithSender<StellarSystemViewModel> Deselect
    {
        get { return _Deselect; }
        set { _Deselect = value; }
    }

    #endregion

    #region Parents

    private GalaxyViewModel _ParentGalaxy;
    private QuestViewModel _ParentQuest;

    public virtual GalaxyViewModel ParentGalaxy
    {
        get { return _ParentGalaxy; }
        set { _ParentGalaxy = value; }
    }
    public virtual QuestViewModel ParentQuest
    {
        get { return _ParentQuest; }
        set { _ParentQuest = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        var stellarSystemController = controller as StellarSystemControllerBase;
        NextStep = new CommandWithSender<StellarSystemViewModel>(this, stellarSystemController.NextStep);
        Select = new CommandWithSender<StellarSystemViewModel>(this, stellarSystemController.Select);
        Deselect = new CommandWithSender<StellarSystemViewModel>(this, stellarSystemController.Deselect);
    }

    /// <summary>
    /// The star, status, quest and planets are written only on deep serialization; Read follows the
    /// same keys, order and conditions.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        // Location, NameKey, Selected and Explored are written on every serialization, so a
        // shallow write keeps the system's place and flags but not its contents.
        stream.SerializeVector3("Location", Location);
        if (stream.DeepSerialize) stream.SerializeObject("Star", Star);
        stream.SerializeString("NameKey", NameKey);
        stream.SerializeBool("Selected", Selected);
        stream.SerializeBool("Explored", Explored);
        if (stream.DeepSerialize) stream.SerializeObject("StellarSystemStatus", StellarSystemStatus);
        if (stream.DeepSerialize) stream.SerializeObject("QuestCreator", QuestCreator);
        if (stream.DeepSerialize) stream.SerializeArray("Planets", Planets);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        Location = stream.DeserializeVector3("Location");
        // The star goes through its setter, so a loaded star gets this system as its
        // ParentStellarSystem.
        if (stream.DeepSerialize) Star = stream.DeserializeObject<ExplorableBodyViewModel>("Star");
        NameKey = stream.DeserializeString("NameKey");
        // Selected is restored directly, without running Select, so a load does not update the
        // selection system's slots.
        Selected = stream.DeserializeBool("Selected");
        Explored = stream.DeserializeBool("Explored");
        if (stream.DeepSerialize) StellarSystemStatus = stream.DeserializeObject<StatusViewModel>("StellarSystemStatus");
        if (stream.DeepSerialize) QuestCreator = stream.DeserializeObject<QuestViewModel>("QuestCreator");
        if (stream.DeepSerialize)
        {
            // Cleared first so a load replaces the planets; PlanetsCollectionChanged relinks them.
            Planets.Clear();
            Planets.AddRange(stream.DeserializeObjectArray<ExplorableBodyViewModel>("Planets"));
        }
    }

    public override void Unbind()
    {
        base.Unbind();
        // Detaching the handler stops an unbound system from linking planets added to it later.
        _PlanetsProperty.CollectionChanged -= PlanetsCollectionChanged;
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_LocationProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_StarProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SelectedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ExploredProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_StellarSystemStatusProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_QuestCreatorProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_PlanetsProperty, true, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("NextStep", NextStep) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Select", Select) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("Deselect", Deselect) { ParameterType = typeof(void) });
    }

    protected override void PlanetsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        // Clear raises a Reset without new items and removals carry none either, so both return
        // here; removed planets keep their ParentStellarSystem.
        if (args.NewItems == null) return;
        // Each added ExplorableBodyViewModel, including those added by a deep Read, gets this
        // system as parent.
        foreach (var item in args.NewItems.OfType<ExplorableBodyViewModel>()) item.ParentStellarSystem = this;
    }
}
