/*
 * Matches the IOT_CONNECTING status code and, when handled, tells the shared enrollment state that
 * a connection to the IoT hub is under way; the message text is ignored.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal sealed class IotConnectingStatusHandler : AgentStatusHandlerBase
{
    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.IOT_CONNECTING;

    public IotConnectingStatusHandler(IEnrollmentState enrollmentState) : base(enrollmentState)
    {
    }

    public override void Handle(string message)
    {
        EnrollmentState.ConnectingToIotHub();
    }
}
