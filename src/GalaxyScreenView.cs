/*
 * Draws the galaxy map: one child star view per stellar system and one grey 3D line per wormhole,
 * built from the bound galaxy view model. Systems and wormholes present at bind time are populated
 * in AfterBind, and later ones arrive through the collection-added hooks. Each new system
 * re-centres the map camera on the mean system location and caps its distance at the farthest
 * system. Wormhole lines are destroyed on disable and redrawn from the galaxy's wormhole list on
 * enable.
 */
using System.Linq;
using Vectrosity;

public class GalaxyScreenView : GalaxyScreenViewViewBase
{
    public UnityEngine.GameObject TargetMarker;
    public UnityEngine.GameObject StarTitle;
    public CameraMapMover cameraMapMover;

    private System.Collections.Generic.List<VectorLine> wormholes = new System.Collections.Generic.List<VectorLine>();
    private System.Collections.Generic.List<StellarSystemGalaxyView> systems = new System.Collections.Generic.List<StellarSystemGalaxyView>();

    public override void AfterBind()
    {
        base.AfterBind();
        Galaxy.Systems.ForEach(x => PopulateSystem(x));
        Galaxy.Wormholes.ForEach(wormhole => PopulateWormhole(wormhole));
    }

    public override void SystemsAdded(StellarSystemViewModel item)
    {
        base.SystemsAdded(item);
        PopulateSystem(item);
    }

    public void PopulateSystem(StellarSystemViewModel system)
    {
        // Skips a system that already has a view, since the same system can arrive both from
        // AfterBind and from SystemsAdded.
        if (systems.Any(x => x.StellarSystem == system))
            return;

        var systemView = CreateView<StellarSystemGalaxyView>(system);
        systemView.transform.parent = transform;
        systemView.SetTarget(TargetMarker);
        systemView.SetTitle(StarTitle);
        systems.Add(systemView);

        RecalculateCameraCenter();
    }

    public void RecalculateCameraCenter()
    {
        // Aggregate throws on an empty sequence, so an empty galaxy returns early and leaves the
        // camera settings as they were.
        if (Galaxy.Systems.Count == 0)
            return;

        // Example: systems at (0,0,0) and (10,0,0) give a centre of (5,0,0), and the next line
        // gives a maxDistance of 5.
        var centeredPosition = Galaxy.Systems.Select(system => system.Location).Aggregate((x, y) => x + y) / Galaxy.Systems.Count;
        var maxSystemDistance = Galaxy.Systems.Select(system => (system.Location - centeredPosition).magnitude).Max();

        cameraMapMover.center = centeredPosition;
        cameraMapMover.maxDistance = maxSystemDistance;
    }


    public override void WormholesAdded(Wormhole item)
    {
        base.WormholesAdded(item);
        PopulateWormhole(item);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if(Galaxy.Wormholes != null)
            Galaxy.Wormholes.ForEach(wormhole => PopulateWormhole(wormhole));
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Destroys every tracked line and empties the list, so that OnEnable rebuilds the lines
        // without keeping stale entries.
        VectorLine.Destroy(wormholes);
        wormholes.Clear();
    }

    public void PopulateWormhole(Wormhole wormhole)
    {
        // The colour passed here is replaced by grey a few lines below.
        var vectorLine = VectorLine.SetLine3D(GlobalColorsHolder.Instance.planetOrbitLineColor, wormhole.SideA.Location, wormhole.SideB.Location);
        vectorLine.color = UnityEngine.Color.gray;
        vectorLine.lineWidth = 1;
        vectorLine.active = true;
        vectorLine.layer = 0;
        vectorLine.Draw3DAuto();
        wormholes.Add(vectorLine);
    }

}
