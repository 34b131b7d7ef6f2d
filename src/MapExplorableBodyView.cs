/*
 * Map view of an explorable body. While the view is active and bound to a body with a name key, it
 * keeps that body's prefab spawned from the "Space" pool, and it removes the prefab on disable or
 * destroy, or when rebound to an empty body. Show places the body through overridable location,
 * rotation, scale and layer hooks. It also adds a selection zone and a danger zone sized from the
 * patrol radius, and creates or retargets an info marker. Hide returns the body to the pool and
 * destroys the zones. InvalidatePosition slides the body toward its current target location.
 */
using UnityEngine;
using System;
using PathologicalGames;
using UniRx;

public abstract class MapExplorableBodyView : MapExplorableBodyViewViewBase
{
	/// <summary>
	/// Pooled instance of the body's prefab; it is non-null only between Show and the next Hide.
	/// </summary>
	protected GameObject stellarBody;
	GameObject planetInfoMarker;
	GameObject selectionZone;
	protected GameObject dangerZone;
	IDisposable planetMover;

	public override void EventsAdded (StoryEventViewModel item)
	{
		base.EventsAdded (item);
	}

	public override void EventsRemoved (StoryEventViewModel item)
	{
		base.EventsRemoved (item);
	}

	public override void PlanetForcesChanged (PlanetForces value)
	{
		base.PlanetForcesChanged (value);
	}

	public override void SelectedChanged (bool value)
	{
		base.SelectedChanged (value);
	}

	public override void AfterBind ()
	{
		base.AfterBind ();

		// A body without a name key counts as empty: the marker is destroyed and the spawned body
		// is hidden.
		if (this.ExplorableBody == null || this.ExplorableBody.NameKey == null){
			if (this.planetInfoMarker != null)
				GameObject.Destroy(this.planetInfoMarker);
			this.Hide();
			return;
		}

		// The marker is destroyed so that Show builds a new one for the newly bound body.
		if (this.planetInfoMarker != null) {
			GameObject.Destroy(this.planetInfoMarker);
			this.planetInfoMarker = null;
		}

		if(gameObject.activeInHierarchy)
			this.Show();
	}

	public override void Update ()
	{
		base.Update ();

		// Turns the marker on every frame, undoing the SetActive(false) that Show applies right
		// after creating it.
		if(this.planetInfoMarker != null)
			planetInfoMarker.SetActive(true);

	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();

		if (this.planetInfoMarker != null)
			GameObject.Destroy(this.planetInfoMarker);

		if (this.stellarBody != null)
			this.Hide();
	}

	public override void OnEnable ()
	{
		base.OnEnable ();

		// Like AfterBind, nothing is shown while no body or no name key is bound.
		if (this.ExplorableBody == null || this.ExplorableBody.NameKey == null)
			return;

		Show();

		if (planetInfoMarker != null)
			planetInfoMarker.SetActive(true);
	}

	public override void OnDisable ()
	{
		base.OnDisable ();

		if(this.planetInfoMarker != null)
			planetInfoMarker.SetActive(false);

		Hide();
	}

	public virtual bool HasSelection(){
		return true;
	}

	public virtual void Show()
	{
		// Showing again hides first, so the earlier pooled body and zones are released before new
		// ones are made.
		if (this.stellarBody != null)
			Hide();

		this.stellarBody = this.SpawnBody(ExplorableBody.PrefabName, GetObjectLocation()).gameObject;
		this.stellarBody.transform.position = GetObjectLocation();
		this.stellarBody.transform.localRotation = Quaternion.Euler(GetObjectRotation());
		this.stellarBody.transform.localScale = this.GetObjectScale();
		
		if (HasSelection()){

			this.selectionZone = GameObjectExtensions.CreateSelectionZoneOnGameObjectForView(base.gameObject, this, this.GetObjectScale().x);

			this.selectionZone.transform.ConstraintTo(this.stellarBody.transform);
		}

		// Calls the radius handler directly, now that the body exists, so the danger zone matches
		// the current radius.
		this.PatrolRadiusChanged(this.ExplorableBody.PatrolRadius);
		this.ApplyLayer(this.stellarBody);

		//Planet info
		if (this.planetInfoMarker == null) {
			this.planetInfoMarker = CreatePlanetInfos (this.stellarBody);
			if (this.planetInfoMarker != null)
				this.planetInfoMarker.SetActive (false);
		} else {
			//Update the planet target.
			this.refreshMarker ();
		}

	}

