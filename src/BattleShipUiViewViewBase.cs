/// <summary>
/// Requests its view model via the ShipController resolved from GameManager's container.
/// </summary>
public class BattleShipUiViewViewBase : ShipViewBase
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<ShipController>());
	}

	public override void Bind()
	{
		base.Bind();
	}

}
