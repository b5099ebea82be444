/*
 * Factory that turns a ProcessStartInfo into an IProcess, so process creation can be replaced.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

using System.Diagnostics;

public interface IProcessService
{
    IProcess Create( ProcessStartInfo startInfo );
}
