using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using System.Collections.Generic;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;

/// <summary>
/// Represents a Wi-Fi network
/// </summary>
/// <param name="Name">The name of the network.</param>
/// <param name="MaxSignalQuality">The maximum quality of connection.</param>
/// <param name="Protocols">Supported protocols of the network.</param>
/// <param name="FrequencyBands">Frequency bands of the network.</param>
public record WifiNetwork(string Name, int MaxSignalQuality, IEnumerable<WiFiConnectionProtocol> Protocols, IEnumerable<WiFiFrequencyBand> FrequencyBands);
