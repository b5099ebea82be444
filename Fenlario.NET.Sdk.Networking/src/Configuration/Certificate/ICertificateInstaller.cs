using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Configuration.Certificate
{
    /// <summary>
    /// Install replaces any previous certificate in the slot. Uninstall also removes the stored
    /// file.
    /// </summary>
    public interface ICertificateInstaller
    {
        /// <summary>
        /// Install a certificate to the device
        /// </summary>
        /// <param name="certificate">Certificate content</param>
        Task Install(string certificate);

        /// <summary>
        /// Install a certificate to the device
        /// </summary>
        /// <param name="fileName">Path and filename of certificate</param>
        Task InstallFromFile(string fileName);

        /// <summary>
        /// Uninstall a certificate on the device
        /// </summary>
        Task Uninstall();
    }
}
