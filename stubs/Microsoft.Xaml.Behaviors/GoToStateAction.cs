// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: moves the nearest
// element that declares visual state groups (the element itself or an ancestor) to StateName.
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Xaml.Behaviors;

public sealed class GoToStateAction : TriggerAction
{
    public static readonly DependencyProperty StateNameProperty =
        DependencyProperty.Register(nameof(StateName), typeof(string), typeof(GoToStateAction));

    public string? StateName
    {
        get => (string?)GetValue(StateNameProperty);
        set => SetValue(StateNameProperty, value);
    }

    protected override Freezable CreateInstanceCore() => new GoToStateAction();

    protected internal override void Invoke(DependencyObject associatedObject, object? parameter)
    {
        if (string.IsNullOrEmpty(StateName))
        {
            return;
        }

        for (DependencyObject? current = associatedObject; current is not null; current = VisualTreeHelper.GetParent(current))
        {
            if (current is FrameworkElement element && VisualStateManager.GetVisualStateGroups(element).Count > 0)
            {
                VisualStateManager.GoToElementState(element, StateName, true);
                return;
            }
        }
    }
}
