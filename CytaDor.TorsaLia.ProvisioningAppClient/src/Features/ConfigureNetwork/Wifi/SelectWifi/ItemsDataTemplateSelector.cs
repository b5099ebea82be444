/*
 * Picks a list row template from the row's position in its ListBox: the only item, the first, the
 * last, or a middle one. SelectTemplate climbs from the ContentPresenter to its ListBoxItem.
 * FindParent then walks up the visual tree to the ListBox, whose container generator gives the
 * row's index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LottieSharp.WPF;
using CytaDor.TorsaLia.ProvisioningAppClient.Helpers;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.SelectWifi;

public class ItemsDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate? FirstItem { get; set; }
    public DataTemplate? LastItem { get; set; }
    public DataTemplate? FirstAndLastItem { get; set; }
    public DataTemplate? OtherItem { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        ArgumentNullException.ThrowIfNull(container);

        var listBoxItem = CustomVisualTreeHelper.GetParentObject((ContentPresenter)container) as ListBoxItem;
        ArgumentNullException.ThrowIfNull(listBoxItem);

        var listBox = FindParent(listBoxItem);
        ArgumentNullException.ThrowIfNull(listBox);

        var index = listBox.ItemContainerGenerator.IndexFromContainer(listBoxItem);
        ArgumentNullException.ThrowIfNull(index);

        var count = listBox.Items.Count;

        // This runs before the index checks, so a single item gets FirstAndLastItem rather than
        // FirstItem. With three items, indexes 0, 1 and 2 give FirstItem, OtherItem and LastItem.
        if (count == 1)
        {
            return FirstAndLastItem!;
        }

        if (index == 0)
        {
            return FirstItem!;
        }

        if (index == count - 1)
        {
            return LastItem!;
        }
        return OtherItem!;
    }

    /// <summary>
    /// This is recursive and throws ArgumentNullException if the tree runs out before a ListBox is
    /// found.
    /// </summary>
    public ListBox? FindParent(DependencyObject child)
    {
        var parentObject = VisualTreeHelper.GetParent(child);
        ArgumentNullException.ThrowIfNull(parentObject);

        if (parentObject is not ListBox parent)
        {
            return FindParent(parentObject);
        }
        return parent;
    }
}
