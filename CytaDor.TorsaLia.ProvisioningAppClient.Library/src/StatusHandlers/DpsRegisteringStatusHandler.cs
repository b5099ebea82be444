/*
 * Matches the DPS_REGISTERING status code and, when handled, tells the shared enrollment state
 * that DPS registration is in progress; the message text is not used.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal sealed class DpsRegisteringStatusHandler : AgentStatusHandlerBase
{
    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.DPS_REGISTERING;

    public DpsRegisteringStatusHandler(IEnrollmentState enrollmentState) : base(enrollmentState)
    {
    }

    public override void Handle(string message)
    {
        EnrollmentState.RegisteringInDps();
    }
}
