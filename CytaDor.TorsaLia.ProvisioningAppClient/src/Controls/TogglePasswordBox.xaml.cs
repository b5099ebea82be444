using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// A password box whose text can be shown; Password binds both ways and State marks the input
/// invalid.
/// </summary>
public partial class TogglePasswordBox : UserControl
{
    public static readonly DependencyProperty PasswordProperty =
        DependencyProperty.Register(nameof(Password), typeof(string), typeof(TogglePasswordBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

    public static readonly DependencyProperty StateProperty =
        DependencyProperty.Register(nameof(State), typeof(TogglePasswordBoxState), typeof(TogglePasswordBox),
            new PropertyMetadata(TogglePasswordBoxState.Default));

    public string Password
    {
        get => (string)GetValue(PasswordProperty);
        set => SetValue(PasswordProperty, value);
    }

    public TogglePasswordBoxState State
    {
        get => (TogglePasswordBoxState)GetValue(StateProperty);
        set => SetValue(StateProperty, value);
    }

    public TogglePasswordBox() => InitializeComponent();

    private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // PasswordBox.Password cannot be bound, so it is kept in step here.
        var box = (TogglePasswordBox)d;
        if (box.passwordBox.Password != (string)e.NewValue)
        {
            box.passwordBox.Password = (string)e.NewValue;
        }
    }

    private void OnPasswordBoxPasswordChanged(object sender, RoutedEventArgs e) => Password = passwordBox.Password;
}
