/*
 * Starts a certificate application for one identity. It asks the device to create a signing
 * request, reads the resulting file back, and hands its text to a CertificateApplication bound to
 * the same installer and authentication setting. Two factories choose the identity. The client one
 * passes the authentication setting so it is updated after installation, while the device one
 * passes null.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Fenlario.NET.Sdk.Files;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.Configuration.Certificate
{
    internal class DeviceCertificateInstaller : IDeviceCertificateInstaller
    {
        private readonly CertificateInstaller certificateInstaller;
        private readonly CertificateSigningRequestData signingRequestData;
        private readonly INetworkSetting<NetworkAuthenticationMethod> authMethod;
        private readonly IGnpChannel gnpChannel;
        private readonly Lazy<IFileExplorer> fileExplorer;

        public DeviceCertificateInstaller(CertificateSigningRequestData signingRequestData, CertificateData certificateData, INetworkSetting<NetworkAuthenticationMethod> authMethod, IGnpChannel gnpChannel, Lazy<IFileExplorer> fileExplorer)
        {
            this.signingRequestData = signingRequestData;
            this.authMethod = authMethod;
            // The installer built here is shared with every application this instance returns and
            // is also used by Uninstall.
            certificateInstaller = new CertificateInstaller(certificateData, gnpChannel, fileExplorer);
            this.gnpChannel = gnpChannel;
            this.fileExplorer = fileExplorer;
        }

        public async Task<ICertificateApplication> ApplyForCertificate()
        {
            // The request file is read only after this command completes, since the device creates
            // it in response.
            await gnpChannel.Write(NetworkingCommands.CertificateMakeRequest, signingRequestData.Id).FirstAsync();
            try
            {
                string signingRequestContent = await fileExplorer.Value.ReadUtf8File(signingRequestData.FileName);
                return new CertificateApplication(signingRequestContent, certificateInstaller, authMethod);
            }
            catch (FileNotFoundOnDeviceException)
            {
                // Translates a missing request file into a NetworkingException instead of the
                // file-layer exception.
                throw new NetworkingException("Certificate signing request not found on device", ErrorType.Other);
            }
        }

        public Task Uninstall() => certificateInstaller.Uninstall();

        internal static IDeviceCertificateInstaller CreateEapClient(INetworkSetting<NetworkAuthenticationMethod> authMethod, IGnpChannel gnpChannel, Lazy<IFileExplorer> fileExplorer)
            => new DeviceCertificateInstaller(CertificateSigningRequestData.ClientIdentity, CertificateData.ClientIdentity, authMethod, gnpChannel, fileExplorer);
            /// <summary>
            /// The null setting makes CertificateApplication skip the authentication update.
            /// </summary>
            internal static IDeviceCertificateInstaller CreateDevice(IGnpChannel gnpChannel, Lazy<IFileExplorer> fileExplorer)
            => new DeviceCertificateInstaller(CertificateSigningRequestData.Device, CertificateData.Device, null, gnpChannel, fileExplorer);
    }
}
