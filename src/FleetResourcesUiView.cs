/*
 * Binds each assigned resource displayer to the fleet stat with the matching type name, then works
 * out the fleet's fuel status. RecalculateValues turns the fleet's fuel consumption into days of
 * fuel left. A non-negative consumption power shows a refuelling label. Otherwise it sets warning
 * and danger thresholds worth 60 and 14 days of consumption and shows the days left. When the days
 * left fall to 14 or below, it stops the game and shows a one-time low-fuel dialog that offers
 * travel to the star of the current system.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class FleetResourcesUiView : FleetResourcesUiViewViewBase
{
	public Sprite FuelLackSprite;
	public GameRootManagerView GameRootManagerView;
	public ResourceStateDisplayer Fuel;
	public ResourceStateDisplayer Probes;
	public ResourceStateDisplayer Troopers;
	public ResourceStateDisplayer Metal;
	public ResourceStateDisplayer Crystals;
	public ResourceStateDisplayer Artifacts;
	public ResourceStateDisplayer Research;


	/// <summary>
	/// Latch that keeps the low-fuel dialog to one showing for each drop to 14 days or below; it
	/// clears once the days left go above 14.
	/// </summary>
	private bool _notifiedFuel;
	

	public override void AfterBind()
	{
		base.AfterBind();

		if (Fuel != null)
		{
			Fuel.ShowEverytime = true;
			// First throws when the fleet has no stat of this type, and so do the bindings below,
			// so every assigned displayer needs its stat to exist.
			Fuel.Bind(Fleet.Stats.First(x => x.Type.Name == EffectType.FUEL));
		}

		if(Probes!=null)
			Probes.Bind(Fleet.Stats.First(x => x.Type.Name == EffectType.PROBES));
		if(Troopers!=null)
			Troopers.Bind(Fleet.Stats.First(x => x.Type.Name == EffectType.TROOPERS));
		if (Metal != null)
			Metal.Bind(Fleet.Stats.First(x => x.Type.Name == EffectType.METAL));
		if (Crystals != null)
			Crystals.Bind(Fleet.Stats.First(x => x.Type.Name == EffectType.CRYSTALS));
		if (Artifacts != null)
			Artifacts.Bind(Fleet.Stats.First(x => x.Type.Name == EffectType.ARTIFACTS));



		if (Research != null)
			Research.Bind(Fleet.Stats.First(x => x.Type.Name == EffectType.RESEARCH));
        
		RecalculateValues();
	}

	public void RecalculateValues()
	{
		if (Fuel != null && Fleet != null)
		{
			var fleetFuelConsumption = Fleet.GetFleetFuelConsumption();
			if (fleetFuelConsumption.Power >= 0)
			{
				Fuel.SetLabelsText(Localization.Get("LABEL_REFUELING"));
			}
			else
			{
				var value = Mathf.Abs(fleetFuelConsumption.Power);
				// The thresholds are in fuel units: a consumption of 2 per day gives a warning at
				// 120 and a danger level at 28.
				Fuel.WarningValue = Mathf.CeilToInt(value*60); 
				Fuel.DangerValue = Mathf.CeilToInt(value*14);

				// Days left are rounded up, so 50 fuel at 2 per day gives 25 days and 51 fuel
				// gives 26.
				var fuelLeft = Mathf.CeilToInt(Fleet.Stats.GetStatValue(EffectType.FUEL) / value);
				
				Fuel.SetLabelsText("" + fuelLeft + " " + Localization.Get("LABEL_DAYS"));
				
				if (fuelLeft > 14)
					_notifiedFuel = false;

				if(fuelLeft <= 14 && !Fleet.NoNotificationOnLowFuel && !_notifiedFuel)
				{
					_notifiedFuel = true;

					// The game root is paused before the dialog is built, even if no star is found
					// below.
					if (GameRootManagerView != null)
						GameRootManagerView.Stop();

					var star = Fleet.CurrentPosition.StellarSystem.Star;
					// With no star, no dialog appears, but the latch has already been set.
					if (star != null)
					{
						var orbitStatus = star.OrbitStatus;
						bool isFuelEnough = false;
						if(orbitStatus!=null)
						{
							var effect = orbitStatus.Effects.FirstOrDefault(effect => effect.Type.Name == EffectType.FUEL_CONSUMPTION);
							if(effect!=null)
							{
								// The star is rated enough when its fuel-consumption effect
								// magnitude times the ship count exceeds the sum of the ships' own
								// fuel-consumption stats. That rating picks which star message the
								// dialog shows.
								var consumption = Mathf.Abs(effect.Power) * Fleet.Ships.Count;
								var total = Fleet.Ships.Select(ship => ship.ComputedStatuses.GetStatValue(EffectType.FUEL_CONSUMPTION)).DefaultIfEmpty(0).Sum();
								
								isFuelEnough = consumption > total;
							}
						}
						
						DialogWindowManager.Instance.ShowDialog()
							.PopulateTitle(Localization.Get("TITLE_LOW_FUEL"))
							.PopulateSubTitle(Localization.Get("TITLE_LOW_FUEL_SUB"))
							.PopulateIcon(FuelLackSprite)
							.AddText(Localization.Get("TITLE_LOW_FUEL_TEXT"))
							
							.AddText(Localization.Get(!isFuelEnough
								? "TITLE_LOW_FUEL_TEXT_STAR_NOT_ENOUGH"
								: "TITLE_LOW_FUEL_TEXT_STAR_ENOUGH"))

							.SetPositiveAction("BUTTON_LOW_FUEL",
								() => Fleet.TargetPosition = new FleetPosition(Fleet.CurrentPosition.StellarSystem.Star))
							.AddCustomAction("BUTTON_DONT_REMIND", () =>
							{
								Fleet.NoNotificationOnLowFuel = true;
							})
							.FinalizeLayout();
					}
				}
				
			}
		}
	}
}
