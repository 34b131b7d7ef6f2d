/// <summary>
/// Binds the item's Activate command so that ActivateExecuted runs after it executes; subclasses
/// override that hook, and the hidden toggle switches the binding off.
/// </summary>
public class HullItemViewViewBase : ItemViewBase {
	[UnityEngine.HideInInspector]
	[UFToggleGroup("Activate")]
	public bool _BindActivate = true;
	
	public override ViewModel CreateModel() => RequestViewModel( GameManager.Container.Resolve<ItemController>() );
	
	public virtual void ActivateExecuted() {
	}
	
	public override void Bind() {
		base.Bind();
		if (_BindActivate) ViewBindings.BindCommandExecuted(this, Item.Activate, ActivateExecuted );
	}
}
