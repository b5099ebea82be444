// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: an action that a
// trigger invokes on the element it is attached to.
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

public abstract class TriggerAction : Animatable
{
    protected internal abstract void Invoke(DependencyObject associatedObject, object? parameter);
}

public sealed class TriggerActionCollection : FreezableCollection<TriggerAction>
{
    protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
}
