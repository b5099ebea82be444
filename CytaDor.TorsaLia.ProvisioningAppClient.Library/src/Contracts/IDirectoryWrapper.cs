/*
 * Wraps one directory so its file work can be substituted: checking and creating it, listing
 * files, deleting one, and writing a stream into a file whose FileStream is handed back.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

public interface IDirectoryWrapper
{
    bool Exists { get; }
    string FullName { get; }
    IEnumerable<FileInfo> EnumerateFiles(string pattern);
    void CreateDirectory();
    /// <summary>
    /// Returns all files in directory
    /// </summary>
    FileInfo[] GetFiles();
    Task<FileStream> CreateFile( System.IO.FileInfo localFile, Stream firmwareContent );
    void Delete( FileInfo file );
}
