/*
 * Drives the app's SDK service against a simulated device through members inherited from
 * DeviceTestsBase: `Api` attaches and detaches devices, `Manipulator` changes a device's network
 * setup, and `State` records the app-state calls by name with their arguments. Each test calls
 * `Start` first. It then triggers a change and awaits the matching recorded call. `State.Called`
 * returns the arguments of the call it awaited, and its count argument waits for a later
 * occurrence of the same call. `State.Names` lists the order of recorded calls, and
 * `State.FirstArguments` gives the first argument of each call with that name.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using ProvisioningApp.Tests.Library;
using Xunit;

namespace ProvisioningApp.Tests.Device;

/// <summary>
/// The simulated device (SIM0000001, product 12297) has Ethernet at 127.0.0.11 by DHCP (127.0.0.21
/// without), Wi-Fi at 127.0.0.12, and the networks "Office" (WPA2 personal) and "Corporate" (WPA2
/// enterprise, user "camera") in reach.
/// </summary>
public class SdkServiceTests(BackendFixture backend) : DeviceTestsBase(backend)
{
    [Fact]
    public async Task An_attached_device_is_described_and_one_of_another_product_is_ignored()
    {
        await Start();

        // The device from OtherProductDevice has product 4242, so it must not raise a second
        // DeviceAttached; the Assert.Single at the end of the test checks this.
        Api.Attach(OtherProductDevice());

        // The first argument of the recorded DeviceAttached call is the described ClientDevice.
        var device = (ClientDevice)(await State.Called("DeviceAttached"))[0]!;
        Assert.Equal(("SIM0000001", 12297, "1.0.0", "01"), (device.SerialNumber, device.ProductId, device.Firmware.Version, device.Variant));
        Assert.Equal(("UTC", "127.0.0.1", true), (device.TimeZone!.IanaId, device.NtpServer, device.EthernetEnabled));
        Assert.InRange(device.LastDateTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        // The Ethernet address is the DHCP one, Ethernet is enabled, and the two "None" values
        // show that no credentials are set on the device at start.
        Assert.Equal(["127.0.0.11", true, "None", "None"], await State.Called("InitializeNetworkParameters"));
        Assert.Single(State.FirstArguments("DeviceAttached"));
    }

    [Fact]
    public async Task A_detached_device_is_reported_until_the_service_is_disposed()
    {
        await Start();

        // Detaching, reattaching and then disposing checks both sides: events reach the state
        // while the service lives, and stop once it is disposed.
        Api.Detach(Device);
        var detached = (ClientDetachedDevice)(await State.Called("DeviceDetached"))[0]!;
        Api.Attach(Device);
        // The first DeviceAttached came from Start, so waiting for the second one makes sure the
        // reattach was handled before Dispose.
        await State.Called("DeviceAttached", 2);
        Get<ISdkService>().Dispose();
        // This detach happens after Dispose, so it must not be recorded; that is why exactly one
        // DeviceDetached is expected.
        Api.Detach(Device);

        Assert.Equal(("SIM0000001", 12297), (detached.SerialNumber, detached.ProductId));
        Assert.Single(State.FirstArguments("DeviceDetached"));
    }

    [Fact]
    public async Task Ethernet_with_credentials_reconnects_and_its_new_address_reaches_the_app_state()
    {
        await Start();
        await Manipulator.GetConfig(Manipulator.GetDeviceBySerialNumber("SIM0000001"))!.Ethernet.SetDhcpEnabled(false);

        await Manipulator.SetEthernetWithCredentials("SIM0000001", "camera", "ethernet-password");

        Assert.Equal(["127.0.0.21", "PeapMschapv2"], await State.Called("IpChanged"));
        // SkipWhile drops the calls recorded by Start, leaving the reconnect sequence from the
        // first disconnect through to the new address.
        Assert.Equal(
            ["DeviceEthernetDisconnected", "EthernetDisabled", "EthernetEnabled", "ChangeSelectedNetworkInterface", "DeviceEthernetConnected", "IpChanged"],
            State.Names().SkipWhile(name => name != "DeviceEthernetDisconnected"));
        // Only one DeviceEthernetConnected is recorded, and it carries the credentials
        // authentication method.
        Assert.Equal(["Credentials"], State.FirstArguments("DeviceEthernetConnected"));
    }

    [Fact]
    public async Task A_wifi_scan_lists_the_networks_in_reach_of_the_device()
    {
        await Start();

        // The scan is disposed at the end of the test through `using`.
        using var scan = await Get<ISdkService>().ScanWifi("SIM0000001");

        // The networks are read only after the second WifiConnectablesUpdated call.
        await State.Called("WifiConnectablesUpdated", 2);
        var networks = State.AppState.ClientDevice.WifiNetworks!;
        // Order() sorts the names, so the comparison does not depend on the dictionary's key
        // order.
        Assert.Equal(["Corporate", "Office"], networks.Keys.Order());
        // Office is listed with WPA2 personal twice, differing only in the boolean flag, and on
        // both frequency bands.
        Assert.Equal([new WiFiConnectionProtocol(WiFiAccessProtocol.Wpa2Personal, false), new WiFiConnectionProtocol(WiFiAccessProtocol.Wpa2Personal, true)], networks["Office"].Protocols);
        Assert.Equal([WiFiFrequencyBand.Freq24Ghz, WiFiFrequencyBand.Freq5Ghz], networks["Office"].FrequencyBands);
        Assert.Equal([new WiFiConnectionProtocol(WiFiAccessProtocol.Wpa2Enterprise, false)], networks["Corporate"].Protocols);
    }

    /// <summary>
    /// Each row pairs a network with the authentication and EAP methods expected after connecting.
    /// The personal network needs no username.
    /// </summary>
    [Theory]
    [InlineData("Office", WiFiAccessProtocol.Wpa2Personal, null, "office-passphrase", "None", "None")]
    [InlineData("Corporate", WiFiAccessProtocol.Wpa2Enterprise, "camera", "corporate-password", "Credentials", "PeapMschapv2")]
    public async Task Wifi_connects_with_a_password_or_with_credentials(string network, WiFiAccessProtocol protocol, string? username, string password, string authenticationMethod, string eapMethod)
    {
        await Start();

        await Manipulator.ConnectToWiFiWithPasswordOrCredentials("SIM0000001", network, protocol, false, password, username);

        // After connecting, the selected interface is Wi-Fi and the connection event carries the
        // authentication method, while IpChanged carries the Wi-Fi address and the EAP method.
        Assert.Equal([NetworkInterface.WiFi], await State.Called("ChangeSelectedNetworkInterface"));
        Assert.Equal([authenticationMethod], await State.Called("DeviceEthernetConnected"));
        Assert.Equal(["127.0.0.12", eapMethod], await State.Called("IpChanged"));
    }

    [Fact]
    public async Task Turning_wifi_off_for_ethernet_leaves_the_device_connected_through_ethernet()
    {
        await Start();
        await Manipulator.ConnectToWiFiWithPasswordOrCredentials("SIM0000001", "Office", WiFiAccessProtocol.Wpa2Personal, false, "office-passphrase", null);
        // Waiting for the first IpChanged here is what makes the count of 2 below refer to the
        // switch back to Ethernet.
        await State.Called("IpChanged");

        await Manipulator.EnsureEthernetIsEnabled("SIM0000001");

        // The second interface change goes back to Ethernet, and the second IpChanged carries the
        // DHCP Ethernet address.
        Assert.Equal([NetworkInterface.Ethernet], await State.Called("ChangeSelectedNetworkInterface", 2));
        Assert.Equal(["127.0.0.11", "None"], await State.Called("IpChanged", 2));
        // The Ethernet interface is never reported as disconnected during the switch.
        Assert.DoesNotContain("DeviceEthernetDisconnected", State.Names());
    }

    private static SimulatedDevice OtherProductDevice()
    {
        // The same addresses serve both interfaces of this device.
        var addresses = new InterfaceData("02-00-00-00-09-01", "127.0.0.31", "127.0.0.41", "255.0.0.0", "127.0.0.1", "127.0.0.1");
        return new SimulatedDevice(new DeviceData("SIM9999999", "Other camera", 4242, 61680, null, addresses, addresses, new(), []));
    }
}
