namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;
using System.Threading.Tasks;

/// <summary>
/// Declares one awaitable operation, SaveFile, that receives the file content as a string.
/// </summary>
public interface ICertificateSigningRequestFileSaver
{
    public Task SaveFile(string content);
}
