/*
 * Holds the properties gathered for one Wi-Fi network: its highest signal quality and the
 * connection protocols and frequency bands it offers.
 */
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

public record WifiNetworkProperties(int MaxSignalQuality, IEnumerable<WiFiConnectionProtocol> Protocols, IEnumerable<WiFiFrequencyBand> FrequencyBands);
