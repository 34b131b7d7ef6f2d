/*
 * View model for the travel screen, holding a mode property and three parameterless commands.
 * WireCommands binds each command to the matching handler on the controller, and Write and Read
 * save and load the mode as an int. FillProperties and FillCommands add the property and the
 * commands to the lists passed in, after the base entries.
 */
using System.Collections.Generic;

public class TravelRootViewModel : TravelRootViewModelBase {
    public TravelRootViewModel(TravelRootControllerBase controller, bool initialize = true) : base(controller, initialize) {}
    public TravelRootViewModel() {}

    public virtual P<TravelScreenMode> modeProperty {
        get { return _modeProperty; }
    }

    public virtual TravelScreenMode mode {
        get { return _modeProperty.Value; }
        set { _modeProperty.Value = value; }
    }

    public virtual CommandWithSender<TravelRootViewModel> Exit {
        get { return _Exit; }
        set { _Exit = value; }
    }

    public virtual CommandWithSender<TravelRootViewModel> Battle {
        get { return _Battle; }
        set { _Battle = value; }
    }

    public virtual CommandWithSender<TravelRootViewModel> FinishQuest {
        get { return _FinishQuest; }
        set { _FinishQuest = value; }
    }

    protected override void WireCommands(Controller controller) {
        // Because of the as cast, a controller of another type gives null here, and the first
        // command creation then throws NullReferenceException.
        var typedController = controller as TravelRootControllerBase;
        Exit = new CommandWithSender<TravelRootViewModel>(this, typedController.Exit);
        Battle = new CommandWithSender<TravelRootViewModel>(this, typedController.Battle);
        FinishQuest = new CommandWithSender<TravelRootViewModel>(this, typedController.FinishQuest);
    }

    public override void Write(ISerializerStream stream) {
        base.Write(stream);

        // The mode is stored as its enum number, so renumbering TravelScreenMode changes how saved
        // data is read back.
        stream.SerializeInt("mode", (int) mode);
    }

    public override void Read(ISerializerStream stream) {
        base.Read(stream);

        // An int with no matching member still casts without error.
        mode = (TravelScreenMode) stream.DeserializeInt("mode");
    }

    public override void Unbind() {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list) {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_modeProperty, false, false, true, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list) {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("Exit", Exit){ParameterType = typeof (void)});
        list.Add(new ViewModelCommandInfo("Battle", Battle){ParameterType = typeof (void)});
        list.Add(new ViewModelCommandInfo("FinishQuest", FinishQuest){ParameterType = typeof (void)});
    }
}
