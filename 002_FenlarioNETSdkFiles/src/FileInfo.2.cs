namespace Fenlario.NET.Sdk.Files
{
    /// <summary>
    /// Entries from a directory listing; Size comes from one byte of the reply.
    /// </summary>
    public class FileInfo
    {
        public string Name { get; }
        public int Size { get; }
        public bool IsArchived { get; }

        public FileInfo(string name, int size, bool isArchived)
        {
            Name = name;
            Size = size;
            IsArchived = isArchived;
        }
    }
}
