/*
 * Handles the GATEWAY_ACCESS_UNAUTHORIZED status code differently from the error handlers that use
 * the base helper. It only logs a warning with the code and message and never calls the enrollment
 * state, so this status does not put enrollment into an agent error.
 */
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal sealed class GatewayAccessUnauthorizedHandler : AgentStatusHandlerBase
{
    private readonly ILog _log;

    public GatewayAccessUnauthorizedHandler(IEnrollmentState enrollmentState, ILog log) : base(enrollmentState)
    {
        _log = log;
    }

    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.GATEWAY_ACCESS_UNAUTHORIZED;
    public override void Handle(string message) => _log.Warning("Agent status error received with code: {code}, message: {message}", "GATEWAY_ACCESS_UNAUTHORIZED", message);
}
