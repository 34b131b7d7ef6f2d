/// <summary>
/// The menu commands need no work here: MainMenuManagerBase subscribes to them and starts the
/// scene transitions.
/// </summary>
public class MainMenuController : MainMenuControllerBase
{
    public override void InitializeMainMenu(MainMenuViewModel mainMenu)
    {
    }
}
