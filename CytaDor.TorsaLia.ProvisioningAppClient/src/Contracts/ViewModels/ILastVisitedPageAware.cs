using alroZa.Core.IoC;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;

/// <summary>
/// A page that is remembered as the last visited one when left, with data to restore it.
/// </summary>
[RegisterMultipleImplementationsInIoc]
public interface ILastVisitedPageAware
{
    object? TransientData { get; }
}
