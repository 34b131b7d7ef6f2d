using UnityEngine;

/// <summary>
/// This is a <see cref="UFCodeGenView"/> generated class. It is the base class for <see cref="ExplorableBodyUiMapMarker"/>.<br/>
/// This class implements the abstract methods in <see cref="ViewBase"/> and <see cref="DiagramInfo"/> that is not intended for user overrides. Subclasses <b>should</b> use <see cref="ViewModelType"/>, <see cref="CreateModel"/> or <see cref="InitializeViewModel"/> if initializing, overriding or adding new properties to a model.<br/>
/// Subclasses can use <see cref="ViewBinder"/>:s or UFWatches to bind to properties in the <see cref="ExplorableBodyViewModel"/>.
/// </summary>
public class ExplorableBodyUiMapMarkerViewBase : ExplorableBodyViewBase {
	/// <summary>Disable to not bind the property marked with UFRequireInstanceMethod("SelectedChanged") on clients. Instances of the inheriting type <b>must</b> implement a method with the signature <see href="null"/>.</summary>
	[HideInInspector]
	[UFToggleGroup("Selected")]
	[UFRequireInstanceMethod("SelectedChanged")]
	public bool _BindSelected = true;

	/// <summary>Disable to not bind the property marked with UFRequireInstanceMethod("PlanetForcesChanged") on clients. Instances of the inheriting type <b>must</b> implement a method with the signature <see href="null"/>.</summary>
	[UFToggleGroup("PlanetForces")]
	[UFRequireInstanceMethod("PlanetForcesChanged")]
	[HideInInspector]
	public bool _BindPlanetForces = true;

	/// <summary>Disable to let only the view model decide which <see cref="ViewBinder"/> to use or to not bind collection at all on clients.</summary>
	[HideInInspector]
	[UFToggleGroup("Events")]
	public bool _BindEvents = true;


	/// <summary>Implementation of <see cref="ViewBase.CreateModel"/></summary>
	public override ViewModel CreateModel() { return RequestViewModel(GameManager.Container.Resolve<ExplorableBodyController>()); }

	/// <summary>
	/// Called when the bound <see cref="SelectedProperty"/> changed. Override this method in a subclass instead of binding "Selected" manually.
	/// </summary>
	public virtual void SelectedChanged(bool value) {
	}

	/// <summary>
	/// Called when the bound <see cref="PlanetForcesProperty"/> changed. Override this method in a subclass instead of binding "PlanetForces" manually.
	/// </summary>
	public virtual void PlanetForcesChanged(PlanetForces value) {
	}

	/// <summary>
	/// This method is called when a client adds an selement to the collection locally. Override this method to prepare the client for handling.<br/><br/>Warning: This method will be called for every element in the collection when the client firsts recieve the collection.
	/// </summary>
	public virtual void EventsAdded(StoryEventViewModel item) {
	}
	/// <summary>
	/// This method is called when a client removes an selement to the collection locally. Override this method to prepare cleanup or removal on a client.
	/// </summary>
	public virtual void EventsRemoved(StoryEventViewModel item) {
	}

	/// <summary>Finish up visuals, will call inherited methods</summary>
	public override void Bind() {
		// Passing true to BindProperty is assumed to push the current value at once, so the marker
		// starts in the right state.
		base.Bind();
		if (_BindSelected) ViewBindings.BindProperty<bool>(this, ExplorableBody._SelectedProperty, SelectedChanged, true);
		if (_BindPlanetForces) ViewBindings.BindProperty<PlanetForces>(this, ExplorableBody._PlanetForcesProperty, PlanetForcesChanged, true);
		// The add callback also fires for every item already in the collection when it is first
		// received.
		if (_BindEvents) ViewBindings.BindCollection(this, ExplorableBody._EventsProperty, EventsAdded, EventsRemoved);
	}
}
