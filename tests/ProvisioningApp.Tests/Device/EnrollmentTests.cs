using System.Text;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using Fenlario.NET.Sdk.Files;
using ProvisioningApp.Tests.Library;
using Xunit;

namespace ProvisioningApp.Tests.Device;

/// <summary>
/// The backend stand-in sends Device_created when the device is claimed and then knows it; the
/// simulated device's agent reports its progress as agent status once it is started.
/// </summary>
public class EnrollmentTests(BackendFixture backend) : DeviceTestsBase(backend)
{
    private static readonly string[] AgentProgress = ["AgentStarted", "RegisteringInDps", "DpsRegistrationSuccessful", "ConnectingToIotHub", "IotHubConnectionSuccessful"];

    [Fact]
    public async Task Enrollment_takes_its_steps_in_order_and_ends_with_the_device_provisioned()
    {
        await Start(("TorsaLia.ProvisioningApp.GatewayAuthentication.Uri", "http://127.0.0.1:9/authentication"), ("TorsaLia.ProvisioningApp.GatewayService.Uri", "http://127.0.0.1:9/service"));
        var response = await ProvisioningAppServiceTests.SignIn(Host);
        State.AppState.SelectedOrganization = new Organization(response.TenantId, response.OrganizationName, response.JwtToken, "VALIDCODE001");
        State.AppState.RoomName = "Enrolled Room";

        await using (var enrollment = Get<IEnrollmentService>())
        {
            await enrollment.InitiateEnrollment(CancellationToken.None);
            await State.Called("IotHubConnectionSuccessful");
        }

        var enrollmentSteps = typeof(IEnrollmentState).GetMethods().Select(method => method.Name).Except(AgentProgress).ToHashSet();
        var steps = State.Names().Where(enrollmentSteps.Contains).ToList();
        // Device_created comes over SignalR at some time after the claim.
        var created = steps.IndexOf("DeviceProvisionedSuccessfully");
        Assert.True(created > steps.IndexOf("InitiatingClaimingDevice"));
        steps.RemoveAt(created);
        Assert.Equal(
            ["StartingEnrollment", "SettingDeviceNameStarted", "SettingDeviceNameFinished", "StoppingAgent", "AgentStopped",
             "GettingDeviceCertificate", "GettingDeviceCertificateSucceeded", "InitiatingClaimingDevice", "ClaimingDeviceInitiated",
             "UploadingCertificate", "CertificateSuccessfullyUploadedToDevice", "SettingTorsaLiaConfigurationInstallFlag",
             "TorsaLiaConfigurationInstallFlagSet", "InitiatingAgentStart", "AgentStartInitiated", "ListeningForAgentEvents",
             "DeviceProvisionedSuccessfully"],
            steps);
        Assert.Equal(AgentProgress, State.Names().Where(AgentProgress.Contains));
        Assert.Equal("Enrolled Room", Device.GetProperty("deviceName").AsString());
        Assert.Contains(State.AppState.ClientDevice.DeviceId, Encoding.UTF8.GetString(Device.Files["torsalia.json"]));
    }

    [Fact]
    public async Task An_agent_that_cannot_read_its_configuration_reports_an_agent_error()
    {
        await Start();
        var device = Manipulator.GetDeviceBySerialNumber("SIM0000001");
        await new FilesModule(Api).CreateFileExplorer(device).WriteFile("torsalia.json", "{ unreadable"u8.ToArray());

        await Manipulator.StartNewportAgent("SIM0000001");

        Assert.StartsWith("Agent status error received with code: AGENT_CONFIG_ERROR", (string)(await State.Called("AgentError"))[0]!);
    }
}
