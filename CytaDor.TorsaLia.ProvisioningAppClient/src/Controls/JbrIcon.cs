using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Defines a <see cref="Control" /> for displaying an icon.
/// </summary>
public class JbrIcon : Control
{
    /// <summary>
    /// Initializes the <see cref="JbrIcon"/> class.
    /// </summary>
    static JbrIcon()
    {
        // Set the default style key.
        DefaultStyleKeyProperty.OverrideMetadata( typeof( JbrIcon ),
            new FrameworkPropertyMetadata( typeof( JbrIcon ) ) );

        // Disable tabbing.
        IsTabStopProperty.OverrideMetadata( typeof( JbrIcon ),
            new FrameworkPropertyMetadata( false ) );
    }

    /// <inheritdoc />
    protected override AutomationPeer OnCreateAutomationPeer()
    {
        // Supplies a custom automation peer instead of the default one WPF would build for a
        // Control.
        return new WithInteractiveTextBlocksAutomationPeer(this);
    }
}
