/*
 * Builds an element's automation children from its visual tree. Each TextBlock is exposed through
 * an InteractiveTextBlockAutomationPeer, and any other element that yields a peer keeps its own.
 * The search descends only through children that have no peer.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls;

/// <summary>
/// Exposes the TextBlocks inside the owner through InteractiveTextBlockAutomationPeer, so screen
/// readers announce them; other elements keep their own peers.
/// </summary>
public class WithInteractiveTextBlocksAutomationPeer(FrameworkElement owner) : FrameworkElementAutomationPeer(owner)
{
    protected override List<AutomationPeer> GetChildrenCore()
    {
        List<AutomationPeer> children = [];
        AddChildren(Owner, children);
        return children;
    }

    private static void AddChildren(DependencyObject parent, List<AutomationPeer> children)
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            if (child is TextBlock textBlock)
            {
                children.Add(new InteractiveTextBlockAutomationPeer(textBlock));
            }
            else if (child is UIElement element && UIElementAutomationPeer.CreatePeerForElement(element) is { } peer)
            {
                children.Add(peer);
            }
            else
            {
                // A child with neither kind of peer is searched in turn, so a TextBlock nested
                // inside a peerless container is still found.
                AddChildren(child, children);
            }
        }
    }
}
