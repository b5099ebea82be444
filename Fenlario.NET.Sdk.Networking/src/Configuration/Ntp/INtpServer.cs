using System.Threading.Tasks;
using Fenlario.NET.Sdk.Networking.Configuration.Certificate;

namespace Fenlario.NET.Sdk.Networking.Configuration.Ntp
{
    /// <summary>
    /// One NTP slot, with its name and its own root certificate. Clear removes both, name first.
    /// </summary>
    public interface INtpServer
    {
        /// <summary>
        /// Read and write the trusted NTP servers.
        /// </summary>
        INetworkSetting<NtpServerName> Name { get; }

        /// <summary>
        /// Root CA certificate installer for this NTP server
        /// </summary>
        ICertificateInstaller RootCertificateInstaller { get; }

        /// <summary>
        /// Clear the NTP server and remove the RootCertificate 
        /// </summary>
        Task Clear();

    }
}
