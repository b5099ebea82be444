using System;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Networking.Configuration.Certificate;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Delete removes the proxy configuration together with its CA certificate.
    /// </summary>
    public interface IProxy
    {
        /// <summary>
        /// Removes the configured proxy CA certificate and restores the default behavior.
        /// This will remove the active configured proxy.
        /// </summary>
        Task Delete();

        /// <summary>
        /// Configures the device to validate the proxy certificate against the installed proxy root CA.
        /// If no certificate is configured, the device communicates directly with the proxy without certificate validation.
        /// This action enforces the use of the "x-busylamp-xml+xml" protocol and the filename "network_proxy.xml".
        /// </summary>
        /// <param name="value">The path to the proxy root CA PEM file</param>
        Task Update(Uri value);

        /// <summary>
        /// Used to install the proxy root CA certificate
        /// </summary>
        ICertificateInstaller RootCertificateInstaller { get; }
    }
}
