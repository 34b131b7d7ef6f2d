/*
 * Shows a fleet up close: after binding it spawns one ship view per ship in a loose formation
 * three ships wide, then gives the fleet to the background view. Every enable, and every change
 * reported by the base class bindings (position, next step, journal add or remove), calls
 * InfoButtons.Populate. This keeps the action buttons in step with where the fleet is. Objects in
 * EnableOnEnable are switched on and off together with this view.
 */
using UnityEngine;
using System;

public class CloseFleetView : CloseFleetViewViewBase
{
    public TutorialShowerView TutorialShowerView;
    public FleetPositionBackgroundView fleetBackground;
    public GameObject[] EnableOnEnable;
    public PlanetActionsDialogsView InfoButtons;
    public UIButton FleetInfoButton;
    public GameObject FleetInfoScreen;

    private static readonly float SHIP_SIZE_SIDE = 29;
    private static readonly float SHIP_SIZE_DEPTH = 49;
    private static readonly float SHIP_RANDOM_MAX = 10;

    public override void AfterBind()
    {
        base.AfterBind();
        CreateShips();
        this.fleetBackground.Fleet = this.Fleet;
    }
    public override void OnEnable()
    {
        base.OnEnable();
        // These are the only objects this view switches on, and OnDisable switches the same list
        // off again.
        EnableOnEnable.ForEach(x => x.SetActive(true));
        InfoButtons.Populate();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        EnableOnEnable.ForEach(x => x.SetActive(false));
    }

    public override void CurrentPositionChanged(FleetPosition value)
    {
        base.CurrentPositionChanged(value);
        InfoButtons.Populate();
    }

    public override void NextStepExecuted()
    {
        base.NextStepExecuted();
        InfoButtons.Populate();
    }

    public override void JournalAdded(JournalEntry item)
    {
        base.JournalAdded(item);
        InfoButtons.Populate();
    }

    public override void JournalRemoved(JournalEntry item)
    {
        base.JournalRemoved(item);
        InfoButtons.Populate();
    }

    public void CreateShips()
    {
        // Each ship passes its index, which GetPosition turns into a slot in the formation.
        Fleet.Ships.Each((x, index) =>
        {
            var spawned = CreateView<CommonShipView>(x, GetPosition(index, x));
            // Reparenting to this view's parent makes the ship views siblings of the fleet view
            // instead of its children.
            spawned.transform.parent = transform.parent;
        });
    }

    public void OnBattle()
    {
        // SceneManager must be a TravelSceneManager; any other type makes the `as` cast null and
        // the TravelRoot access throw.
        var root = (SceneManager as TravelSceneManager).TravelRoot;
        root.Controller.ExecuteCommand(root.Battle);
    }
    private Vector3 GetPosition(int index, ShipViewModel ship)
    {
        // Three ships per row: index % 3 picks the column and the integer division index / 3 picks
        // the row, each shifted by 0.25. Index 4 gives x = 0.75, z = 0.75 and y = 7.5, so about
        // (21.75, 7.5, -36.75) before jitter. Later rows sit further back and higher. Each axis
        // then gets its own random factor, so placement changes on every spawn.
        float x = index % 3 - 0.25f;
        float z = index / 3 - 0.25f;
        float y = z * SHIP_RANDOM_MAX;
        return new Vector3(SHIP_SIZE_SIDE * x * UnityEngine.Random.Range(0.8f, 1.2f), y * UnityEngine.Random.Range(0.4f, 1.2f), -z * SHIP_SIZE_DEPTH * UnityEngine.Random.Range(0.9f, 1.1f));
    }

    public void ShowFleetInfo()
    {
        FleetInfoScreen.gameObject.SetActive(true);
    }
}
