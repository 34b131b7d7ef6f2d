/*
 * Places an explorable body in the close-up scene with a position that depends on quality level, a
 * scale that shrinks as TravelDistance grows, and a random turn about the vertical axis. It puts
 * layer 15 on the body and its children, and it offers no selection and no planet info object.
 */
using UnityEngine;

public abstract class CloseUpExplorableBodyView : CloseUpExplorableBodyViewViewBase
{
    public bool Inversed;
    public float TravelDistance = 1;

    public override void Show()
    {
        base.Show();

        stellarBody.gameObject.SetActive(gameObject.activeInHierarchy);

        if (dangerZone != null)
            dangerZone.gameObject.SetActive(false);
    }
    
    public override Vector3 GetObjectLocation()
    {
        if (QualitySettings.GetQualityLevel() >= Consts.ADVANCED_PLANETS_QUALITY_LEVEL)
        {
            // At or above the advanced quality level the body sits off-centre at depth 122.2;
            // below it, the body is centred at depth 621.2. Inversed flips the sign of the depth.
            const float DEPTH = 50.8f + 71.4f;
            return new Vector3(373, -160, Inversed ? -DEPTH : DEPTH);
        }
        else
        {
            const float DEPTH = 450.8f + 170.4f;
            return new Vector3(0, -0, Inversed ? -DEPTH : DEPTH);
        }
    }

    public void Refresh()
    {
        // Hiding and then showing rebuilds the body from the current settings.
        Hide();
        Show();
    }

    public override bool HasSelection()
    {
        return false;
    }

    public override Vector3 GetObjectScale()
    {
        // The scale is 300 divided by the distance clamped to at least 1: a distance of 3 gives
        // 100, and a distance of 0 or less gives 300 with no division by zero.
        return Vector3.one * (300 / Mathf.Max(TravelDistance, 1));
    }

    public override void ApplyLayer(GameObject stellarBody)
    {
        stellarBody.ApplyLayerToObjectWithChildren(15);
    }

    public override GameObject CreatePlanetInfos(GameObject stellarBody)
    {
        return null;
    }

    public override Vector3 GetObjectRotation()
    {
        return Vector3.up * Random.Range(-360f, 360f);
    }
}
