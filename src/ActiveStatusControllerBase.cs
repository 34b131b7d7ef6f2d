/*
 * Holds the injected roots and controllers that active-status logic can reach, plus the factory
 * plumbing for active-status view models. CreateEmpty builds an initialized ActiveStatusViewModel,
 * and CreateActiveStatus casts whatever Create returns. Initialize forwards to the abstract
 * InitializeActiveStatus that subclasses must supply. NextStep is an empty virtual hook that the
 * view model's NextStep command is wired to.
 */
using UnityEngine;
using System.Xml.Serialization;

public abstract class ActiveStatusControllerBase : Controller
{
    [Inject("TravelRoot")]
    public TravelRootViewModel TravelRoot { get; set; }

    [Inject("BattleRoot")]
    public BattleRootViewModel BattleRoot { get; set; }

    [Inject("InventoryManager")]
    public InventoryManagerViewModel InventoryManager { get; set; }

    [Inject("SelectionSystem")]
    public SelectionSystemViewModel SelectionSystem { get; set; }

	[Inject("GameRootManager")]
	public GameRootManagerViewModel GameRootManager { get; set; }

	[Inject("MainMenu")]
	public MainMenuViewModel MainMenu { get; set; }

    [Inject()]
    public FleetController FleetController { get; set; }

    [Inject()]
    public ShipController ShipController { get; set; }

    [Inject()]
    public StatusController StatusController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new ActiveStatusViewModel(this, true);
    }

    public virtual ActiveStatusViewModel CreateActiveStatus()
    {
        return (ActiveStatusViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        // The cast has no type check, so passing any other kind of view model throws
        // InvalidCastException.
        InitializeActiveStatus((ActiveStatusViewModel)viewModel);
    }

    public abstract void InitializeActiveStatus(ActiveStatusViewModel activeStatus);

    public virtual void NextStep(ActiveStatusViewModel activeStatus)
    {        
    }    
}
