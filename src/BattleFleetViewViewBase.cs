/*
 * Supplies this fleet view's model by requesting one from the container-resolved FleetController.
 */
using UnityEngine;

public class BattleFleetViewViewBase: FleetViewBase
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<FleetController>());
	}
	public override void Bind()
	{
		base.Bind();
	}
}
