/// <summary>
/// Generated base for fleet info views; it adds nothing to the fleet binding.
/// </summary>
public class FleetBaseInfoViewViewBase : FleetViewBase {


	/// <summary>Implementation of <see cref="ViewBase.CreateModel"/></summary>
	public override ViewModel CreateModel() { return RequestViewModel(GameManager.Container.Resolve<FleetController>()); }

	/// <summary>Finish up visuals, will call inherited methods</summary>
	public override void Bind() {
		base.Bind();
	}
}
