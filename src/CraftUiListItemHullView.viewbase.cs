/// <summary>
/// Resolves ShipHullController to request this list item's hull model.
/// </summary>
public class CraftUiListItemHulllViewViewBase : ShipHullViewBase
{
	public override ViewModel CreateModel() { return RequestViewModel(GameManager.Container.Resolve<ShipHullController>()); }

	public override void Bind()
	{
		base.Bind();
	}
}
