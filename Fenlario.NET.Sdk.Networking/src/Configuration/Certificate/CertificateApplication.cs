/*
 * Holds the signing request it was created with and, once a certificate is issued, installs it
 * through the shared installer. It then optionally switches the authentication setting to
 * Certificate. Installation is awaited before the setting update, so an install that throws leaves
 * the authentication method unchanged.
 */
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Configuration.Certificate
{
    internal class CertificateApplication : ICertificateApplication
    {
        private readonly ICertificateInstaller certificateInstaller;
        private readonly INetworkSetting<NetworkAuthenticationMethod> authenticationMethod;

        public string SigningRequest { get; }

        public CertificateApplication(string signingRequest, ICertificateInstaller certificateInstaller, INetworkSetting<NetworkAuthenticationMethod> authenticationMethod)
        {
            SigningRequest = signingRequest;
            this.certificateInstaller = certificateInstaller;
            this.authenticationMethod = authenticationMethod;
        }

        public async Task InstallCertificate(string certificate, bool useCertificateAuthentication = true)
        {
            await certificateInstaller.Install(certificate);
            await SetAuthenticationMethod(useCertificateAuthentication);
        }

        public async Task InstallCertificateFromFile(string fileName, bool useCertificateAuthentication = true)
        {
            await certificateInstaller.InstallFromFile(fileName);
            await SetAuthenticationMethod(useCertificateAuthentication);
        }

        private async Task SetAuthenticationMethod(bool useCertificateAuthentication)
        {
            // CreateDevice passes a null setting, so device-identity applications skip this update
            // even when it is requested. Passing false also skips it.
            if (useCertificateAuthentication && authenticationMethod != null)
            {
                await authenticationMethod.Update(NetworkAuthenticationMethod.Certificate);
            }
        }
    }
}
