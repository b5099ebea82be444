/*
 * Checks how Wi-Fi connecting and scanning fail on the simulated device. A refused connection must
 * carry its reason and leave Wi-Fi disconnected. Bad parameters must be rejected by the parameter
 * factories themselves. An unrecognised scan entry must fail the whole scan, and a PSK hash of the
 * wrong length must be refused when serialized.
 */
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.Networking;
using Fenlario.NET.Sdk.Networking.Gnp;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using Xunit;

namespace ProvisioningApp.Tests.Networking;

/// <summary>
/// The simulated device has the Wi-Fi networks of devices.json in reach: "Office" (WPA2 personal, two
/// access points) and "Corporate" (WPA2 enterprise, user "camera"). Scanning and connecting are tested
/// through the client library (SdkServiceTests); the failures are tested here.
/// </summary>
public class WiFiConnectorTests : NetworkingTestsBase
{
    [Theory]
    [InlineData("Office", WiFiAccessProtocol.Wpa2Personal, null, "wrong-passphrase", WiFiConnectExceptionReason.WrongPassword)]
    [InlineData("Office", WiFiAccessProtocol.WpaPersonal, null, "office-passphrase", WiFiConnectExceptionReason.WrongNameOrProtocol)]
    [InlineData("Corporate", WiFiAccessProtocol.Wpa2Enterprise, "camera", "wrong-password", WiFiConnectExceptionReason.EapFailure)]
    [InlineData("Corporate", WiFiAccessProtocol.Wpa2Enterprise, null, null, WiFiConnectExceptionReason.InvalidDeviceConfig)]
    public async Task A_failed_connection_tells_why(string ssid, WiFiAccessProtocol access, string? username, string? password, WiFiConnectExceptionReason reason)
    {
        var protocol = new WiFiConnectionProtocol(access, false);
        // Only the enterprise row with a username configures credentials on the device first, and
        // its password is then non-null. The enterprise row without one leaves credentials unset,
        // which the connector reports as InvalidDeviceConfig.
        if (username != null)
        {
            await Config.WiFi.AuthenticateWithCredentials(username, password!);
        }

        // Personal protocols carry the passphrase in the parameters, while enterprise ones rely on
        // the credentials configured above. The second row has the right passphrase but WPA
        // instead of WPA2, so it fails with WrongNameOrProtocol rather than WrongPassword.
        var parameters = access.IsPersonal()
            ? WiFiConnectionParameters.WithPassword(ssid, protocol, password)
            : WiFiConnectionParameters.WithoutPassword(ssid, protocol);

        Assert.Equal(reason, (await Assert.ThrowsAsync<WiFiConnectException>(() => Connector.ConnectToWiFiNetwork(parameters))).Reason);
        // A failed attempt must not leave the device connected.
        Assert.False(await Status.WiFi.IsConnected());
    }

    [Theory]
    [InlineData("Office", WiFiAccessProtocol.Wpa2Personal, "short", InvalidWiFiParametersReason.InvalidPasswordLength)]
    [InlineData("", WiFiAccessProtocol.Wpa2Personal, "office-passphrase", InvalidWiFiParametersReason.InvalidNetworkNameLength)]
    [InlineData("Corporate", WiFiAccessProtocol.Wpa2Enterprise, "corporate-password", InvalidWiFiParametersReason.NoPasswordNeeded)]
    [InlineData("Office", WiFiAccessProtocol.Wpa2Personal, null, InvalidWiFiParametersReason.PasswordNeeded)]
    public void Connection_parameters_are_checked_before_anything_is_sent(string ssid, WiFiAccessProtocol access, string? password, InvalidWiFiParametersReason reason)
    {
        var protocol = new WiFiConnectionProtocol(access, false);

        // Here the factory is picked by whether a password is given, not by protocol. So the
        // enterprise row with a password hits NoPasswordNeeded and the personal row without one
        // hits PasswordNeeded, thrown by the factory before any connector call.
        var error = Assert.Throws<InvalidWiFiParametersException>(() => password == null
            ? WiFiConnectionParameters.WithoutPassword(ssid, protocol)
            : WiFiConnectionParameters.WithPassword(ssid, protocol, password));

        Assert.Equal(reason, error.Reason);
    }

    [Fact]
    public async Task A_scan_entry_with_access_and_authentication_bytes_the_module_does_not_know_fails_the_scan()
    {
        Device.AddWiFiNetwork(new SimulatedWiFiNetwork("Future", "02-00-00-00-04-01", 5200, -50, 3, [8]));

        // ToList gathers the whole scan, so the unknown entry fails it with
        // InvalidPayloadException rather than being skipped.
        await Assert.ThrowsAsync<InvalidPayloadException>(async () => await Connector.ScanForWiFiNetworks().ToList());
    }

    [Fact]
    public void A_PSK_hash_of_the_wrong_length_is_refused()
    {
        Assert.Throws<NetworkingException>(() => NetworkingCommands.WlanPskHash.Serialize(new byte[31]));
    }
}
