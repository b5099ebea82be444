using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using alroZa.Core.IoC;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Environment;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Environment;

/// <summary>
/// Values are read fresh on each property access, so they follow network changes while the app
/// runs.
/// </summary>
[RegisterAsGlobalSingleton]
internal sealed class NetworkInformationProvider : INetworkInformationProvider
{
    #region Machine and user

    /// <summary>
    /// Gets pc machine name.
    /// </summary>
    public string MachineName
    {
        // The host name is preferred; the environment machine name is used only when it is empty
        // or DNS throws.
        get
        {
            try
            {
                var name = Dns.GetHostName();
                return string.IsNullOrEmpty(name) ? System.Environment.MachineName : name;
            }
            catch (SocketException)
            {
                // DNS not updated yet after successful network connection
                // fallback and use the raw machine name
                return System.Environment.MachineName;
            }
        }
    }

    /// <summary>
    /// Gets pc username. 
    /// </summary>
    public string UserName => System.Environment.UserName;

    /// <summary>
    /// Gets domain name pc is registered with.
    /// </summary>
    public string? DomainName => IPGlobalProperties.GetIPGlobalProperties().DomainName;

    #endregion

    #region Network

    /// <summary>
    /// Gets all IPv4 addresses of currently active & physical NICs on Ethernet or WiFi.
    /// </summary>
    public IReadOnlyList<string> IpAddresses => GetIpAddresses();

    /// <summary>
    /// Gets primary IPv4 address of currently active & physical NICs on Ethernet or WiFi.
    /// </summary>
    public string PrimaryIpAddress => GetPrimaryIpAddress();

    /// <summary>
    /// Gets physical MAC address of the first active Ethernet or WiFi network device.
    /// </summary>
    public string MacAddress => GetMacAddress();

    /// <summary>
    /// Only the first interface that is up is used, so with both Ethernet and Wi-Fi up the result
    /// depends on enumeration order.
    /// </summary>
    private static string GetMacAddress()
    {
        return GetRelevantNetworkInterfaces()
                   .Where(x => x.OperationalStatus == OperationalStatus.Up)
                   .Select(x => x.GetPhysicalAddress().ToString())
                   .FirstOrDefault() ?? "Unknown";
    }

    private static IReadOnlyList<string> GetIpAddresses()
    {
        // Only IPv4 addresses are kept; IPv6 addresses are dropped. Interfaces that are down are
        // still included.
        return GetRelevantIpAddresses()
                   .Where(ip => ip.Address.AddressFamily == AddressFamily.InterNetwork)
                   .Select(ip => ip.Address.ToString())
                   .ToList();
    }

    private static string GetPrimaryIpAddress()
    {
        // Takes the first IPv4 address that may be registered in DNS, and returns "Unknown" when
        // there is none.
        return GetRelevantIpAddresses()
                   .Where(ip => ip.Address.AddressFamily == AddressFamily.InterNetwork && ip.IsDnsEligible)
                   .Select(ip => ip.Address.ToString())
                   .FirstOrDefault() ?? "Unknown";
    }

    private static IEnumerable<UnicastIPAddressInformation> GetRelevantIpAddresses()
    {
        return GetRelevantNetworkInterfaces().SelectMany(i => i.GetIPProperties().UnicastAddresses);
    }

    private static IEnumerable<NetworkInterface> GetRelevantNetworkInterfaces()
    {
        // Only Ethernet and Wi-Fi adapters are kept; loopback, tunnel and other adapter types are
        // excluded.
        return NetworkInterface
               .GetAllNetworkInterfaces()
               .Where(i => i.NetworkInterfaceType is NetworkInterfaceType.Ethernet or NetworkInterfaceType.Wireless80211);
    }

    #endregion
}
