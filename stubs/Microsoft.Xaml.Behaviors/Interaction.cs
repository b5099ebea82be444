// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: the attached
// Interaction.Triggers collection that XAML fills and that attaches each trigger to its element.
using System.Windows;

namespace Microsoft.Xaml.Behaviors;

public static class Interaction
{
    // Registered under another name so XAML always goes through GetTriggers, which creates the
    // collection on first use.
    private static readonly DependencyProperty TriggersProperty =
        DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

    public static TriggerCollection GetTriggers(DependencyObject obj)
    {
        ArgumentNullException.ThrowIfNull(obj);

        if (obj.GetValue(TriggersProperty) is not TriggerCollection triggers)
        {
            triggers = new TriggerCollection();
            // Set as a property value, so the triggers and their actions inherit the element's
            // DataContext for their bindings.
            obj.SetValue(TriggersProperty, triggers);
            triggers.Attach(obj);
        }

        return triggers;
    }
}
