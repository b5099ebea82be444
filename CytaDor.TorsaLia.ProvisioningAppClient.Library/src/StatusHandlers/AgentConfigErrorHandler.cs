/*
 * Handles the AGENT_CONFIG_ERROR agent status code by passing the message, labelled with that
 * code, through the base helper to the shared enrollment state as an agent error.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal sealed class AgentConfigErrorHandler : AgentStatusHandlerBase
{
    public AgentConfigErrorHandler(IEnrollmentState enrollmentState) : base(enrollmentState)
    {
    }

    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.AGENT_CONFIG_ERROR;
    public override void Handle(string message) => AgentError("AGENT_CONFIG_ERROR", message);
}
