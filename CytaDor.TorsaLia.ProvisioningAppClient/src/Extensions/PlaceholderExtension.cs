/*
 * Provides attached properties that track whether an input control is empty so a placeholder can
 * be shown. Setting Placeholder on a TextBox, ComboBox or DatePicker binds IsPlaceholderVisible to
 * the control's Text through StringIsNullOrEmptyToBoolConverter. A PasswordBox is kept up to date
 * through its PasswordChanged event instead. Placeholder on any other element type wires up
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CytaDor.TorsaLia.ProvisioningAppClient.Converters;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Extensions;

public static class PlaceholderExtension
{
    /// <summary>
    /// Changing this value runs OnPlaceholderChanged, which sets up the visibility tracking; this
    /// class never reads the stored value itself.
    /// </summary>
    public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached
    (
        "Placeholder",
        typeof(object),
        typeof(PlaceholderExtension),
        new PropertyMetadata(null, OnPlaceholderChanged!)
    );

    public static object GetPlaceholder(DependencyObject d)
    {
        ArgumentNullException.ThrowIfNull(d);
        return d.GetValue(PlaceholderProperty)!;
    }

    public static void SetPlaceholder(DependencyObject d, object value)
    {
        ArgumentNullException.ThrowIfNull(d);
        d.SetValue(PlaceholderProperty, value);
    }

    /// <summary>
    /// True while the host control's text or password is empty; it is kept current by a binding or,
    /// for a PasswordBox, by an event handler.
    /// </summary>
    public static readonly DependencyProperty IsPlaceholderVisibleProperty = DependencyProperty.RegisterAttached
    (
        "IsPlaceholderVisible",
        typeof(bool),
        typeof(PlaceholderExtension),
        new PropertyMetadata(false)
    );

    public static bool GetIsPlaceholderVisible(DependencyObject obj)
    {
        ArgumentNullException.ThrowIfNull(obj);
        return (bool)obj.GetValue(IsPlaceholderVisibleProperty);
    }

    public static void SetIsPlaceholderVisible(DependencyObject obj, bool value)
    {
        ArgumentNullException.ThrowIfNull(obj);
        obj.SetValue(IsPlaceholderVisibleProperty, value);
    }

    static void OnPlaceholderChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        if (obj is TextBox textBox)
        {
            // The flag is set directly first; the binding below then replaces this local value and
            // recomputes it whenever Text changes.
            UpdateIsPlaceholderVisible(textBox);
            var binding = new Binding
            {
                Path = new PropertyPath(nameof(TextBox.Text)),
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Converter = new StringIsNullOrEmptyToBoolConverter(),
            };
            // Each change of Placeholder creates a new binding, replacing any earlier one on this
            // property.
            BindingOperations.SetBinding(textBox, IsPlaceholderVisibleProperty, binding);
        }
        else if (obj is ComboBox comboBox)
        {
            UpdateIsPlaceholderVisible(comboBox);
            var binding = new Binding
            {
                Path = new PropertyPath(nameof(ComboBox.Text)),
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Converter = new StringIsNullOrEmptyToBoolConverter(),
            };
            BindingOperations.SetBinding(comboBox, IsPlaceholderVisibleProperty, binding);
        }
        else if (obj is PasswordBox passwordBox)
        {
            // PasswordBox.Password is not a dependency property and cannot be bound, so the flag
            // follows the PasswordChanged event.
            UpdateIsPlaceholderVisible(passwordBox);
            // Removing a handler before adding it keeps a single subscription when Placeholder
            // changes more than once.
            passwordBox.PasswordChanged -= OnPasswordBoxPasswordChanged;
            passwordBox.PasswordChanged += OnPasswordBoxPasswordChanged;
            // The same remove-then-add step keeps one Unloaded handler per box.
            passwordBox.Unloaded -= OnPasswordBoxUnloaded;
            passwordBox.Unloaded += OnPasswordBoxUnloaded;
        }
        else if (obj is DatePicker datePicker)
        {
            UpdateIsPlaceholderVisible(datePicker);
            var binding = new Binding
            {
                Path = new PropertyPath(nameof(DatePicker.Text)),
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                Converter = new StringIsNullOrEmptyToBoolConverter(),
            };
            BindingOperations.SetBinding(datePicker, IsPlaceholderVisibleProperty, binding);
        }
    }

    static void UpdateIsPlaceholderVisible(TextBox textBox)
    {
        SetIsPlaceholderVisible(textBox, string.IsNullOrEmpty(textBox.Text));
    }

    static void UpdateIsPlaceholderVisible(ComboBox comboBox)
    {
        SetIsPlaceholderVisible(comboBox, string.IsNullOrEmpty(comboBox.Text));
    }

    static void UpdateIsPlaceholderVisible(PasswordBox passwordBox)
    {
        SetIsPlaceholderVisible(passwordBox, string.IsNullOrEmpty(passwordBox.Password));
    }

    static void UpdateIsPlaceholderVisible(DatePicker datePicker)
    {
        SetIsPlaceholderVisible(datePicker, string.IsNullOrEmpty(datePicker.Text));
    }

    static void OnPasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
    {
        UpdateIsPlaceholderVisible((PasswordBox)sender);
    }

    /// <summary>
    /// Detaches the password handler once the box is unloaded; only a later change of Placeholder
    /// attaches it again.
    /// </summary>
    static void OnPasswordBoxUnloaded(object sender, RoutedEventArgs e)
    {
        ((PasswordBox)sender).PasswordChanged -= OnPasswordBoxPasswordChanged;
    }
}