	public override void PatrolRadiusChanged (float value)
	{
		base.PatrolRadiusChanged (value);

		if (this.stellarBody == null || !gameObject.activeInHierarchy)
			return;

		// Example: a radius of 5 gives a zone scaled to 10 on each axis, since the scale is the
		// diameter; a radius of 0 or less removes any existing zone.
		if (this.ExplorableBody.PatrolRadius > 0 && this.dangerZone == null && gameObject.activeInHierarchy) {
			this.dangerZone = GameObject.Instantiate(GlobalColorsHolder.Instance.MapPlanetDangerZone) as GameObject;
			this.dangerZone.transform.ConstraintTo(this.stellarBody.transform);
			this.dangerZone.transform.localScale = Vector3.one * this.ExplorableBody.PatrolRadius * 2;
		}else if (this.ExplorableBody.PatrolRadius <= 0 && this.dangerZone != null){
			GameObject.Destroy(this.dangerZone);
			this.dangerZone = null;
		}
	}

	public virtual void Hide()
	{
		if (this.stellarBody != null && PoolManager.Pools ["Space"].IsSpawned (this.stellarBody.transform))
			PoolManager.Pools["Space"].Despawn(this.stellarBody.transform);

		if (this.selectionZone != null)
			GameObject.Destroy(this.selectionZone);

		if (this.dangerZone != null) {
			GameObject.Destroy (this.dangerZone);
			this.dangerZone = null;
		}

		this.selectionZone = null;
		this.stellarBody = null;
	}

	GameObject SpawnBody (string name, Vector3 position)
	{
		return PoolManager.Pools["Space"].Spawn(name, position, Quaternion.identity).gameObject;
	}

	public void InvalidatePosition () {
		if (this.stellarBody != null) {
			if (planetMover != null) {
				planetMover.Dispose();
				planetMover = null;
			}

			//Move Planet to present position.
			var currentPosition = this.stellarBody.transform.position;
			float percentage = 0f;
			// Each frame adds deltaTime divided by the turn duration to percentage; if that
			// duration were 2 seconds, the body would reach GetObjectLocation after about 2
			// seconds. TakeWhile ends the animation once percentage reaches 1.
			planetMover = this.UpdateAsObservable().TakeWhile(x => percentage < 1).Subscribe( x => {
				percentage += Time.deltaTime / Consts.ONE_TURN_TRANSMISSION_REAL_TIME ;
				stellarBody.transform.position = Vector3.Lerp(currentPosition, this.GetObjectLocation(), percentage);
			} ).DisposeWith(stellarBody);
		}
	}

	public virtual Vector3 GetObjectLocation (){
		return Vector3.zero;
	}

	public virtual Vector3 GetObjectRotation(){
		return Vector3.zero;
	}

	public virtual Vector3 GetObjectScale (){
		return Vector3.one;
	}

	public virtual void ApplyLayer(GameObject stellarBody){
		//No change of layer
	}

	/// <summary>
	/// Subclasses must override this, because Show calls it whenever no marker exists.
	/// </summary>
	public virtual GameObject CreatePlanetInfos (GameObject stellarBody){
		//Needs to be overriden.
		throw new NotImplementedException ();
	}

	void refreshMarker(){
		if (planetInfoMarker != null && stellarBody != null) {
			// Points the existing marker's constraint at the newly spawned body.
			var comp = planetInfoMarker.GetComponent("WorldTo2DCameraConstraint") as WorldTo2DCameraConstraint;
			comp.target = stellarBody.transform;
		}
	}
}
