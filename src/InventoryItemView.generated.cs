/// <summary>
/// Item view base that resolves its model through ItemController.
/// </summary>
public class InventoryItemViewViewBase : ItemViewBase {
	
	public override ViewModel CreateModel() => RequestViewModel( GameManager.Container.Resolve<ItemController>() );
	public override void Bind() => base.Bind();
}
