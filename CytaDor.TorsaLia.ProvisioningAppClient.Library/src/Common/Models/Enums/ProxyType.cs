/*
 * Lists the proxy protocols, each with the display text that EnumHelper.Description returns for
 * it.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using System.ComponentModel;

public enum ProxyType
{
    [Description("HTTP")]
    Http,
    [Description("SOCKS4")]
    Socks4,
    [Description("SOCKS4a")]
    Socks4a,
    [Description("SOCKS5")]
    Socks5,
    [Description("SOCKS5h")]
    Socks5h
}
