// Stand-in for uFrame's views: ViewBase (a MonoBehaviour bound to a view model) and ViewBindings.
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public interface IBindingProvider
{
    void Bind(ViewBase view);
    void Unbind(ViewBase view);
}

/// <summary>
/// A view binds to its view model at Start (made by CreateModel if none was given), or at once when the view
/// model is set on a started view or given through CreateView/InstantiateView. Bindings are disposed when it
/// unbinds or is destroyed.
/// </summary>
public abstract class ViewBase : MonoBehaviour, IBindable
{
    readonly List<IDisposable> bindings = new List<IDisposable>();
    readonly List<IBindingProvider> providers = new List<IBindingProvider>();
    Subject<Unit> updates;
    ViewModel viewModel;
    bool started;

    public ViewModel ViewModelObject
    {
        get { return viewModel; }
        set { SetViewModel(value, started); }
    }

    public abstract Type ViewModelType { get; }
    public abstract ViewModel CreateModel();
    protected abstract void InitializeViewModel(ViewModel viewModel);
    public virtual string DefaultIdentifier => null;

    public bool IsBound { get; private set; }
    public ICollection<IBindingProvider> BindingProviders => providers;
    public ViewBase ParentView { get; private set; }
    public SceneManager SceneManager => GameManager.ActiveSceneManager;

    /// <summary>The scene's view model registered under DefaultIdentifier, else a new one from <paramref name="controller"/>.</summary>
    public ViewModel RequestViewModel(Controller controller)
    {
        if (DefaultIdentifier != null && GameManager.Container.Resolve<ViewModel>(DefaultIdentifier, true) is ViewModel registered) return registered;
        if (controller == null) return null;
        var created = controller.CreateEmpty();
        InitializeViewModel(created);
        return created;
    }

    void SetViewModel(ViewModel value, bool bindNow)
    {
        if (IsBound) UnbindView();
        viewModel = value;
        if (bindNow && value != null) BindView();
    }

    void BindView()
    {
        Bind();
        IsBound = true;
        foreach (var p in providers.ToArray()) p.Bind(this);
        AfterBind();
    }

    void UnbindView()
    {
        foreach (var b in bindings.ToArray()) b.Dispose();
        bindings.Clear();
        foreach (var p in providers.ToArray()) p.Unbind(this);
        IsBound = false;
    }

    public virtual void Bind() { }
    public virtual void AfterBind() { }

    public virtual void Awake() { }

    public virtual void Start()
    {
        started = true;
        if (IsBound) return;
        if (viewModel == null) viewModel = CreateModel();
        if (viewModel != null) BindView();
    }

    public virtual void OnEnable() { }
    public virtual void OnDisable() { }

    public virtual void Update()
    {
        if (updates != null) updates.OnNext(Unit.Default);
    }

    public virtual void OnDestroy()
    {
        if (IsBound) UnbindView();
        if (updates != null) updates.OnCompleted();
    }

    /// <summary>A value on each Update of this view.</summary>
    public UniRx.IObservable<Unit> UpdateAsObservable() => updates ?? (updates = new Subject<Unit>());

    public void AddBinding(IDisposable binding) => bindings.Add(binding);

    public void ExecuteCommand(ICommand command) => command.Execute(null);
    public void ExecuteCommand<T>(ICommandWith<T> command, T argument) => command.Execute(argument);

    /// <summary>A new view of type <typeparamref name="T"/> on a child object, bound to <paramref name="viewModel"/>.</summary>
    public T CreateView<T>(ViewModel viewModel) where T : ViewBase
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.parent = transform;
        return (T)Adopt(go.AddComponent<T>(), viewModel);
    }

    public T CreateView<T>(ViewModel viewModel, Vector3 position) where T : ViewBase
    {
        var view = CreateView<T>(viewModel);
        view.transform.position = position;
        return view;
    }

    /// <summary>A copy of <paramref name="prefab"/> under this view, its view bound to <paramref name="viewModel"/>.</summary>
    public ViewBase InstantiateView(GameObject prefab, ViewModel viewModel)
    {
        var go = Instantiate(prefab);
        go.transform.parent = transform;
        var view = go.GetComponent<ViewBase>();
        return view == null ? null : Adopt(view, viewModel);
    }

    ViewBase Adopt(ViewBase view, ViewModel viewModel)
    {
        view.ParentView = this;
        view.SetViewModel(viewModel, true);
        return view;
    }
}

/// <summary>The value handed to a binding written as <c>deferred =&gt; Changed(deferred._Value)</c>.</summary>
public sealed class DeferredValue<T>
{
    public readonly T _Value;
    public DeferredValue(T value) { _Value = value; }
}

public static class ViewBindings
{
    /// <summary>Calls <paramref name="changed"/> on each change of <paramref name="property"/> (and now, if <paramref name="updateImmediately"/>) until the owner unbinds.</summary>
    public static IDisposable BindProperty<T>(this IBindable owner, P<T> property, Action<T> changed, bool updateImmediately = true)
    {
        var binding = property.Subscribe(changed);
        owner.AddBinding(binding);
        if (updateImmediately) changed(property.Value);
        return binding;
    }

    public static IDisposable BindProperty<T>(this IBindable owner, P<T> property, Action<DeferredValue<T>> changed, bool updateImmediately)
    {
        return BindProperty(owner, property, value => changed(new DeferredValue<T>(value)), updateImmediately);
    }

    /// <summary>Calls <paramref name="added"/> and <paramref name="removed"/> for each item added to or removed from <paramref name="collection"/>.</summary>
    public static IDisposable BindCollection<T>(this IBindable owner, ModelCollection<T> collection, Action<T> added, Action<T> removed)
    {
        var binding = collection.SubscribeInternal(args =>
        {
            if (args.OldItems != null) foreach (var item in args.OldItems.OfType<T>()) removed(item);
            if (args.NewItems != null) foreach (var item in args.NewItems.OfType<T>()) added(item);
        });
        owner.AddBinding(binding);
        return binding;
    }

    /// <summary>Calls <paramref name="executed"/> after each execution of <paramref name="command"/>.</summary>
    public static IDisposable BindCommandExecuted(this IBindable owner, ICommand command, Action executed)
    {
        var binding = command.OnExecuted(executed);
        owner.AddBinding(binding);
        return binding;
    }

    public static T EnsureComponent<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    /// <summary>The view on the object of <paramref name="component"/>.</summary>
    public static ViewBase GetView(this Component component) => component.GetComponent<ViewBase>();
}
