using System.Collections.Generic;
using System.Net.NetworkInformation;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

/// <summary>
/// Represents a Wi-Fi access point for a network
/// </summary>
/// <param name="NetworkName">The name of the network SSID.</param>
/// <param name="FrequencyBand">The frequency band the access point is broadcasting of.</param>
/// <param name="SignalQuality">The quality of the connection in percent.</param>
/// <param name="MacAddress">MAC Address of the access point.</param>
/// <param name="Protocols">The Wi-Fi protocols the access point supports.</param>
public record WifiAccessPoint(string NetworkName, WiFiFrequencyBand FrequencyBand, int SignalQuality, PhysicalAddress MacAddress, List<WiFiConnectionProtocol> Protocols);
