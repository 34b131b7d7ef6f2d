/// <summary>
/// This is a <see cref="UFCodeGenView"/> generated class. It is the base class for <see cref="ExplorableBodyUiInfoView"/>.<br/>
/// This class implements the abstract methods in <see cref="ViewBase"/> and <see cref="DiagramInfo"/> that is not intended for user overrides. Subclasses <b>should</b> use <see cref="ViewModelType"/>, <see cref="CreateModel"/> or <see cref="InitializeViewModel"/> if initializing, overriding or adding new properties to a model.<br/>
/// Subclasses can use <see cref="ViewBinder"/>:s or UFWatches to bind to properties in the <see cref="ExplorableBodyViewModel"/>.
/// </summary>
public class ExplorableBodyUiInfoViewViewBase : ExplorableBodyViewBase {


	/// <summary>Implementation of <see cref="ViewBase.CreateModel"/></summary>
	public override ViewModel CreateModel() { return RequestViewModel(GameManager.Container.Resolve<ExplorableBodyController>()); }

	/// <summary>Finish up visuals, will call inherited methods</summary>
	public override void Bind() {
		// Only forwards to the base binding; this panel adds its own subscriptions in AfterBind.
		base.Bind();
	}
}
