using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Interaction logic for SpinnerButton.xaml
/// </summary>
public partial class SpinnerButton : UserControl
{
    /// <summary>
    /// Register a property for <see cref="IsSpinning"/> to determine whether the <see cref="Button"/> object should
    /// show its spinner.
    /// </summary>
    public static readonly DependencyProperty IsSpinningProperty =
        DependencyProperty.Register(nameof(IsSpinning), typeof(bool), typeof(SpinnerButton), new PropertyMetadata(false));

    /// <summary>
    /// Register a property for <see cref="Text"/> to set the <see cref="Button"/> object its contents.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(SpinnerButton), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Register a property for <see cref="Command"/> to set the <see cref="Button"/> object its command.
    /// </summary>
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(SpinnerButton), new PropertyMetadata(null));

    /// <summary>
    /// Register a property for <see cref="AutomationIdPrefix" /> to determine an identifier for AutomationProperties.AutomationId.
    /// </summary>
    public static readonly DependencyProperty AutomationIdPrefixProperty =
        DependencyProperty.Register(nameof(AutomationIdPrefix), typeof(string), typeof(SpinnerButton), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="Button"/> object should show its spinner.
    /// </summary>
    public bool IsSpinning
    {
        // The default is false, so the spinner stays hidden until IsSpinning is set.
        get => (bool)GetValue(IsSpinningProperty);
        set => SetValue(IsSpinningProperty, value);
    }

    /// <summary>
    /// Gets or sets the text to set in the <see cref="Button"/> object its contents.
    /// </summary>
    public string Text
    {
        // The default is an empty string, so the button shows no text rather than null.
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// Gets or sets the command to set the <see cref="Button"/> object its command.
    /// </summary>
    public ICommand Command
    {
        // The default is null. Until a command is bound, clicking the inner button executes
        // nothing.
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

	/// <summary>
	/// Gets or sets the identifier for AutomationProperties.AutomationId.
	/// </summary>
    public string AutomationIdPrefix
    {
	    // The default is an empty string. This class only stores the prefix; the markup decides
	    // how it becomes an automation identifier.
	    get => (string)GetValue(AutomationIdPrefixProperty);
	    set => SetValue(AutomationIdPrefixProperty, value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinnerButton" /> class.
    /// </summary>
    public SpinnerButton() => InitializeComponent();

    /// <inheritdoc />
    protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
    {
        // Uses the same custom automation peer as JbrIcon and OrganizationsList.
        return new WithInteractiveTextBlocksAutomationPeer(this);
    }
}
