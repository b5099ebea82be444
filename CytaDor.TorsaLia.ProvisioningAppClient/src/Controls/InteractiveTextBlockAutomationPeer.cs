using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls
{
    // There are problems with labels within ListBoxItem screenreaders don't properly read them
    // https://github.com/dotnet/wpf/issues/9591
    public class InteractiveTextBlockAutomationPeer(TextBlock owner) : FrameworkElementAutomationPeer(owner)
    {
        /// <summary>
        /// Reports the TextBlock as plain text so screen readers announce it inside a ListBoxItem.
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Text;

        /// <summary>
        /// Exposes the TextBlock class name to automation clients.
        /// </summary>
        protected override string GetClassNameCore() => nameof(TextBlock);
    }
}
