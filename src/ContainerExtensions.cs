/// <summary>
/// Extension methods that register view models and controllers in an IGameContainer: a view model
/// instance goes in under its identifier both as ViewModel and as its own type, plus a type mapping
/// to itself; a controller goes in as Controller and as its declared type.
/// </summary>
public static class ContainerExtensions
{

    public static void RegisterViewModel<TViewModel>(this IGameContainer container, TViewModel viewModel, string identifier)
        where TViewModel : ViewModel
    {
        container.Register<TViewModel, TViewModel>();
        container.RegisterInstance<ViewModel>(viewModel, identifier, true);
        container.RegisterInstance(typeof(TViewModel), viewModel, identifier, true);
    }

    public static void RegisterController<TController>(this IGameContainer container, TController controller)
        where TController : Controller
    {
        // GetType uses the runtime class, so a subclass passed as TController is keyed by the
        // subclass name.
        container.RegisterInstance<Controller>(controller, controller.GetType().Name, false);
        container.RegisterInstance<TController>(controller, false);
    }

    public static void RegisterViewModelController<TController, TViewModel>(this IGameContainer container,
        TController controller)
        where TController : Controller
    {
    }

}
