/*
 * Shows a close-up of the celestial body behind a fleet: the body it sits at, or the body it is
 * heading to within its current stellar system. RefreshPlanet runs after binding and on every
 * change of current or target position. It first removes the old close-up, then has ShowBody build
 * a star or planet view with a travel distance. ShowBody also switches AdvancedInitialLight to
 * match the body type.
 */
using UnityEngine;

public class FleetPositionBackgroundView : FleetPositionBackgroundViewViewBase
{
	public Light AdvancedInitialLight;
	private CloseUpExplorableBodyView currentView;
	public bool Inversed;

	public override void AfterBind()
	{
		base.AfterBind();
		RefreshPlanet();
	}

	public override void CurrentPositionChanged(FleetPosition value)
	{
		base.CurrentPositionChanged(value);
		RefreshPlanet();
	}

	public override void TargetPositionChanged(FleetPosition value)
	{
		base.TargetPositionChanged(value);
		RefreshPlanet();
	}

	/// <summary>
	/// With no fleet or position, or when travelling to a body outside the current system, nothing
	/// is shown.
	/// </summary>
	private void RefreshPlanet()
	{
		if(Fleet == null || Fleet.CurrentPosition == null)
		{
			if(currentView != null)
			{
				Destroy(currentView.gameObject);
				currentView = null;
			}
		}
		else if(Fleet.CurrentPosition.ExplorableBody == null)
		{
			if(currentView != null)
			{
				Destroy(currentView.gameObject);
				currentView = null;
			}

			if(Fleet.TargetPosition != null && Fleet.TargetPosition.ExplorableBody != null && Fleet.TargetPosition.ExplorableBody.ParentStellarSystem == Fleet.CurrentPosition.StellarSystem) {
				// The distance to the target body is rounded up; for example, 2.3 becomes 3.
				var far = Mathf.CeilToInt((Fleet.CurrentPosition.GetFleetCoordinates() - Fleet.TargetPosition.GetBodyCoordinates()).magnitude);
				ShowBody(Fleet.TargetPosition.ExplorableBody, far);
			}
		}
		else
		{
			// Being at the body itself uses a distance of 1.
			ShowBody(Fleet.CurrentPosition.ExplorableBody, 1);
		}
	}

	private void ShowBody(ExplorableBodyViewModel body, float far)
	{
		if(currentView != null)
		{
			Destroy(currentView.gameObject);
			currentView = null;
		}

		// For a star whose pooled prefab has a "Sun Light" child, the extra light is turned off.
		if(body is StarViewModel)
		{
			currentView = CreateView<CloseUpStarView>(body);
			var bodyMesh = PathologicalGames.PoolManager.Pools["Space"].prefabs[body.PrefabName];
			var bodylight = bodyMesh.Find("Sun Light").GetComponent<Light>();

			if(bodylight != null && AdvancedInitialLight != null)
			{
				var light = AdvancedInitialLight.GetComponent<Light>();
				light.enabled = false;
			}
		}
		else if(body is PlanetViewModel)
		{
			// For a planet, the extra light is turned on and takes the colour of its system star's
			// "Sun Light".
			currentView = CreateView<CloseUpPlanetView>(body);
			var star = PathologicalGames.PoolManager.Pools["Space"].prefabs[body.ParentStellarSystem.Star.PrefabName];
			var starlight = star.Find("Sun Light").GetComponent<Light>();

			if(starlight != null && AdvancedInitialLight != null)
			{
				var light = AdvancedInitialLight.GetComponent<Light>();
				light.enabled = true;
				light.color = starlight.color;
			}
		}

		// The view is configured, parented at this transform's origin, and only then refreshed.
		currentView.Inversed = Inversed;
		currentView.TravelDistance = far;
		currentView.transform.parent = this.transform;
		currentView.transform.localPosition = Vector3.zero;
		currentView.Refresh();
		// At or above the advanced-planets quality level, this whole background is moved to a
		// fixed position.
		if(QualitySettings.GetQualityLevel() >= Consts.ADVANCED_PLANETS_QUALITY_LEVEL)
			transform.position = new Vector3(367.5f, -166f, -304f);
	}
}
