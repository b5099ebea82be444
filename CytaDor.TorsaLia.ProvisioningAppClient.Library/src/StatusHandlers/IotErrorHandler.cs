/*
 * Handles the IOT_ERROR status code by reporting the message, labelled with that code, to the
 * enrollment state as an agent error.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.StatusHandlers;

internal sealed class IotErrorHandler : AgentStatusHandlerBase
{
    public IotErrorHandler(IEnrollmentState enrollmentState) : base(enrollmentState)
    {
    }

    public override bool CanHandle(byte statusCode) => statusCode == (byte)IAgentStatusHandler.KnownStatusCode.IOT_ERROR;
    public override void Handle(string message) => AgentError("IOT_ERROR", message);
}
