// Warning! This file has been generated automatically. Your manual changes will be lost.
//
// To extend the functionality you can modify the file "FleetPositionBackgroundView".
//
// To rebind the file(s) after a framework update run Tools -> NGUI -> Update Bindings
//

using UnityEngine;

/// <summary>
/// The toggles let the inspector skip binding current or target position.
/// </summary>
public class FleetPositionBackgroundViewViewBase : FleetViewBase {
	[UFRequireInstanceMethod("CurrentPositionChanged")]
	[UFToggleGroup("CurrentPosition")]
	[HideInInspector]
	public bool _BindCurrentPosition = true;
	
	[UFRequireInstanceMethod("TargetPositionChanged")]
	[UFToggleGroup("TargetPosition")]
	[HideInInspector]
	public bool _BindTargetPosition = true;
	
/***************************************************/
	
/*  Methods  */
	public override ViewModel CreateModel()
	{
		// The view model comes from the FleetController resolved from the container.
		return RequestViewModel(GameManager.Container.Resolve<FleetController>());
	}
    
    public virtual void CurrentPositionChanged(FleetPosition value) {}
    
    public virtual void TargetPositionChanged(FleetPosition value) {}
		
	
	
	/// <summary>
	/// Both handlers are also called once with the current value when binding.
	/// </summary>
	public override void Bind()
	{
		base.Bind();
		if (_BindCurrentPosition)
	        this.BindProperty(Fleet._CurrentPositionProperty, CurrentPositionChanged, true);
		if (_BindTargetPosition)
	        this.BindProperty(Fleet._TargetPositionProperty, TargetPositionChanged, true);
	}
}
