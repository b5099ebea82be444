// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: the trigger
// collection of one element; triggers added to it are attached to that element.
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors;

public sealed class TriggerCollection : FreezableCollection<TriggerBase>
{
    private DependencyObject? _associatedObject;

    public TriggerCollection()
    {
        ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
    }

    internal void Attach(DependencyObject associatedObject)
    {
        _associatedObject = associatedObject;
        foreach (TriggerBase trigger in this)
        {
            trigger.Attach(associatedObject);
        }
    }

    protected override Freezable CreateInstanceCore() => new TriggerCollection();

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (_associatedObject is null)
        {
            return;
        }

        foreach (TriggerBase trigger in e.OldItems ?? Array.Empty<TriggerBase>())
        {
            trigger.Detach();
        }

        foreach (TriggerBase trigger in e.NewItems ?? Array.Empty<TriggerBase>())
        {
            trigger.Attach(_associatedObject);
        }
    }
}
