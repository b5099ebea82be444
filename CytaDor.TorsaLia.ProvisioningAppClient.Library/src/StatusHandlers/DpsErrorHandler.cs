/*
 * Handles the DPS_ERROR status code by passing the message, labelled with that code, to the
 * enrollment state as an agent error through the base helper.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal sealed class DpsErrorHandler : AgentStatusHandlerBase
{
    public DpsErrorHandler(IEnrollmentState enrollmentState) : base(enrollmentState)
    {
    }

    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.DPS_ERROR;
    public override void Handle(string message) => AgentError("DPS_ERROR", message);
}
