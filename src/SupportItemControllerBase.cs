/// <summary>
/// Derives from the concrete ItemController, so support items share its item commands.
/// </summary>
public abstract class SupportItemControllerBase : ItemController
{
    public abstract void InitializeSupportItem(SupportItemViewModel supportItem);

    public override ViewModel CreateEmpty()
    {
        return new SupportItemViewModel(this);
    }

    public virtual SupportItemViewModel CreateSupportItem()
    {
        return (SupportItemViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeSupportItem((SupportItemViewModel)viewModel);
    }

    public virtual void NextStep(SupportItemViewModel supportItem)
    {
    }
}
