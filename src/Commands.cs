using System;

/// <summary>
/// Helper class. Represents a command that have sender and no arguments
/// </summary>
/// <typeparam name="TSender">Sender type</typeparam>
public class CommandWithSender<TSender> : CommandBase<TSender>
{
    /// <summary>
    /// creation
    /// </summary>
    /// <param name="delegate">command's action</param>
    public CommandWithSender(Action<TSender> @delegate)
    {
        Delegate = @delegate;
    }

    /// <summary>
    /// creation
    /// </summary>
    /// <param name="sender">command's sender</param>
    /// <param name="delegate">command's action</param>
    public CommandWithSender(TSender sender, Action<TSender> @delegate)
    {
        // With the other constructor, Sender stays default(TSender) and the delegate receives
        // that.
        Sender = sender;
        Delegate = @delegate;
    }

    /// <summary>
    /// command's action
    /// </summary>
    protected Action<TSender> Delegate { get; set; }
    /// <summary>
    /// sender
    /// </summary>
    public TSender Sender { get; set; }
    /// <summary>
    /// CanExecute. Always true
    /// </summary>
    /// <returns></returns>
    public override bool CanExecute()
    {
        return true;
    }
    /// <summary>
    /// executes the command
    /// </summary>
    protected override void Execute()
    {
        // A null delegate makes execution do nothing. CanExecute never blocks.
        if (Delegate != null)
            Delegate(Sender);
    }
}

/// <summary>
/// Represents command witn an arugument. Provides no autheticity of the argument, it's you responsibility to provide argument of correct type for this command.
/// </summary>
/// <typeparam name="TSender">The type of the sender.</typeparam>
/// <typeparam name="TArgument">The type of the argument.</typeparam>
public class CommandWithSenderAndArgument<TSender, TArgument> : CommandBase<TArgument>
{
    /// <summary>
    /// Creation
    /// </summary>
    /// <param name="delegate">command's action</param>
    public CommandWithSenderAndArgument(Action<TSender, TArgument> @delegate)
    {
        Delegate = @delegate;
    }

    /// <summary>
    /// Creation
    /// </summary>
    /// <param name="sender">command's sender</param>
    /// <param name="delegate">command's delegate</param>
    public CommandWithSenderAndArgument(TSender sender, Action<TSender, TArgument> @delegate)
    {
        // Sender is stored as object, so a wrong type is only found when the command executes.
        Sender = sender;
        Delegate = @delegate;
    }

    /// <summary>
    /// Gets or sets the sender.
    /// </summary>
    /// <value>
    /// The sender.
    /// </value>
    public object Sender { get; set; }
    /// <summary>
    /// command's action
    /// </summary>
    protected Action<TSender, TArgument> Delegate { get; set; }

    /// <summary>
    /// executes the command
    /// </summary>
    protected override void Execute()
    {
        // The delegate is copied to a local first, so a change to Delegate between the check and
        // the call cannot cause a null call.
        var delegate_ = Delegate;
        if (delegate_ != null)
        {
            // These casts throw InvalidCastException for a wrong runtime type. They throw
            // NullReferenceException for null when the target is a value type.
            delegate_((TSender)Sender, (TArgument)Parameter);
 
        }
    }

    /// <summary>
    /// CanExecute. Always true
    /// </summary>
    /// <returns></returns>
    public override bool CanExecute()
    {
        return true;
    }
}
