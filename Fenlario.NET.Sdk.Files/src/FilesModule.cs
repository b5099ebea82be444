/*
 * Creates a FileExplorer for a device by casting it to IDeviceInternal.
 */
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.Files
{
	public class FilesModule
	{
		private readonly IApi api;

        public FilesModule(IApi api)
		{
			this.api = api;
		}

		public IFileExplorer CreateFileExplorer(IDevice device)
		{
			return new FileExplorer(device as IDeviceInternal);
		}
	}
}
