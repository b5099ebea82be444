/*
 * Builds the command line for the external firmware updater executable and starts it through
 * IProcessService and a ProcessRunner. Percentage lines in its output become progress callbacks.
 * The returned task completes with the collected standard output and the exit code.
 */
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.FirmwareUpdater;

[DoNotRegisterInIoc]
internal sealed class FirmwareUpdaterCli
{
    private readonly IProcessService _processService;

    public FirmwareUpdaterCli(IProcessService processService = null)
    {
        _processService = processService ?? ProcessService.Default;
    }

    public Task<OutputWithExitCode> UpdateFirmware(
        int productId,
        string serialNumber,
        FileInfo file,
        CancellationToken cancellationToken,
        Action<int> updateProgress)
    {
        // This call always passes isDowngrade as true, so ' -d -alltargets' is always appended.
        var arguments = PrepareUpdateArguments(productId, serialNumber, isDowngrade: true, file);
        const string fileName = "FWU/FenlarioCmdlineFwUpdater.exe";
        var startInfo = PrepareStartInfo(fileName, arguments);

        var process = _processService.Create(startInfo);
        // This handler is subscribed before ProcessRunner adds its own, so each output line both
        // drives progress and is collected for the result.
        process.OutputDataReceived += (sender, args) => UpdateProgress(updateProgress, args);

        var runner = new ProcessRunner(process,
            timeout: TimeSpan.FromMinutes(10),
            cancellationToken: cancellationToken);

        return runner.RunAsync();
    }

    private static void UpdateProgress(Action<int> updateProgress, DataReceivedEventArgs args)
    {
        if (args.Data is null)
            return;
        // Example: '45% updating..' yields 45, matched case-insensitively. Other lines are
        // ignored, and the 100 ms limit bounds the regex on long lines.
        var match = Regex.Match(args.Data, @"^(?<PERCENTAGE>\d+)\%\s*updating\.\.", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(100));

        if (match.Success && int.TryParse(match.Groups["PERCENTAGE"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var progress))
        {
            updateProgress.Invoke(progress);
        }
    }

    private ProcessStartInfo PrepareStartInfo(string fileName, string argument)
    {
        return new ProcessStartInfo
        {
            FileName = fileName,
            Arguments = argument,
            UseShellExecute = false,
            ErrorDialog = false,
            CreateNoWindow = true,
            WorkingDirectory = string.Empty,
            StandardErrorEncoding = Encoding.UTF8,
            StandardOutputEncoding = Encoding.UTF8
        };
    }

    private string PrepareUpdateArguments(int productId, string serialNumber, bool isDowngrade, FileInfo localFile)
    {
        // Example: productId 4660 is written as '-p 1234'. X4 gives four uppercase hex digits with
        // leading zeros, so 26 becomes '001A'. The path is quoted so it survives spaces.
        var sb = new StringBuilder(string.Create(CultureInfo.InvariantCulture, $" -f \"{localFile.FullName}\" -p {productId:X4}"));

        if (!string.IsNullOrEmpty(serialNumber))
        {
            sb.Append(string.Create(CultureInfo.InvariantCulture, $" -esn {serialNumber}"));
        }

        if (isDowngrade)
        {
            sb.Append(" -d -alltargets");
        }

        sb.Append(" -l");

        return sb.ToString();
    }
}
