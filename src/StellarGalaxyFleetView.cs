/*
 * Shows the player's fleet on the galaxy map and draws a line for every wormhole touching its
 * current stellar system. The lines are rebuilt on each enable and each time the fleet moves to a
 * system, and destroyed on disable; activeWormholes holds the lines currently drawn. Start creates
 * a travel distance display under the fleet and, like a position change, re-runs OnEnable by hand
 * while active.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using System.Linq;

public class StellarGalaxyFleetView : StellarGalaxyFleetViewViewBase
{
    public GameObject TravelDistancePrefab;

    public CameraMapMover CameraController;
    GameObject travelDistanceDisplayer;

    List<VectorLine> activeWormholes = new List<VectorLine>();

    public override void Start()
    {
        base.Start();

        travelDistanceDisplayer = Instantiate(TravelDistancePrefab);
        travelDistanceDisplayer.AttachToParent(gameObject);

        // OnEnable runs before Start, at a point when travelDistanceDisplayer was still null and
        // the camera stayed uncentered. Calling it again here centers the camera.
        if (gameObject.activeInHierarchy)
            OnEnable();
    }

    public override void CurrentPositionChanged(FleetPosition value)
    {
        // A null position, or a position outside any stellar system, leaves the fleet and its
        // lines unchanged.
        if (value == null || value.StellarSystem == null)
            return;

        var nextLocation = value.StellarSystem.Location;
        transform.position = nextLocation;
        if (gameObject.activeInHierarchy)
            OnEnable();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Old lines are destroyed and the list cleared first, so repeated calls don't stack
        // duplicate lines.
        VectorLine.Destroy(activeWormholes);
        activeWormholes.Clear();

        if (Fleet != null && Fleet.CurrentPosition != null && Fleet.CurrentPosition.StellarSystem != null && Fleet.CurrentPosition.StellarSystem.ParentGalaxy != null)
            Fleet.CurrentPosition.StellarSystem.ParentGalaxy.Wormholes.Where(wormhole => wormhole.Connects(Fleet.CurrentPosition.StellarSystem))
                .ForEach(wormhole => PopulateActiveWormhole(wormhole));

        // The displayer is a child of this object, so centering on it follows the fleet's new
        // location.
        if (travelDistanceDisplayer != null)
            CameraController.CenterOnTarget(travelDistanceDisplayer.transform);
    }



    public override void OnDisable()
    {
        base.OnDisable();

        VectorLine.Destroy(activeWormholes);
        activeWormholes.Clear();
    }

    public void PopulateActiveWormhole(Wormhole wormhole)
    {
        var wormholeLine = VectorLine.SetLine3D(GlobalColorsHolder.Instance.activeWormholeColor,
            new Vector3[] { wormhole.SideA.Location, wormhole.SideB.Location });

        wormholeLine.lineWidth = 2.5f;
        // This color overrides the activeWormholeColor passed to SetLine3D.
        wormholeLine.color = (Color32)Color.blue;
        wormholeLine.active = true;
        wormholeLine.layer = 0;
        // Draw3DAuto keeps the line redrawn every frame until it is destroyed.
        wormholeLine.Draw3DAuto();
        activeWormholes.Add(wormholeLine);

    }
}
