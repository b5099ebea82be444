/*
 * Describes one entry for a Wi-Fi network: its name, band, signal quality, MAC address, access
 * protocol and whether fast transition is on.
 */
using Fenlario.NET.Sdk.Networking.Status;
using System.Net.NetworkInformation;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

public record WifiProtocol(string NetworkName, WiFiFrequencyBand FrequencyBand, int SignalQuality, PhysicalAddress MacAddress, WiFiAccessProtocol Protocol, bool FastTransition);
