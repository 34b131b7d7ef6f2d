/// <summary>
/// Binds the explorable body's Selected, PatrolRadius and PlanetForces properties to overridable
/// Changed hooks, and its Events collection to add and remove hooks. Each binding has its own
/// hidden toggle, and every toggle defaults to true. Subclasses react by overriding the empty
/// virtual methods, and Bind wires only the toggles that are still enabled.
/// </summary>
public class MapExplorableBodyViewViewBase : ExplorableBodyViewBase {
	[UnityEngine.HideInInspector]
	[UFToggleGroup("Selected")]
	[UFRequireInstanceMethod("SelectedChanged")]
	public bool _BindSelected = true;
	[UFRequireInstanceMethod("PatrolRadiusChanged")]
	[UnityEngine.HideInInspector]
	[UFToggleGroup("PatrolRadius")]
	public bool _BindPatrolRadius = true;
	[UnityEngine.HideInInspector]
	[UFRequireInstanceMethod("PlanetForcesChanged")]
	[UFToggleGroup("PlanetForces")]
	public bool _BindPlanetForces = true;
	[UnityEngine.HideInInspector]
	[UFToggleGroup("Events")]
	public bool _BindEvents = true;
	
	public override ViewModel CreateModel() => RequestViewModel( GameManager.Container.Resolve<ExplorableBodyController>() );
	
	public virtual void SelectedChanged(bool value) {
	}
	
	public virtual void PatrolRadiusChanged(float value) {
	}
	
	public virtual void PlanetForcesChanged(PlanetForces value) {
	}
	
	public virtual void EventsAdded(StoryEventViewModel item) {
	}
	
	public virtual void EventsRemoved(StoryEventViewModel item) {
	}
	
	public override void Bind() {
		base.Bind();
		// With updateImmediately each property hook also fires once with the current value at bind
		// time, before any later change.
		if (_BindSelected) ViewBindings.BindProperty(this, ExplorableBody._SelectedProperty, this.SelectedChanged, updateImmediately: true );
		if (_BindPatrolRadius) ViewBindings.BindProperty(this, ExplorableBody._PatrolRadiusProperty, this.PatrolRadiusChanged, updateImmediately: true );
		if (_BindPlanetForces) ViewBindings.BindProperty(this, ExplorableBody._PlanetForcesProperty, this.PlanetForcesChanged, updateImmediately: true );
		// The collection binding calls EventsAdded and EventsRemoved for each story event added to
		// or removed from the body.
		if (_BindEvents) ViewBindings.BindCollection(this, ExplorableBody._EventsProperty, this.EventsAdded, this.EventsRemoved );
	}
}
