using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Files;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Configuration.Certificate;
using Fenlario.NET.Sdk.Networking.Gnp;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// A set of extension methods operating on <see cref="IProxy"/>
    /// </summary>
    public static class ProxyExtensions
    {
        /// <summary>
        /// Update the proxy setting by uri.
        /// </summary>
        /// <param name="proxy"> The underlying proxy configuration.</param>
        /// <param name="uri">The proxy uri.</param>
        /// <returns>A task that completes when the proxy has been updated.</returns>
        public static Task Update(this IProxy proxy, string uri)
        {
            // The Uri constructor throws on a null or malformed string before anything is sent to
            // the device.
            return proxy.Update(new Uri(uri));
        }
    }
    
    /// <summary>
    /// The proxy address is stored in a file on the device. A control command then tells the device
    /// to apply or drop that file.
    /// </summary>
    internal class Proxy: IProxy
    {
        private readonly IGnpChannel gnpChannel;
        private readonly Lazy<IFileExplorer> fileExplorer;

        /// <summary>
        /// Name of config file.
        /// </summary>
        internal const string ConfigFileName = "networkproxy.conf";

        /// <inheritdoc />
        public ICertificateInstaller RootCertificateInstaller { get; }

        /// <summary>
        /// Create an instance of <see cref="IProxy"/>
        /// </summary>
        /// <param name="gnpChannel">The underlying GNP channel.</param>
        /// <param name="fileExplorer">The file explorer.</param>
        public Proxy(IGnpChannel gnpChannel, Lazy<IFileExplorer> fileExplorer)
        {
            this.gnpChannel   = gnpChannel;
            this.fileExplorer = fileExplorer;
            RootCertificateInstaller = new CertificateInstaller(CertificateData.ProxyRoot, gnpChannel, fileExplorer);
        }

        /// <inheritdoc />
        public async Task Delete()
        {
            // Allow exceptions from Gnp command, which means that Proxy not set because the config was not present
            // in this case we can safely ignore it.
            try
            {
                // An IllegalParamException here is read as no proxy being configured, so deleting
                // stays idempotent.
                await gnpChannel.Write(NetworkingCommands.NetProxyCfg, NetProxyCfgAction.Delete).FirstAsync();
            }
            catch (IllegalParamException)
            {
            }

            // should throw exception if file is not present
            try
            {
                // A missing config file is tolerated in the same way, so calling Delete twice does
                // not fail.
                await fileExplorer.Value.DeleteFile(ConfigFileName);
            }
            catch (FileNotFoundOnDeviceException)
            {
            }
        }

        /// <inheritdoc />
        public async Task Update(Uri uri)
        {
            // The file has to be written before the Update command is sent, so the device reads
            // the new address rather than a stale one.
            await fileExplorer.Value.WriteUtf8File(ConfigFileName, uri.ToString());
            await gnpChannel.Write(NetworkingCommands.NetProxyCfg, NetProxyCfgAction.Install).FirstAsync();
        }
    }
}
