using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Configuration.Certificate
{
    /// <summary>
    /// Holds the device's signing request. The certificate issued for it is installed through this
    /// same object so that it goes into the matching slot.
    /// </summary>
    public interface ICertificateApplication
    {
        /// <summary>
        /// The certificate signing request to be used when applying for a new certificate
        /// </summary>
        string SigningRequest { get; }

        /// <summary>
        /// Install an issued certificate to the device
        /// </summary>
        /// <param name="certificate">Certificate</param>
        /// <param name="useCertificateAuthentication">Setup certificate authentication method. Default is true</param>
        Task InstallCertificate(string certificate, bool useCertificateAuthentication = true);

        /// <summary>
        /// Install an issued certificate to the device
        /// </summary>
        /// <param name="fileName">Path and filename of certificate</param>
        /// <param name="useCertificateAuthentication">Setup certificate authentication method. Default is true</param>
        Task InstallCertificateFromFile(string fileName, bool useCertificateAuthentication = true);
    }
}
