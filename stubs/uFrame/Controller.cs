// Stand-in for uFrame's Controller and commands: creating view models, executing commands and telling their subscribers.
using System;
using UniRx;

public abstract class Controller
{
    public IGameContainer Container { get; set; }

    /// <summary>The generated controller bases make their view model; a controller whose base does not makes none.</summary>
    public virtual ViewModel CreateEmpty() => null;

    public ViewModel Create() => CreateEmpty();

    public virtual void Initialize(ViewModel viewModel) { }

    public void ExecuteCommand(ICommand command) => command.Execute(null);

    public void ExecuteCommand<T>(ICommandWith<T> command, T argument) => command.Execute(argument);
}

public interface ICommand
{
    /// <summary>Runs the command with <paramref name="argument"/> as its Parameter, then tells its subscribers.</summary>
    void Execute(object argument);

    /// <summary>Calls <paramref name="executed"/> after each execution.</summary>
    IDisposable OnExecuted(Action executed);
}

public interface ICommandWith<T> : ICommand { }

/// <summary>A command that, once executed, sends its Parameter to its subscribers.</summary>
public abstract class CommandBase<T> : ICommandWith<T>, UniRx.IObservable<T>
{
    readonly Subject<T> executed = new Subject<T>();

    public object Parameter { get; private set; }

    public virtual bool CanExecute() => true;

    protected virtual void Execute() { }

    void ICommand.Execute(object argument)
    {
        Parameter = argument;
        if (!CanExecute()) return;
        Execute();
        executed.OnNext(argument is T value ? value : default(T));
    }

    public IDisposable OnExecuted(Action action) => executed.Subscribe(_ => action());

    public IDisposable Subscribe(UniRx.IObserver<T> observer) => executed.Subscribe(observer);
}
