/*
 * Galaxy-map view of one stellar system: it spawns a pooled selection star linked back to this
 * view, a star presentation chosen by exploration state, and two UI markers, a title label and a
 * quest marker. A coroutine keeps the markers up to date: after a short delay it checks them every
 * fixed update while the object is active, creating the title once and adding or removing the
 * quest marker as planets gain or lose quest events. Disabling the view destroys both markers, and
 * enabling, starting or setting a title runs the coroutine again.
 */
using System.Collections;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public class StellarSystemGalaxyView : StellarSystemGalaxyViewViewBase
{
    public GameObject HasQuestTargetPrefab;
    public GameObject TitlePrefab;

    private Transform presentation;
    private Transform selection;
    private GameObject hasQuestTargetMarker;
    private GameObject titleUiMarker;

    public override void AfterBind()
    {
        base.AfterBind();

        // The SelectionZone child gets a reference to this view, so input on that zone can reach
        // this system's view.
        selection = PoolManager.Pools["Space"].Spawn("Star", Vector3.zero, Quaternion.identity);
        selection.transform.FindChild("SelectionZone").GetComponent<ViewBaseReference>().ViewBase = this;
        selection.parent = transform;
        selection.localPosition = Vector3.zero;

        PopulateMarkers();
    }

    public void SetTarget(GameObject target)
    {
        // Only stores the prefab; the coroutine picks it up on its next pass.
        HasQuestTargetPrefab = target;
    }

    public override void Start()
    {
        base.Start();
        PopulateMarkers();
    }

    public void SetTitle(GameObject title)
    {
        TitlePrefab = title;
        PopulateMarkers();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        PopulateMarkers();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        HideMarkers();
    }

    public void PopulateMarkers()
    {
        // Unity does not start coroutines on an inactive object, so nothing runs until the view is
        // active; OnEnable calls this again when it becomes active.
        if (gameObject.activeInHierarchy)
            StartCoroutine(ShowMarker());
    }

    public void HideMarkers()
    {
        if (titleUiMarker != null)
        {
            Destroy(titleUiMarker);
            titleUiMarker = null;
        }
        if (hasQuestTargetMarker != null)
        {
            Destroy(hasQuestTargetMarker);
            hasQuestTargetMarker = null;
        }
    }

    private IEnumerator ShowMarker()
    {
        yield return new WaitForSeconds(0.1f);

        while (gameObject.activeInHierarchy)
        {
            // The title marker is created once per activation and is removed only by HideMarkers.
            if (TitlePrefab != null && titleUiMarker == null && gameObject.activeInHierarchy)
            {
                titleUiMarker = Instantiate(TitlePrefab);
                var constraint = titleUiMarker.GetComponent<WorldTo2DCameraConstraint>();
                // The label follows the selection star, projected from the galaxy camera into the
                // UI camera; it relies on selection having been spawned in AfterBind.
                constraint.target = selection.transform;
                constraint.targetCamera = TravelCamerasHolder.Instance.Galaxy;
                constraint.orthoCamera = GlobalColorsHolder.Instance.UiCamera;
                var view = titleUiMarker.GetComponent<StarUiMapMarker>();
                view.Star = StellarSystem.Star as StarViewModel;
                titleUiMarker.transform.AttachToNguiParent(GlobalColorsHolder.Instance.UiRoot.transform);
            }

            if (HasQuestTargetPrefab != null && gameObject.activeInHierarchy)
            {
                // A system counts as a quest target when any planet has an event with Quest set;
                // this is checked again on each pass.
                var hasQuestPlanet = StellarSystem.Planets.Any(planet => planet.Events.Any(storyEvent => storyEvent.Quest));

                if (hasQuestPlanet && hasQuestTargetMarker == null)
                {
                    hasQuestTargetMarker = Instantiate(HasQuestTargetPrefab);
                    hasQuestTargetMarker.transform.AttachToParent(transform);
                }
                else if (!hasQuestPlanet && hasQuestTargetMarker != null)
                {
                    Destroy(hasQuestTargetMarker);
                    hasQuestTargetMarker = null;
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public override void SelectedChanged(bool value)
    {
        base.SelectedChanged(value);
        // The marker may not exist yet, since the coroutine creates it after a delay.
        if(titleUiMarker != null)
            titleUiMarker.GetComponent<StarUiMapMarker>().SetForcedSelection(value);
    }

    public override void LocationChanged(Vector3 location)
    {
        base.LocationChanged(location);
        // The view's world position follows the system's Location.
        transform.position = location;
    }

    public override void ExploredChanged(bool value)
    {
        base.ExploredChanged(value);
        // presentationStyle stays empty, so the prefab name is the star's PrefabName alone.
        var presentationStyle = string.Empty;

        // The old presentation goes back to the pool before a new one is spawned, so repeated
        // changes leave one presentation attached.
        if (presentation != null)
            PoolManager.Pools["Space"].Despawn(presentation);

        if (StellarSystem.Explored)
        {
            presentation = PoolManager.Pools["Space"].Spawn(StellarSystem.Star.PrefabName + presentationStyle, Vector3.zero, Quaternion.identity);
            // Explored stars are scaled to 0.45 on every axis; the unexplored placeholder keeps
            // its pooled scale.
            presentation.transform.localScale = Vector3.one * 0.45f;
        }
        else
        {
            presentation = PoolManager.Pools["Space"].Spawn("UnexploredStar", Vector3.zero, Quaternion.identity);
        }

        presentation.parent = transform;
        presentation.localPosition = Vector3.zero;
    }
}
