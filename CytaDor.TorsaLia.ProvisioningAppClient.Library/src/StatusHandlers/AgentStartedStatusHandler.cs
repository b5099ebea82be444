/*
 * Matches the AGENT_STARTED status code and, when handled, tells the shared enrollment state that
 * the agent has started; the message text is ignored.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal sealed class AgentStartedStatusHandler : AgentStatusHandlerBase
{
    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.AGENT_STARTED;

    public AgentStartedStatusHandler(IEnrollmentState enrollmentState) : base(enrollmentState)
    {
    }

    public override void Handle(string message)
    {
        EnrollmentState.AgentStarted();
    }
}
