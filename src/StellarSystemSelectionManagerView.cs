/*
 * Shows the info panel for whatever the selection system currently holds and points the matching
 * fleet travel panel at it. A selected body takes priority over a selected system. A star or a
 * planet opens its own panel, and a system opens the system panel, which travels to that system's
 * star. The player's fleet comes from the GameRootManager view model, resolved in AfterBind.
 */
using UniRx;
using UnityEngine;


public class StellarSystemSelectionManagerView : StellarSystemSelectionManagerViewViewBase
{
    public StellarSystemUiInfoView StellarUiInfo;
    public FleetTravelUiView StellarFleetTravelUiView;

    public StarUiInfoView StarUiInfo;
    public FleetTravelUiView StarFleetTravelUiView;

    public PlanetUiInfoView PlanetUiInfo;
    public FleetTravelUiView PlanetFleetTravelUiView;

    /// <summary>
    /// Resolved by the key "GameRootManager" in AfterBind; its PlayerFleet is handed to each travel
    /// panel.
    /// </summary>
    public GameRootManagerViewModel GameRootManager;

    public override void AfterBind()
    {
        base.AfterBind();

        GameRootManager = GameManager.Container.Resolve<GameRootManagerViewModel>("GameRootManager");
    }

    public override void SelectionChangedChanged(bool value)
    {
        base.SelectionChangedChanged(value);
        // All panels are hidden first; only the one matching the current selection is turned on.
        StarUiInfo.gameObject.SetActive(false);
        PlanetUiInfo.gameObject.SetActive(false);
        StellarUiInfo.gameObject.SetActive(false);
        // Only info panels are hidden above, so the travel panels keep whatever Fleet and
        // travelLocation they last received.
        if (SelectionSystem.SelectedExplorableBody != null)
        {
            if (SelectionSystem.SelectedExplorableBody is StarViewModel)
            {
                StarUiInfo.gameObject.SetActive(true);
                StarUiInfo.ExplorableBody = SelectionSystem.SelectedExplorableBody;

                StarFleetTravelUiView.Fleet = GameRootManager.PlayerFleet;
                StarFleetTravelUiView.travelLocation.Value = SelectionSystem.SelectedExplorableBody;
            }
            else if (SelectionSystem.SelectedExplorableBody is PlanetViewModel)
            {
                PlanetUiInfo.gameObject.SetActive(true);
                PlanetUiInfo.ExplorableBody = SelectionSystem.SelectedExplorableBody;

                PlanetFleetTravelUiView.Fleet = GameRootManager.PlayerFleet;
                PlanetFleetTravelUiView.travelLocation.Value = SelectionSystem.SelectedExplorableBody;
            }
        }
        else if (SelectionSystem.SelectedStellarSystem != null)
        {
            StellarUiInfo.gameObject.SetActive(true);
            StellarUiInfo.StellarSystem = SelectionSystem.SelectedStellarSystem;

            StellarFleetTravelUiView.Fleet = GameRootManager.PlayerFleet;
            // The travel target for a whole system is its Star, not the system itself.
            StellarFleetTravelUiView.travelLocation.Value = SelectionSystem.SelectedStellarSystem.Star;
        }
    }

}
