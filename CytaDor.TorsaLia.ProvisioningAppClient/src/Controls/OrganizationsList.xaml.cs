/*
 * Code-behind for a user control that exposes a bindable SelectedOrganization dependency property
 * of type Organization, which stays null until set. The constructor loads the XAML markup, and the
 * control hands UI automation a WithInteractiveTextBlocksAutomationPeer in place of the default
 * peer.
 */
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Interaction logic for OrganizationsList.xaml
/// </summary>
public partial class OrganizationsList : UserControl
{
    /// <summary>
    /// Default is null, so consumers must cope with no selection.
    /// </summary>
    public static readonly DependencyProperty SelectedOrganizationProperty =
        DependencyProperty.Register(nameof(SelectedOrganization), typeof(Organization), typeof(OrganizationsList), new PropertyMetadata(null));

    public Organization SelectedOrganization
    {
        get => (Organization) GetValue(SelectedOrganizationProperty);
        set => SetValue(SelectedOrganizationProperty, value);
    }

    public OrganizationsList() => InitializeComponent();

    /// <inheritdoc />
    protected override AutomationPeer? OnCreateAutomationPeer()
    {
        // Returning this peer replaces the default UserControl peer that accessibility clients
        // would otherwise see.
        return new WithInteractiveTextBlocksAutomationPeer(this);
    }
}
