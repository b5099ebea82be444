// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: invokes its actions
// when the bound value equals Value (a string Value is converted to the bound value's type).
using System.ComponentModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors;

public sealed class DataTrigger : TriggerBase
{
    public static readonly DependencyProperty BindingProperty =
        DependencyProperty.Register(nameof(Binding), typeof(object), typeof(DataTrigger), new PropertyMetadata(null, OnConditionChanged));

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(object), typeof(DataTrigger), new PropertyMetadata(null, OnConditionChanged));

    public object? Binding
    {
        get => GetValue(BindingProperty);
        set => SetValue(BindingProperty, value);
    }

    public object? Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    protected override Freezable CreateInstanceCore() => new DataTrigger();

    protected override void OnAttached()
    {
        // Visual states can only be entered once the element is loaded, so the condition is
        // checked again then.
        if (AssociatedObject is FrameworkElement element)
        {
            element.Loaded += OnLoaded;
        }
    }

    protected override void OnDetaching()
    {
        if (AssociatedObject is FrameworkElement element)
        {
            element.Loaded -= OnLoaded;
        }
    }

    private static void OnConditionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((DataTrigger)d).Evaluate();

    private void OnLoaded(object sender, RoutedEventArgs e) => Evaluate();

    private void Evaluate()
    {
        if (AssociatedObject is not null && Binding is not null && Equals(Binding, ConvertValue(Binding.GetType())))
        {
            InvokeActions(Binding);
        }
    }

    private object? ConvertValue(Type type)
    {
        if (Value is string text && type != typeof(string))
        {
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            return converter.CanConvertFrom(typeof(string)) ? converter.ConvertFromInvariantString(text) : text;
        }

        return Value;
    }
}
