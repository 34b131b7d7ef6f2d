/*
 * Declares a stellar system's observable state: location, star, name key, selection and
 * exploration flags, status, quest creator and planets. Each is created by name in Bind, alongside
 * NextStep, Select and Deselect command fields.
 */
using UnityEngine;

[DiagramInfo("SpaceStrategy")]
public class StellarSystemViewModelBase: ViewModel
{
	public P<Vector3> _LocationProperty;
	public P<ExplorableBodyViewModel> _StarProperty;
	public P<string> _NameKeyProperty;
	public P<bool> _SelectedProperty;
	public P<bool> _ExploredProperty;
	public P<StatusViewModel> _StellarSystemStatusProperty;
	public P<QuestViewModel> _QuestCreatorProperty;
	/// <summary>
	/// Planets is the only collection here whose changes are forwarded, to
	/// PlanetsCollectionChanged.
	/// </summary>
	public ModelCollection<ExplorableBodyViewModel> _PlanetsProperty;


	public StellarSystemViewModelBase(StellarSystemControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public StellarSystemViewModelBase()
	{
	}

	public override void Bind()
	{
		// base.Bind runs first, and then each property is constructed with its binding name.
		base.Bind();
		_LocationProperty = new P<Vector3>(this, "Location");
		_StarProperty = new P<ExplorableBodyViewModel>(this, "Star");
		_NameKeyProperty = new P<string>(this, "NameKey");
		_SelectedProperty = new P<bool>(this, "Selected");
		_ExploredProperty = new P<bool>(this, "Explored");
		_StellarSystemStatusProperty = new P<StatusViewModel>(this, "StellarSystemStatus");
		_QuestCreatorProperty = new P<QuestViewModel>(this, "QuestCreator");
		_PlanetsProperty = new ModelCollection<ExplorableBodyViewModel>(this, "Planets");
		_PlanetsProperty.CollectionChanged += PlanetsCollectionChanged;
	}

	protected CommandWithSender<StellarSystemViewModel> _NextStep;
	
	protected CommandWithSender<StellarSystemViewModel> _Select;
	
	protected CommandWithSender<StellarSystemViewModel> _Deselect;
	

	/// <summary>
	/// Empty by default; override it to react to changes in Planets.
	/// </summary>
	protected virtual void PlanetsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
	{
	}
}
