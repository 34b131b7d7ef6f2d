/// <summary>
/// Base for the close-up body view; it resolves its model from the ExplorableBodyController.
/// </summary>
public class CloseUpExplorableBodyViewViewBase : MapExplorableBodyView
{
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ExplorableBodyController>());
    }

    public override void Bind()
    {
        base.Bind();
    }
}
