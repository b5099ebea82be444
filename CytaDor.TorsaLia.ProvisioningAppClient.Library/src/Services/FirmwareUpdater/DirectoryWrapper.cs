/*
 * Wraps one DirectoryInfo so firmware-update code can list, create and delete files through
 * IDirectoryWrapper, and FileSystemWrapper creates one instance per path. Every member forwards to
 * the DirectoryInfo built from the constructor path, except CreateFile, which writes a given
 * stream into a named file.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater
{
    [DoNotRegisterInIoc]
    public class DirectoryWrapper : IDirectoryWrapper
    {
        private readonly DirectoryInfo _directoryInfo;

        public DirectoryWrapper(string path)
        {
            _directoryInfo = new DirectoryInfo(path);
        }

        public string FullName
        {
            get
            {
                return _directoryInfo.FullName;
            }
        }

        public void CreateDirectory()
        {
            _directoryInfo.Create();   
        }

        public IEnumerable<FileInfo> EnumerateFiles(string pattern)
        {
            return _directoryInfo.EnumerateFiles(pattern);
        }

        public bool Exists
        {
            get
            {
                return _directoryInfo.Exists;
            }
        }

        public FileInfo[] GetFiles()
        {
            return _directoryInfo.GetFiles();
        }

        /// <summary>
        /// Opens the target with FileMode.Create, so an existing file is truncated and overwritten,
        /// then copies the source from its current position to its end. The file is closed in the
        /// finally block even when the copy throws, and that closed stream object is what the
        /// caller receives.
        /// </summary>
        public async Task<FileStream> CreateFile(FileInfo localFile, Stream firmwareContent)
        {
            ArgumentNullException.ThrowIfNull(firmwareContent);
            ArgumentNullException.ThrowIfNull(localFile);
            
            FileStream fs = File.Open(localFile.FullName, FileMode.Create, FileAccess.Write);

            try
            {
                await firmwareContent.CopyToAsync(fs);
            }
            finally
            {
                fs.Close();
            }
            return fs;
        }

        public void Delete(FileInfo file)
        {
            ArgumentNullException.ThrowIfNull(file);
            file.Delete();
        }
    }
}
