/*
 * Binds the travel root's mode property to an overridable modeChanged hook and supplies a
 * NavigationButtonListener component for the object. The hook fires at bind with the current mode,
 * and again whenever the mode changes.
 */
using UnityEngine;

/// <summary>
/// Automatically generated view base class for NavigationView
/// Bindings: 
///  * mode - View traversal
/// </summary>
public class NavigationViewViewBase : TravelRootViewBase {
	[SerializeField]
	[HideInInspector]
	NavigationButtonListener _NavigationButtonListener;
	[HideInInspector]
	[UFToggleGroup("mode")]
	[UFRequireInstanceMethod("modeChanged")]
	public bool _Bindmode = true;
	
	public virtual NavigationButtonListener NavigationButtonListener {
		// On first access it ensures the component exists on this game object and caches it; after
		// that the cached field is returned.
		get { return _NavigationButtonListener ?? (_NavigationButtonListener = ViewBindings.EnsureComponent<NavigationButtonListener>(gameObject)); } 
		set { _NavigationButtonListener = value; } 
	}	
	
	public override ViewModel CreateModel() => RequestViewModel( GameManager.Container.Resolve<TravelRootController>() );
	
	public virtual void modeChanged(TravelScreenMode value) {
	}
	
    public override void Bind() {
		base.Bind();
		// With updateImmediately the hook also receives the mode that is current when Bind runs.
		if (_Bindmode) ViewBindings.BindProperty(this, TravelRoot._modeProperty, this.modeChanged, updateImmediately: true );
	}


}
