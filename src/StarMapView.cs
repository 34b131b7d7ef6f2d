/*
 * Star body on the map, placed at the origin with a scale of 8. Show turns the body's sun light
 * into a centered point light. CreatePlanetInfos adds a UI info panel that follows the body on
 * screen.
 */
using UnityEngine;
using UFrame;
using PathologicalGames;

public class StarMapView : StarMapViewViewBase
{
    public override void Show()
    {
        base.Show();

        // Looks for a child named "Sun Light" on the base's stellarBody; if the child or its Light
        // is missing, the light is left alone.
        var lightContainer = stellarBody.transform.FindChild("Sun Light");
        if (lightContainer != null)
        {
            var light = lightContainer.GetComponent<Light>();
            if(light!=null)
            {
                // Centers the light on the body and makes it a point light.
                light.transform.localPosition = Vector3.zero;
                light.type = LightType.Point;
            }
        }
    }

    public override Vector3 GetObjectLocation()
    {
        return Vector3.zero;
    }

    public override GameObject CreatePlanetInfos(GameObject stellarBody)
    {
        // The info view is made from the star info prefab and attached under the UI root. Its
        // constraint maps the body's position, seen through the stellar camera, onto the UI
        // camera.
        var infoView = InstantiateView(GlobalColorsHolder.Instance.StarInfoPrefab, Star);
        infoView.transform.AttachToNguiParent(GlobalColorsHolder.Instance.UiRoot.transform);
        var constraint2d = infoView.GetComponent<WorldTo2DCameraConstraint>();
        constraint2d.orthoCamera = GlobalColorsHolder.Instance.UiCamera;
        constraint2d.target = stellarBody.transform;
        constraint2d.targetCamera = TravelCamerasHolder.Instance.Stellar;

        return infoView.gameObject;
    }

    public override Vector3 GetObjectScale()
    {
        // Uniform scale of 8 on each axis.
        return Vector3.one*8;
    }
}
