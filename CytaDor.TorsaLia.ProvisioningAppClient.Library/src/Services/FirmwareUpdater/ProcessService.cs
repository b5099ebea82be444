/*
 * Creates IProcess instances backed by System.Diagnostics.Process. The private constructor leaves
 * Default as the only instance. ProcessWrapper forwards each member straight to the wrapped
 * Process, adding no behaviour of its own.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using System.Diagnostics;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

[DoNotRegisterInIoc]
internal class ProcessService : IProcessService
{
    private ProcessService()
    {}

    public IProcess Create(ProcessStartInfo startInfo)
    {
        return new ProcessWrapper(startInfo);
    }

    public static IProcessService Default { get; } = new ProcessService();

    private sealed class ProcessWrapper : IProcess
    {
        private readonly Process _process;
        public ProcessWrapper(ProcessStartInfo processStartInfo)
        {
            // EnableRaisingEvents must be true for Process to raise Exited, which ProcessRunner
            // needs in order to complete its task.
            _process = new Process
            {
                StartInfo = processStartInfo,
                EnableRaisingEvents = true
            };
        }

        public bool HasExited => _process.HasExited;

        public int ExitCode => _process.ExitCode;

        /// <summary>
        /// Setting StartInfo replaces the wrapped Process's start info. ProcessRunner instead edits
        /// the existing object's redirect flags before Start.
        /// </summary>
        public ProcessStartInfo StartInfo { get => _process.StartInfo; set => _process.StartInfo = value; }

        public event EventHandler Exited
        {
            add => _process.Exited += value;
            remove => _process.Exited -= value;
        }

        public event DataReceivedEventHandler OutputDataReceived
        {
            add => _process.OutputDataReceived += value;
            remove => _process.OutputDataReceived -= value;
        }

        public event DataReceivedEventHandler ErrorDataReceived
        {
            add => _process.ErrorDataReceived += value;
            remove => _process.ErrorDataReceived -= value;
        }

        public bool Start()
        {
            return _process.Start();
        }

        public void Kill()
        {
            _process.Kill();
        }

        public void BeginOutputReadLine()
        {
            _process.BeginOutputReadLine();
        }

        public void BeginErrorReadLine()
        {
            _process.BeginErrorReadLine();
        }

        /// <summary>
        /// Dispose releases the Process. FirmwareUpdaterCli never calls it directly; ProcessRunner
        /// does so on each completion path.
        /// </summary>
        public void Dispose()
        {
            _process.Dispose();
        }
    }
}
