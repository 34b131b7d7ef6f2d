/*
 * Gives the main menu view model three commands: start a new game, load a game and load a travel
 * game. WireCommands creates each one around the controller handler of the same name, with this
 * view model as sender. FillCommands lists them after the base's commands, while saving, loading,
 * unbinding and property listing defer to the base.
 */
using System.Collections.Generic;

/// <summary>
/// The main menu. Its commands only signal the choice; the scene manager subscribes to them and
/// starts the matching scene.
/// </summary>
public class MainMenuViewModel : MainMenuViewModelBase
{
    public MainMenuViewModel(MainMenuControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public MainMenuViewModel()
    {
    }

    #region Commands
    public virtual CommandWithSender<MainMenuViewModel> StartNewGame
    {
        get { return _StartNewGame; }
        set { _StartNewGame = value; }
    }

    public virtual CommandWithSender<MainMenuViewModel> LoadGame
    {
        get { return _LoadGame; }
        set { _LoadGame = value; }
    }

    public virtual CommandWithSender<MainMenuViewModel> LoadTravelGame
    {
        get { return _LoadTravelGame; }
        set { _LoadTravelGame = value; }
    }
    #endregion

    protected override void WireCommands(Controller controller)
    {
        // The controller must be a MainMenuControllerBase; otherwise the as cast yields null and
        // the next three lines throw.
        var controllerActual = controller as MainMenuControllerBase;
        StartNewGame = new CommandWithSender<MainMenuViewModel>(this, controllerActual.StartNewGame);
        LoadGame = new CommandWithSender<MainMenuViewModel>(this, controllerActual.LoadGame);
        LoadTravelGame = new CommandWithSender<MainMenuViewModel>(this, controllerActual.LoadTravelGame);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // The names given here match the command properties; void means the commands take no
        // argument beyond the sender.
        list.Add(new ViewModelCommandInfo("StartNewGame", StartNewGame) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("LoadGame", LoadGame) { ParameterType = typeof(void) });
        list.Add(new ViewModelCommandInfo("LoadTravelGame", LoadTravelGame) { ParameterType = typeof(void) });
    }
}
