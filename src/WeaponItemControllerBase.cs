/// <summary>
/// Derives from the concrete ItemController, so weapons share its item commands.
/// </summary>
public abstract class WeaponItemControllerBase : ItemController
{
    public abstract void InitializeWeaponItem(WeaponItemViewModel weaponItem);

    public override ViewModel CreateEmpty()
    {
        return new WeaponItemViewModel(this);
    }

    public virtual WeaponItemViewModel CreateWeaponItem()
    {
        return (WeaponItemViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeWeaponItem((WeaponItemViewModel)viewModel);
    }
}
