using alroZa.Core.IoC;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;

/// <summary>
/// A view model told when navigation reaches or leaves its page.
/// </summary>
[RegisterMultipleImplementationsInIoc]
public interface INavigationAware
{
    void OnNavigatedTo(object parameter);

    void OnNavigatedFrom();
}
