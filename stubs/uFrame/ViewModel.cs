// Stand-in for uFrame's ViewModel: Bind on construction, controller and commands, bindings disposed on Unbind, save hooks.
global using UFrame;
using System;
using System.Collections.Generic;

namespace UFrame
{
    public abstract class ViewModel : IBindable, IUFSerializable
    {
        readonly List<IDisposable> bindings = new List<IDisposable>();

        protected ViewModel()
        {
            Identifier = Guid.NewGuid().ToString();
            Bind();
        }

        /// <summary>Wires the commands to <paramref name="controller"/> and, if asked, lets it initialize this view model.</summary>
        protected ViewModel(Controller controller, bool initialize = true) : this()
        {
            Attach(controller);
            if (initialize && controller != null) controller.Initialize(this);
        }

        public Controller Controller { get; private set; }

        /// <summary>Unique and stable: a new GUID, or the scene name of a scene singleton; kept through save and load.</summary>
        public string Identifier { get; set; }

        internal void Attach(Controller controller)
        {
            Controller = controller;
            if (controller != null) WireCommands(controller);
        }

        public virtual void Bind() { }

        /// <summary>Disposes every binding added with AddBinding or DisposeWith.</summary>
        public virtual void Unbind()
        {
            foreach (var b in bindings.ToArray()) b.Dispose();
            bindings.Clear();
        }

        public void AddBinding(IDisposable binding) => bindings.Add(binding);

        protected virtual void WireCommands(Controller controller) { }
        protected virtual void FillProperties(List<ViewModelPropertyInfo> list) { }
        protected virtual void FillCommands(List<ViewModelCommandInfo> list) { }

        /// <summary>Writes the identifier, then AdditionalWrite; the subclass keys follow.</summary>
        public virtual void Write(ISerializerStream stream)
        {
            stream.SerializeString("Identifier", Identifier);
            AdditionalWrite(stream);
        }

        public virtual void Read(ISerializerStream stream)
        {
            Identifier = stream.DeserializeString("Identifier");
            AdditionalRead(stream);
        }

        public virtual void AdditionalWrite(ISerializerStream stream) { }
        public virtual void AdditionalRead(ISerializerStream stream) { }
    }
}

public interface IBindable
{
    void AddBinding(IDisposable binding);
}

public static class DisposeWithExtensions
{
    /// <summary>Disposes <paramref name="disposable"/> when <paramref name="owner"/> unbinds.</summary>
    public static IDisposable DisposeWith(this IDisposable disposable, IBindable owner)
    {
        owner.AddBinding(disposable);
        return disposable;
    }

    /// <summary>Disposes <paramref name="disposable"/> when <paramref name="owner"/> is destroyed.</summary>
    public static IDisposable DisposeWith(this IDisposable disposable, UnityEngine.GameObject owner) => UniRx.DisposableExtensions.AddTo(disposable, owner);
}
