// Stand-in for uFrame's observable view-model properties: P<T> (value with change stream, computed values) and ModelCollection<T>.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using UniRx;

/// <summary>A view-model property or collection whose changes can be watched.</summary>
public interface IObservableProperty
{
    IDisposable SubscribeChanged(Action changed);
}

public class P<T> : IObservableProperty, UniRx.IObservable<T>
{
    readonly Subject<T> changed = new Subject<T>();
    T value;

    public P() { }
    public P(T value) { this.value = value; }
    public P(ViewModel owner, string propertyName) { }

    /// <summary>Every set notifies, also when the value is the same; LastValue then holds the previous one.</summary>
    public T Value
    {
        get { return value; }
        set
        {
            LastValue = this.value;
            this.value = value;
            changed.OnNext(value);
        }
    }

    public T LastValue { get; private set; }

    public Func<T> Computer { get; private set; }

    /// <summary>The new values, from the next change on.</summary>
    public IDisposable Subscribe(UniRx.IObserver<T> observer) => changed.Subscribe(observer);

    public IDisposable SubscribeChanged(Action action) => changed.Subscribe(_ => action());

    /// <summary>Sets Value to <paramref name="compute"/>() now and whenever a dependent changes, until disposed.</summary>
    public IDisposable ToComputed(Func<T> compute, params IObservableProperty[] dependents)
    {
        Computer = compute;
        var subscriptions = dependents.Select(d => d.SubscribeChanged(() => Value = compute())).ToList();
        Value = compute();
        return Disposable.Create(() => subscriptions.ForEach(s => s.Dispose()));
    }
}

/// <summary>
/// A list that reports its changes. Removals and Clear are reported as Remove, with the removed items in OldItems
/// and no NewItems.
/// </summary>
public class ModelCollection<T> : Collection<T>, IObservableProperty, UniRx.IObservable<NotifyCollectionChangedEventArgs>
{
    readonly Subject<NotifyCollectionChangedEventArgs> changes = new Subject<NotifyCollectionChangedEventArgs>();

    public ModelCollection(ViewModel owner, string propertyName) { }

    public event Action<NotifyCollectionChangedEventArgs> CollectionChanged;

    public void AddRange(IEnumerable<T> items)
    {
        var added = items.ToList();
        foreach (var item in added) Items.Add(item);
        if (added.Count > 0) Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added));
    }

    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
    }

    protected override void SetItem(int index, T item)
    {
        var old = this[index];
        base.SetItem(index, item);
        Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
    }

    protected override void RemoveItem(int index)
    {
        var old = this[index];
        base.RemoveItem(index);
        Raise(Removed(new[] { old }));
    }

    protected override void ClearItems()
    {
        var old = this.ToList();
        base.ClearItems();
        if (old.Count > 0) Raise(Removed(old));
    }

    static NotifyCollectionChangedEventArgs Removed(IList<T> old) =>
        new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old.ToList());

    void Raise(NotifyCollectionChangedEventArgs args)
    {
        if (CollectionChanged != null) CollectionChanged(args);
        changes.OnNext(args);
    }

    public IDisposable Subscribe(UniRx.IObserver<NotifyCollectionChangedEventArgs> observer) => changes.Subscribe(observer);

    public IDisposable SubscribeInternal(Action<NotifyCollectionChangedEventArgs> onChange) => changes.Subscribe(onChange);

    public IDisposable SubscribeChanged(Action action) => changes.Subscribe(_ => action());
}
