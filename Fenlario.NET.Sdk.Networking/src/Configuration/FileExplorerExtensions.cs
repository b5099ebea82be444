/*
 * Adds UTF-8 text reads and writes to a device file explorer, plus delete and read variants that
 * tolerate a missing file. The Try methods catch only FileNotFoundOnDeviceException. TryDeleteFile
 * treats a missing file as already deleted, and TryReadUtf8File returns null for it; any other
 * failure still propagates.
 */
namespace Fenlario.NET.Sdk.Networking.Configuration;

using System.Text;
using System.Threading.Tasks;
using Files;

internal static class FileExplorerExtensions
{
    public static async Task TryDeleteFile(this IFileExplorer fileExplorer, string fileName)
    {
        try
        {
            await fileExplorer.DeleteFile(fileName);
        }
        catch (FileNotFoundOnDeviceException) //if the file does not exist, just swallow the exception.
        {
        }
    }

    public static async Task<string> ReadUtf8File(this IFileExplorer fileExplorer, string fileName)
    {
        var encoding = Encoding.UTF8;
        var content = await fileExplorer.ReadFile(fileName);

        return encoding.GetString(content);
    }

    public static async Task<string?> TryReadUtf8File(this IFileExplorer fileExplorer, string fileName)
    {
        try
        {
            return await fileExplorer.ReadUtf8File(fileName);
        }
        catch (FileNotFoundOnDeviceException)
        {
            return null; // optional file doesn't exist
        }
    }

    public static Task WriteUtf8File(this IFileExplorer fileExplorer, string fileName, string content)
    {
        // Encoding.UTF8.GetBytes emits no byte order mark, so the file holds only the encoded
        // text.
        var encodedContent = Encoding.UTF8.GetBytes(content);
        return fileExplorer.WriteFile(fileName, encodedContent);
    }
}
