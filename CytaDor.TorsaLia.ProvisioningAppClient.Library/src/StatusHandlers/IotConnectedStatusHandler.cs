/*
 * Matches the IOT_CONNECTED status code and, when handled, records a successful IoT hub connection
 * on the shared enrollment state; the message text is not used.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

[RegisterAsGlobalSingleton]
internal sealed class IotConnectedStatusHandler : AgentStatusHandlerBase
{
    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.IOT_CONNECTED;

    public IotConnectedStatusHandler(IEnrollmentState enrollmentState) : base(enrollmentState)
    {
    }

    public override void Handle(string message)
    {
        EnrollmentState.IotHubConnectionSuccessful();
    }
}
