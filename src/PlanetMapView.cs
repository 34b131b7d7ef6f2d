/*
 * Draws a planet on the map together with a circle marking its orbit. Start builds the orbit
 * circle around the world origin, with a radius equal to the planet's distance from it. After
 * that, the line's visibility follows the component's enable state until OnDestroy releases it.
 * CreatePlanetInfos spawns an info panel under the UI root that tracks the given body as seen by
 * the stellar travel camera.
 */
using UnityEngine;
using Vectrosity;
using PathologicalGames;

public class PlanetMapView : PlanetMapViewViewBase
{
    /// <summary>
    /// The point array passed in Start has SEGMENTS + 1 entries, because a continuous line of N
    /// segments needs N + 1 points.
    /// </summary>
    const int SEGMENTS = 60;

    private VectorLine circleOrbit;

    public override void PositionChanged(Vector3 value)
    {
        base.PositionChanged(value);
        InvalidatePosition();
    }

    public override Vector3 GetObjectLocation()
    {
        return Planet.Position;
    }

    public override void Start()
    {
        base.Start();
        circleOrbit = VectorLine.SetLine3D(GlobalColorsHolder.Instance.planetOrbitLineColor, new Vector3[SEGMENTS + 1]);
        circleOrbit.lineWidth = 1f;
        // The radius is the magnitude of the planet's position and the normal is Vector3.up, so
        // the circle lies flat around the origin; a planet at (30, 0, 40) gets a radius of 50.
        circleOrbit.MakeCircle(Vector3.zero, Vector3.up, Planet.Position.magnitude, SEGMENTS);
        circleOrbit.color = GlobalColorsHolder.Instance.planetOrbitLineColor;
        circleOrbit.active = true;
        circleOrbit.layer = 0;
        circleOrbit.Draw3D();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        VectorLine.Destroy(ref circleOrbit);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // The null check covers OnEnable running before Start has created the line.
        if (circleOrbit != null)
            circleOrbit.active = true;
    }


    public override void OnDisable()
    {
        base.OnDisable();
        if (circleOrbit != null)
            circleOrbit.active = false;
    }

    public override Vector3 GetObjectScale()
    {
        return Vector3.one * 5f;
    }

    public override GameObject CreatePlanetInfos(GameObject stellarBody)
    {
        // The info panel is created for this same planet view model and moved under the UI root.
        // Its constraint projects stellarBody, as seen by the stellar camera, into the
        // orthographic UI camera.
        var planetInfosHolder = InstantiateView(GlobalColorsHolder.Instance.PlanetInfoPrefab, Planet);
        planetInfosHolder.transform.AttachToNguiParent(GlobalColorsHolder.Instance.UiRoot.transform);
        var constraint = planetInfosHolder.GetComponent<WorldTo2DCameraConstraint>();
        constraint.orthoCamera = GlobalColorsHolder.Instance.UiCamera;
        constraint.target = stellarBody.transform;
        constraint.targetCamera = TravelCamerasHolder.Instance.Stellar;
        return planetInfosHolder.gameObject;
    }
}
