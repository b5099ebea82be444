namespace Fenlario.NET.Sdk.Files
{
    /// <summary>
    /// A directory entry as reported by the device.
    /// </summary>
    public class FileInfo
    {
        public FileInfo(string name, int size, byte[] md5Checksum)
        {
            this.Name = name;
            this.Size = size;
            this.Md5Checksum = md5Checksum;
        }

        public FileInfo(string name, int size, bool isArchived)
        {
            Name = name;
            Size = size;
            IsArchived = isArchived;
        }

        // FileName without padding
        public string Name { get; }

        // The filesize in bytes
        public int Size { get; }

        // The 16 byte MD5 checksum of the file in an array of bytes
        public byte[] Md5Checksum { get; }

        public bool IsArchived { get; }
    }
}
