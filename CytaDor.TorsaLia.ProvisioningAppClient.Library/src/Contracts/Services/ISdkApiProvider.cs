/*
 * Exposes the SDK's IApi object to the rest of the client.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

using Fenlario.NET.Sdk.Core.Types;

public interface ISdkApiProvider
{
    IApi Api { get; }
}
