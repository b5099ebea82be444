/*
 * Produces a client instance id that persists across runs, one per user name. The constructor
 * strips characters that are invalid in file names from the network provider's user name, using a
 * fixed fallback name when nothing is left. It then reads the id from that file under the common
 * application data folder. If the file is missing, it creates the folder and writes a new GUID
 * there. The id is computed once and cached, and GetInstanceId returns it trimmed.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Environment;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using System.Text.RegularExpressions;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

[RegisterAsGlobalSingleton]
public class ClientInstanceIdService : IClientInstanceIdService
{
    private readonly string _instanceId;
    private readonly INetworkInformationProvider _networkInformationProvider;
    public string InstanceIdFolder => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Fenlario\TorsaLiaProvisioning");
    private readonly string userNameFallback = "UserNameFallback";

    public ClientInstanceIdService(
        INetworkInformationProvider networkInformationProvider)
    {
        _networkInformationProvider = networkInformationProvider;
        _instanceId = GenerateClientId();
    }

    public string GetInstanceId()
    {
        // WriteLine adds a line terminator that File.ReadAllText keeps, so trimming makes a
        // freshly generated id and one read back from the file identical.
        return _instanceId.Trim();
    }

    private static string GetCleanFileName(string fileName)
    {
        // Builds one regex character class holding every invalid file-name character, so a single
        // Replace removes them all; the timeout bounds the match time.
        var invalidChars = "[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]";
        return Regex.Replace(fileName, invalidChars, string.Empty, RegexOptions.None, TimeSpan.FromMilliseconds(500));
    }

    private string GenerateClientId()
    {
        // A null provider or null user name becomes an empty string, which selects the fallback
        // file name below.
        var fileName = GetCleanFileName(_networkInformationProvider?.UserName ?? string.Empty);
        var fileNameToUse = string.IsNullOrEmpty(fileName) ? userNameFallback : fileName;

        var clientGuidFile = Path.Combine(InstanceIdFolder, fileNameToUse);

        if (!File.Exists(clientGuidFile))
        {
            if (!Directory.Exists(InstanceIdFolder))
            {
                Directory.CreateDirectory(InstanceIdFolder);
            }
            var instanceId = Guid.NewGuid().ToString();
            using (var file = new StreamWriter(clientGuidFile))
            {
                file.WriteLine(instanceId);
            }

            return instanceId;
        }

        return File.ReadAllText(clientGuidFile);
    }
}
