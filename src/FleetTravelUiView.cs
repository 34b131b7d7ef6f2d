/*
 * Drives a travel button that moves the fleet to the selected body or star system. A selection
 * change sets travelLocation, preferring a selected explorable body over a selected system's star.
 * The subscription made in Awake recalculates the button on every change, and so does each
 * non-null fleet position change. The button is off when there is no target or the target is the
 * current body. For a target in another system, it is on only if an active wormhole from the
 * current system connects to that system.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class FleetTravelUiView : FleetTravelUiViewViewBase
{


	public GameRootManagerView GameRootManagerView;
	public SelectionForwarder SelectionView;
	public NavigationView navigation;

	private UIButton _button;
    
	public P<ExplorableBodyViewModel> travelLocation = new P<ExplorableBodyViewModel>();
	
	public override void Awake()
	{
		base.Awake();
        
		_button = GetComponent<UIButton>();
		// The subscription is disposed together with this view.
		travelLocation.Subscribe(x => Recalculate()).DisposeWith(this);
	}

	public void OnSelectionChanged()
	{
		var body = SelectionView.SelectionSystem.SelectedExplorableBody;
		if (body != null)
		{
			travelLocation.Value = body;
			return;
		}
		
		var system = SelectionView.SelectionSystem.SelectedStellarSystem;
		if (system != null)
		{
			travelLocation.Value = system.Star;
			return;
		}

		travelLocation.Value = null;
	}

	public override void CurrentPositionChanged(FleetPosition value)
	{
		base.CurrentPositionChanged(value);

		if(value!=null)
			Recalculate();
	}

	public void Recalculate()
	{
		if (Fleet.CurrentPosition != null)
		{
			if (travelLocation.Value == null || travelLocation.Value == Fleet.CurrentPosition.ExplorableBody)
			{
				_button.isEnabled = false;
				return;
			}
		}

		// With no current position the button is simply enabled.
		if (Fleet.CurrentPosition!=null && travelLocation.Value!=null && travelLocation.Value.ParentStellarSystem != Fleet.CurrentPosition.StellarSystem)
		{
			var isConnected = Fleet.CurrentPosition.StellarSystem.GetActiveWormholes().Any(wormhole => 
				wormhole.Connects(travelLocation.Value.ParentStellarSystem));

			_button.isEnabled = isConnected;
		}
		else
			_button.isEnabled = true;
	}

	void OnClick()
	{
		try
		{
			// Within the same system the fleet moves to the body itself; for another system it
			// targets that system as a whole.
			if (travelLocation.Value.ParentStellarSystem == Fleet.CurrentPosition.StellarSystem)
				ExecuteTravel(new FleetPosition(travelLocation.Value));
			else
			{
				var targetStarSystem = travelLocation.Value.ParentStellarSystem;
				ExecuteTravel(new FleetPosition(targetStarSystem));
			}

			// After travelling, the selection is cleared, the button is turned off and the game
			// resumes.
			SelectionView.ExecuteReset();
			_button.isEnabled = false;

            if (navigation != null)
                navigation.TravelRoot.mode = TravelScreenMode.SYSTEM;
            
			GameRootManagerView.Play();
		}
		catch (Exception e)
		{
			Debug.LogError("Travelling failed: " + e);
		}
	}
}
