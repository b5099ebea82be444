/*
 * Wraps one IProcess run in a Task that completes with its output and exit code, fails, or is
 * canceled. StartProcess wires the output, error and exit events, then starts the process.
 * HandleExitAsync waits for the end of standard output before setting the result, so no output
 * line is lost between exit and reading. Cancellation comes from the caller's token or from a
 * linked source that fires after the timeout. Each completion path disposes the process and the
 * cancellation resources, and the Try* calls let the first outcome win.
 */
using System.Diagnostics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

internal sealed class ProcessRunner
{
    private readonly IProcess _process;
    private readonly TimeSpan _timeout;
    private readonly CancellationToken _cancellationToken;
    private readonly CancellationTokenSource? _timeoutCts;

    private CancellationTokenRegistration _ctRegistration;
    /// <summary>
    /// RunContinuationsAsynchronously keeps awaiting code from running inline on the process event
    /// threads that complete these sources.
    /// </summary>
    private readonly TaskCompletionSource<OutputWithExitCode> _tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly TaskCompletionSource<ICollection<string>> _outputTcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly TaskCompletionSource<ICollection<string>> _errorTcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly ICollection<string> _outputData = new List<string>();
    private readonly ICollection<string> _errorData = new List<string>();
    public ProcessRunner(IProcess process, TimeSpan timeout, CancellationToken cancellationToken)
    {
        _process = process;
        _timeout = timeout;

        // A negative timeout, such as Timeout.InfiniteTimeSpan, means no timeout. Zero or more
        // creates a linked source that CancelAfter fires later.
        if (timeout.TotalMilliseconds >= 0)
        {
            _timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            _cancellationToken = _timeoutCts.Token;
        }
        else
        {
            _cancellationToken = cancellationToken;
        }
    }

    public Task<OutputWithExitCode> RunAsync() 
    {
        StartProcess();
        return _tcs.Task;
    }

    private static void OnDataReceived(DataReceivedEventArgs args, ICollection<string> data, TaskCompletionSource<ICollection<string>> tcs)
    {
        if (args.Data is not null)
        {
            data.Add(args.Data);
        }
        else
        {
            // A null Data marks the end of the redirected stream, and completes that stream's
            // source with all the lines collected.
            tcs.SetResult(data);
        }
    }

    private void StartProcess()
    {
        if (TrySetCanceled() || _tcs.Task.IsCompleted)
            return;

        _process.StartInfo.UseShellExecute = false;
        _process.StartInfo.RedirectStandardOutput = true;
        _process.StartInfo.RedirectStandardError = true;

        // Only the standard output source is awaited on exit; error lines are gathered in
        // _errorData but do not go into the result.
        _process.OutputDataReceived += (_, args) => OnDataReceived(args, _outputData, _outputTcs);
        _process.ErrorDataReceived += (_, args) => OnDataReceived(args, _errorData, _errorTcs);
        _process.Exited += (o, e) => HandleExitAsync();

        // The timeout starts counting before the process starts.
        _timeoutCts?.CancelAfter(_timeout);

        if (!_process.Start())
        {
            TrySetException(new InvalidOperationException($"Failed to start process '{_process.StartInfo.FileName}'"));
        }

        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();

        // Because this registration comes after the start, a token that is already canceled runs
        // HandleCancel at once.
        _ctRegistration = _cancellationToken.Register(HandleCancel);
    }

    private async ValueTask HandleExitAsync()
    {
        var outputData = await _outputTcs.Task.ConfigureAwait(false);

        // Example: output lines 'a' and 'b' with exit code 0 give Output 'a' + NewLine + 'b' and
        // ExitCode 0.
        TrySetResult(new OutputWithExitCode(
            string.Join(System.Environment.NewLine, outputData),
            _process.ExitCode));
    }

    private void HandleCancel()
    {
        if (_tcs.Task.IsCompleted)
            return;

        if (!_process.HasExited)
        {
            try
            {
                _process.Kill();
            }
            catch (Exception e)
            {
                TrySetException(e);
                return;
            }
        }

        TrySetCanceled();
    }

    private void TrySetResult(OutputWithExitCode result)
    {
        DisposeProcess();
        _tcs.TrySetResult(result);
    }

    private bool TrySetCanceled()
    {
        if (_cancellationToken.IsCancellationRequested)
        {
            DisposeProcess();
            _tcs.TrySetCanceled(_cancellationToken);
        }

        return _cancellationToken.IsCancellationRequested;
    }

    private void TrySetException(Exception exception)
    {
        DisposeProcess();
        _tcs.TrySetException(exception);
    }

    private void DisposeProcess()
    {
        _process.Dispose();
        _ctRegistration.Dispose();
        _timeoutCts?.Dispose();
    }
}
