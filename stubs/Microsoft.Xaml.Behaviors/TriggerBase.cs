// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: a trigger holds
// actions and invokes them when its condition is met on the element it is attached to.
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

[ContentProperty(nameof(Actions))]
public abstract class TriggerBase : Animatable
{
    private static readonly DependencyPropertyKey ActionsPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(Actions), typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

    protected TriggerBase()
    {
        // Held as a property value, so the actions get this trigger's inheritance context.
        SetValue(ActionsPropertyKey, new TriggerActionCollection());
    }

    public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsPropertyKey.DependencyProperty);

    protected DependencyObject? AssociatedObject { get; private set; }

    internal void Attach(DependencyObject associatedObject)
    {
        AssociatedObject = associatedObject;
        OnAttached();
    }

    internal void Detach()
    {
        OnDetaching();
        AssociatedObject = null;
    }

    protected abstract void OnAttached();

    protected abstract void OnDetaching();

    protected void InvokeActions(object? parameter)
    {
        foreach (TriggerAction action in Actions)
        {
            action.Invoke(AssociatedObject!, parameter);
        }
    }
}
