/// <summary>
/// Main menu view base that resolves its model through MainMenuController.
/// </summary>
public class MainMenuUiViewViewBase : MainMenuViewBase {
	
	public override ViewModel CreateModel() => RequestViewModel( GameManager.Container.Resolve<MainMenuController>() );
	public override void Bind() => base.Bind();
}
