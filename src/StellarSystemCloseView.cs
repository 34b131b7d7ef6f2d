/*
 * Builds the close-up scene of one stellar system. It creates a star view, a view for each planet,
 * and a wormhole object at each jump point toward a connected system, all parented under this
 * transform. PopulateSystem destroys the previous views and wormhole objects first, so it can run
 * again for a new system. Enabling and disabling the view only shows or hides the star and planet
 * views.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using System.Linq;

public class StellarSystemCloseView : StellarSystemCloseViewViewBase
{
    public GameObject PlayerFleetDisplayPrefab;

    public GameObject WormholePrefab;
    private List<MapExplorableBodyView> children = new List<MapExplorableBodyView>();
    private List<GameObject> fleetsChildren = new List<GameObject>();
    private List<GameObject> wormholesChildren = new List<GameObject>();

    public override void AfterBind()
    {
        base.AfterBind();
        // Population is skipped while no system is bound.
        if (StellarSystem != null)
            PopulateSystem();
    }

    public override void NextStepExecuted()
    {
        base.NextStepExecuted();
    }

    public void PopulateSystem()
    {
        // Existing body views are destroyed and the list cleared first, so a repeated call leaves
        // no duplicates.
        children.Select(child => child.gameObject).DestroyGameOjects();
        children.Clear();

        var star = CreateView<StarMapView>(StellarSystem.Star);
        star.transform.parent = transform;
        children.Add(star);

        StellarSystem.Planets.ForEach(
            x =>
            {
                var planet = CreateView<PlanetMapView>(x);
                planet.transform.parent = transform;
                children.Add(planet);
            });

        fleetsChildren.DestroyGameOjects();
        fleetsChildren.Clear();

        wormholesChildren.DestroyGameOjects();
        wormholesChildren.Clear();

        // Wormholes are placed only when the system belongs to a galaxy.
        if (StellarSystem.ParentGalaxy != null)
            StellarSystem.ParentGalaxy.Wormholes.Where(wormhole => wormhole.Connects(StellarSystem))
                .ForEach(wormhole =>
                {
                    var other = wormhole.GetOther(StellarSystem);
                    // The wormhole object sits at this system's jump point toward the system on
                    // the other end.
                    var location = StellarSystem.GetJumpPoint(other);

                    var wormholeObject = Instantiate(WormholePrefab, location, Quaternion.identity) as GameObject;
                    // With worldPositionStays set to true, the jump point location is kept in
                    // world space after reparenting.
                    wormholeObject.transform.SetParent(transform, true);
                    wormholesChildren.Add(wormholeObject);
                });
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Only the star and planet views are shown and hidden here; the wormhole objects stay as
        // they are.
        children.ForEach(child => child.Show());
    }

    public override void OnDisable()
    {
        base.OnDisable();
        children.ForEach(child => child.Hide());
    }
}
