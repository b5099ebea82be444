/*
 * Handlers for status reports from the device agent: implementations are registered as a group,
 * each says through CanHandle which status codes it takes, and Handle then gets the message.
 * KnownStatusCode copies the shared AgentStatusConstants into a byte enum, so each member keeps
 * the constant's value.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

[ RegisterMultipleImplementationsInIoc ]
public interface IAgentStatusHandler
{
    bool CanHandle( byte statusCode );

    void Handle( string message );

    /// <summary>
    /// The status codes the device agent reports, as the shared library's AgentStatusConstants define them.
    /// </summary>
    enum KnownStatusCode : byte
    {
        /// <summary>
        /// Each constant must be a compile-time value from 0 to 255, or this byte-backed enum fails
        /// to build.
        /// </summary>
        AGENT_STARTED = AgentStatusConstants.AgentStarted,
        AGENT_CONFIG_ERROR = AgentStatusConstants.AGENT_CONFIG_ERROR,
        GATEWAY_ACCESS_UNAUTHORIZED = AgentStatusConstants.GATEWAY_ACCESS_UNAUTHORIZED,
        DPS_REGISTERING = AgentStatusConstants.DpsRegistering,
        DPS_REGISTERED = AgentStatusConstants.DpsRegistered,
        DPS_ERROR = AgentStatusConstants.DPS_ERROR,
        IOT_CONNECTED = AgentStatusConstants.IotConnected,
        IOT_CONNECTING = AgentStatusConstants.IotConnecting,
        IOT_ERROR = AgentStatusConstants.IOT_ERROR
    }
}
