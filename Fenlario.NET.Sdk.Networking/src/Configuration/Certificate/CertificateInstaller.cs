/*
 * Installs and removes one certificate slot on a device. Commands go over the channel, and the
 * certificate text is passed as a file through the device file explorer. Install first deletes any
 * transferred and any installed copy of that id, then writes the text to the slot's file name,
 * then sends the install command. Uninstall repeats both deletions and then tries to remove the
 * file.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Fenlario.NET.Sdk.Files;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.Configuration.Certificate
{
    internal class CertificateInstaller : ICertificateInstaller
    {
        private readonly CertificateData data;
        private readonly IGnpChannel gnpChannel;
        private readonly Lazy<IFileExplorer> fileExplorer;

        public CertificateInstaller(CertificateData data, IGnpChannel gnpChannel, Lazy<IFileExplorer> fileExplorer)
        {
            this.data = data;
            this.gnpChannel = gnpChannel;
            this.fileExplorer = fileExplorer;
        }

        /// <summary>
        /// An IllegalParamException from either delete is turned into success, so the device may
        /// reject a delete without stopping install or uninstall.
        /// </summary>
        private async Task EnsureCertificateIsDeletedOnDevice()
        {
            await gnpChannel.Write(NetworkingCommands.CertificateUpdate, CertificateAction.DeleteTransferred(data.Id)).IgnoreIllegalParam().FirstAsync();
            await gnpChannel.Write(NetworkingCommands.CertificateUpdate, CertificateAction.DeleteInstalled(data.Id)).IgnoreIllegalParam().FirstAsync();
        }

        public async Task Install(string value)
        {
            await EnsureCertificateIsDeletedOnDevice();
            await fileExplorer.Value.WriteUtf8File(data.FileName, value);
            // Unlike the deletes, a rejection here is not ignored and fails the install.
            await gnpChannel.Write(NetworkingCommands.CertificateUpdate, CertificateAction.Install(data.Id)).FirstAsync();
        }

        public async Task InstallFromFile(string fileName)
        {
            using (StreamReader file = File.OpenText(fileName))
            {
                string content = await file.ReadToEndAsync();
                await Install(content);
            }
        }

        public async Task Uninstall()
        {
            await EnsureCertificateIsDeletedOnDevice();
            await fileExplorer.Value.TryDeleteFile(data.FileName);
        }
    }

    internal static class GnpObservableExtensions
    {
        /// <summary>
        /// Replaces an IllegalParamException with a single true value; any other error still
        /// propagates.
        /// </summary>
        public static IObservable<bool> IgnoreIllegalParam(this IObservable<bool> gnpWrite) => gnpWrite.Catch<bool, IllegalParamException>(_ => Observable.Return(true));
    }
}
