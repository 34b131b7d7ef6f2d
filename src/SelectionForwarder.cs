/*
 * Passes changes in the selected stellar system, explorable body, fleet or ship on to groups of
 * views. On each change, the matching view array receives the new view model and is activated, or
 * is deactivated when the selection is cleared. Every subscriber object is then activated and sent
 * OnSelectionChanged, which receivers such as the travel button use to read the selection again.
 * Objects without that method are ignored.
 */
using System.Linq;
using UnityEngine;
using UniRx;

public class SelectionForwarder : SelectionForwarderViewBase
{
	public ViewBase[] StellarViews;
	public ViewBase[] ExplorableBodiesViews;
	public ViewBase[] FleetsViews;
	public ViewBase[] ShipsViews;

	public GameObject[] subscribers;

	public override void SelectedStellarSystemChanged(StellarSystemViewModel value)
	{
		base.SelectedStellarSystemChanged(value);

		populateWithViewModel(StellarViews, value);

		this.sendMessages();
	}

	public override void SelectedExplorableBodyChanged(ExplorableBodyViewModel value)
	{
		base.SelectedExplorableBodyChanged(value);

		populateWithViewModel(ExplorableBodiesViews, value);

		this.sendMessages();
	}

	public override void SelectedFleetChanged(FleetViewModel value)
	{
		base.SelectedFleetChanged(value);
        
		populateWithViewModel(FleetsViews, value);

		this.sendMessages();
	}

	public override void SelectedShipChanged(ShipViewModel value)
	{
		base.SelectedShipChanged(value);
        
		populateWithViewModel(ShipsViews, value);

		this.sendMessages();
	}

	/// <summary>
	/// Subscribers are activated first, so inactive objects still get the message.
	/// </summary>
	private void sendMessages()
	{
		subscribers.ForEach(subscriber =>
		{
			subscriber.SetActive(true);
			subscriber.SendMessage("OnSelectionChanged", SendMessageOptions.DontRequireReceiver);
		});
	}

	/// <summary>
	/// Null entries in the array are skipped in both branches.
	/// </summary>
	private void populateWithViewModel(ViewBase[] views, ViewModel model)
	{
		if (model == null)
		{
			views
				.Where(view => view != null)
				.ForEach(view =>
				{
					view.gameObject.SetActive(false);
				});
		}
		else
		{
			views
				.Where(view => view != null)
				.ForEach(view =>
				{

					view.ViewModelObject = model;
					view.gameObject.SetActive(true);
				});
		}
	}
}
