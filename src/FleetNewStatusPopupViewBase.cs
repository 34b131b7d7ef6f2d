// Warning! This file has been generated automatically. Your manual changes will be lost.
//
// To extend the functionality you can modify the file "FleetNewStatusPopup".
//
// To rebind the file(s) after a framework update run Tools -> NGUI -> Update Bindings
//

using UnityEngine;

/// <summary>
/// Exposes empty virtual hooks for the fleet's statuses, ships, journal and three status triggers;
/// Bind wires each hook whose flag is set.
/// </summary>
public class FleetNewStatusPopupViewBase : FleetViewBase {
	/// <summary>
	/// Each _Bind flag is hidden in the inspector and grouped by UFToggleGroup; when it is cleared,
	/// Bind skips that binding and its hooks never fire.
	/// </summary>
	[UFToggleGroup("Statuses")]
	[HideInInspector]
	public bool _BindStatuses = true;
	
	[UFToggleGroup("Ships")]
	[HideInInspector]
	public bool _BindShips = true;
	
	[UFToggleGroup("Journal")]
	[HideInInspector]
	public bool _BindJournal = true;
	
	[UFToggleGroup("PlanetStatusTrigger")]
	[HideInInspector]
	public bool _BindPlanetStatusTrigger = true;
	
	[UFToggleGroup("SystemStatusTrigger")]
	[HideInInspector]
	public bool _BindSystemStatusTrigger = true;
	
	[UFToggleGroup("OtherStatusTrigger")]
	[HideInInspector]
	public bool _BindOtherStatusTrigger = true;
	
/***************************************************/
	
/*  Methods  */
	public override ViewModel CreateModel()
	{
		// Resolves FleetController from GameManager.Container and requests this view's model from
		// it.
		return RequestViewModel(GameManager.Container.Resolve<FleetController>());
	}
    
    public virtual void StatusesAdded(ActiveStatusViewModel item) {}
    public virtual void StatusesRemoved(ActiveStatusViewModel item) {}
    
    public virtual void ShipsAdded(ShipViewModel item) {}
    public virtual void ShipsRemoved(ShipViewModel item) {}
    
    public virtual void JournalAdded(JournalEntry item) {}
    public virtual void JournalRemoved(JournalEntry item) {}
    
    public virtual void PlanetStatusTriggerChanged(StatusViewModel value) {}
    
    public virtual void SystemStatusTriggerChanged(StatusViewModel value) {}
    
    public virtual void OtherStatusTriggerChanged(ActiveStatusViewModel value) {}
		
	
	
	public override void Bind()
	{
		base.Bind();
		// Collections call their Added and Removed hooks per item; a subclass such as
		// FleetNewStatusPopup overrides these hooks, and the base versions do nothing.
		if (_BindStatuses)
	        this.BindCollection(Fleet._StatusesProperty, StatusesAdded, StatusesRemoved);
		if (_BindShips)
	        this.BindCollection(Fleet._ShipsProperty, ShipsAdded, ShipsRemoved);
		if (_BindJournal)
	        this.BindCollection(Fleet._JournalProperty, JournalAdded, JournalRemoved);
		// Each trigger property is bound to its single Changed hook with true as the third
		// argument.
		if (_BindPlanetStatusTrigger)
	        this.BindProperty(Fleet._PlanetStatusTriggerProperty, PlanetStatusTriggerChanged, true);
		if (_BindSystemStatusTrigger)
	        this.BindProperty(Fleet._SystemStatusTriggerProperty, SystemStatusTriggerChanged, true);
		if (_BindOtherStatusTrigger)
	        this.BindProperty(Fleet._OtherStatusTriggerProperty, OtherStatusTriggerChanged, true);
	}
}
