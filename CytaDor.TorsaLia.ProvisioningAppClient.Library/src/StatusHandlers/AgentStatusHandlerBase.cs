/*
 * Common base for agent status handlers: each subclass matches one status byte in CanHandle and
 * reacts in Handle, sharing the injected enrollment state and one error-message format for
 * reported codes.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal abstract class AgentStatusHandlerBase : IAgentStatusHandler
{
    public abstract bool CanHandle(byte statusCode);
    public abstract void Handle(string message);
    protected IEnrollmentState EnrollmentState { get; }
    protected AgentStatusHandlerBase(IEnrollmentState enrollmentState) => EnrollmentState = enrollmentState;
    protected void AgentError(string code, string message) => EnrollmentState.AgentError($"Agent status error received with code: {code}, message: {message}");
}
