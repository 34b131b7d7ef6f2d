using System;
using UniRx;
using UnityEngine;

public class NavigationView : NavigationViewViewBase
{
    public GameObject galaxyScreen;
    public GameObject stellarSystemScreen;
    public GameObject fleetScreen;
    public StellarSystemCloseView StellarSystemCloseView;
    public UIButton GalaxyButton;
    public UIButton StellarButton;
    public UIButton FleetButton;
    public UIButton PlanetButton;
    public StellarGalaxyFleetView galaxyPlayerView;
    public GameRootManagerView gameRootManager;

    private bool onPlanet;

    public override void Start()
    {
        base.Start();
        TravelRoot.mode = TravelScreenMode.GLOBAL;
        // SampleFrame(3).Take(1) runs the callback once after a few frames, so the player fleet
        // position is read after the scene has had time to set up; AddBinding ties the
        // subscription to this view.
        this.AddBinding(this.UpdateAsObservable().SampleFrame(3).Take(1).Subscribe(_ =>
        {
            if (gameRootManager.GameRootManager.PlayerFleet.CurrentPosition != null && gameRootManager.GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody != null)
                TravelRoot.mode = TravelScreenMode.SHIPS;
            else
                TravelRoot.mode = TravelScreenMode.SYSTEM;
        }));
    }

	public override void Update()
	{
		base.Update();
		if (gameRootManager.GameRootManager.PlayerFleet != null && gameRootManager.GameRootManager.PlayerFleet.CurrentPosition != null)
		{
			// Only one of the fleet and planet buttons is shown: the planet button when the fleet
			// is at an explorable body.
			onPlanet = gameRootManager.GameRootManager.PlayerFleet.CurrentPosition.ExplorableBody != null;
			FleetButton.gameObject.SetActive(!onPlanet);
			PlanetButton.gameObject.SetActive(onPlanet);
		}
	}

	public override void modeChanged(TravelScreenMode value)
	{
        try
        {
		    // A repeated mode returns at once, which also skips the final Stop call below.
		    if (TravelRoot.modeProperty.LastValue != null && TravelRoot.modeProperty.LastValue == value)
			    return;
            base.modeChanged(value);
            galaxyScreen.SetActive(false);
	        stellarSystemScreen.SetActive(false);
	        fleetScreen.SetActive(false);
            GalaxyButton.isEnabled = true;
	        StellarButton.isEnabled = true;
	        FleetButton.isEnabled = true;
            PlanetButton.isEnabled = true;
            switch (value) {
                // The galaxy screen also hands the player fleet to the galaxy fleet view, taken
                // from the scene manager cast to TravelSceneManager.
                case TravelScreenMode.GLOBAL:
                    Vectrosity.VectorLine.SetCamera3D(TravelCamerasHolder.Instance.Galaxy);
                    galaxyScreen.SetActive(true);
                    galaxyPlayerView.Fleet = ((TravelSceneManager)SceneManager).GameRootManager.PlayerFleet;
                    GalaxyButton.isEnabled = false;
                    gameRootManager.Stop();
                    break;
                case TravelScreenMode.SYSTEM:
                    Vectrosity.VectorLine.SetCamera3D(TravelCamerasHolder.Instance.Stellar);
                    stellarSystemScreen.SetActive(true);
                    StellarButton.isEnabled = false;
                    break;
                case TravelScreenMode.SHIPS:
                    Vectrosity.VectorLine.SetCamera3D(TravelCamerasHolder.Instance.Fleet);
                    fleetScreen.SetActive(true);
                    FleetButton.isEnabled = false;
                    // In fleet mode both the fleet and planet buttons are disabled, whichever of
                    // them is visible.
                    PlanetButton.isEnabled = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        catch (Exception ex)
        {
            // Any failure while switching, including an unknown mode, is logged instead of thrown,
            // and the code below still runs.
            Debug.LogError("Failed to change navigation:" + ex);
        }

        // Every mode except SYSTEM stops the game root manager, also after a logged failure.
        if (value != TravelScreenMode.SYSTEM)
            gameRootManager.Stop();
	}
}
