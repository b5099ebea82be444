using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;
using ProvisioningApp.Tests.Library;
using Xunit;

namespace ProvisioningApp.Tests.Device;

/// <summary>
/// The device has firmware 1.0.0; the firmware service's latest for its product is 1.10.0. The update
/// runs FWU/FenlarioCmdlineFwUpdater.exe (the stand-in) from the current directory, the test output.
/// </summary>
public class FirmwareUpdateTests(BackendFixture backend) : DeviceTestsBase(backend)
{
    [Theory]
    [InlineData(null, true)]
    [InlineData("1.0.0", false)]
    public async Task An_update_is_required_unless_the_device_has_the_required_firmware(string? pinnedVersion, bool required)
    {
        await Start(
            ("TorsaLia.ProvisioningApp.FirmwareVersion", pinnedVersion),
            ("TorsaLia.ProvisioningApp.FirmwareUri", pinnedVersion is null ? null : "http://127.0.0.1:9/pinned.zip"),
            ("TorsaLia.ProvisioningApp.FirmwareChecksum", pinnedVersion is null ? null : "pinned-checksum"));

        Assert.Equal(required, await Get<IFirmwareUpdateService>().IsFirmwareUpdateRequired());
    }

    [Theory]
    [InlineData(null, new[] { 0, 25, 50, 75, 100 }, null)]
    [InlineData("40", new[] { 0, 25, 50 }, SupportedFwuExitCode.DeviceBusyCallOrStreaming)]
    public async Task The_update_runs_the_updater_and_its_success_or_classified_failure_reaches_the_app(string? standInExitCode, int[] progress, SupportedFwuExitCode? failure)
    {
        await Start();
        Environment.SetEnvironmentVariable("FWU_STANDIN_EXIT_CODE", standInExitCode);
        try
        {
            await Get<IFirmwareUpdateService>().Initialize();
        }
        finally
        {
            Environment.SetEnvironmentVariable("FWU_STANDIN_EXIT_CODE", null);
        }

        Assert.Equal(new Version(1, 10, 0), State.FirstArguments("UpdateClientDeviceNewFirmwareVersion").Single());
        Assert.Equal(progress.Cast<object>(), State.FirstArguments("FirmwareUpdateProgressChanged"));
        var outcome = State.FirstArguments("Send").Single();
        Assert.Equal(failure, (outcome as DeviceFirmwareUpdateFailedMessage)?.Value);
        Assert.Equal(failure is null, outcome is DeviceFirmwareUpdateSucceededMessage);
        var finished = (await Backend.Received("/mp/collect")).Select(payload => payload.GetProperty("events")[0]).Last(sent => sent.GetProperty("name").GetString() == "firmware_update");
        Assert.Equal("1.10.0", finished.GetProperty("params").GetProperty("new_firmware_version").GetString());
    }
}
