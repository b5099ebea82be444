namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

using alroZa.Core.IoC;

/// <summary>
/// Several implementations are registered together, and each one reports through CanHandle whether
/// it takes a given one-byte status code.
/// </summary>
[ RegisterMultipleImplementationsInIoc ]
public interface IAgentStatusHandler
{
    bool CanHandle( byte statusCode );

    void Handle( string message );
}
