/*
 * Mirrors the Process members the client uses, so launching can be substituted; as with Process,
 * BeginOutputReadLine and BeginErrorReadLine need redirected streams in StartInfo and must follow
 * Start.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

using System.Diagnostics;

public interface IProcess : IDisposable
{
    bool HasExited { get; }
    int ExitCode { get; }
    ProcessStartInfo StartInfo { get; set; }
    bool Start();
    void Kill();
    void BeginOutputReadLine();
    void BeginErrorReadLine();
    event EventHandler Exited;
    event DataReceivedEventHandler OutputDataReceived;
    event DataReceivedEventHandler ErrorDataReceived;
}
