/*
 * Turns a firmware update exit code into a localized description and an action that, when invoked,
 * sends the matching message through the app state. Listed codes come from a fixed table, and any
 * other value gets the Unknown entry. Looking up a description sends nothing, so the caller
 * decides whether and when to run the action. IsErrorExitCode works apart from the table and flags
 * every code except Success.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;
public sealed class FwuExitCodeClassifier
{
    private readonly IAppState _appState;

    /// <summary>
    /// Every action captures _appState and posts its message only when invoked. Success sends a
    /// succeeded message, the USB storage code sends UsbMassStorageDisabledMessage, and the other
    /// codes send a failed message carrying their own code.
    /// </summary>
    private Lazy<Dictionary<SupportedFwuExitCode, DescriptionAndAction>> ExitCodeMap => new Lazy<Dictionary<SupportedFwuExitCode, DescriptionAndAction>>(()
        => new Dictionary<SupportedFwuExitCode, DescriptionAndAction>()
        {
            {
                SupportedFwuExitCode.Success,
                new DescriptionAndAction(Resources.FWU_ExitCode_0, () =>
                    _appState.Send(new DeviceFirmwareUpdateSucceededMessage()))
            },
            {
                SupportedFwuExitCode.AlreadyInProgress,
                new DescriptionAndAction(Resources.FWU_ExitCode_1, () =>
                    _appState.Send(new DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode.AlreadyInProgress)))
            },
            {
                SupportedFwuExitCode.NoDeviceAttached,
                new DescriptionAndAction(Resources.FWU_ExitCode_8, () =>
                    _appState.Send(new DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode.NoDeviceAttached)))
            },
            {
                SupportedFwuExitCode.ReturnToNormalModeTimeout,
                new DescriptionAndAction(Resources.FWU_ExitCode_19, () =>
                    _appState.Send(new DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode.ReturnToNormalModeTimeout)))
            },
            {
                SupportedFwuExitCode.DeviceOnNeverFirmware,
                new DescriptionAndAction(Resources.FWU_ExitCode_23, () =>
                    _appState.Send(new DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode.DeviceOnNeverFirmware)))
            },
            {
                SupportedFwuExitCode.DeviceBusyCallOrStreaming,
                new DescriptionAndAction(Resources.FWU_ExitCode_40, () =>
                    _appState.Send(new DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode.DeviceBusyCallOrStreaming)))
            },
            {
                SupportedFwuExitCode.FirmwareUpdateCancelledUsbStorage,
                new DescriptionAndAction(Resources.FWU_ExitCode_41, () =>
                    _appState.Send(new UsbMassStorageDisabledMessage()))
            },
        });

    private Dictionary<SupportedFwuExitCode, DescriptionAndAction> _descriptionAndMessageByExitCode => ExitCodeMap.Value;

    /// <summary>
    /// Built fresh on each read; its action reports failure with SupportedFwuExitCode.Unknown.
    /// </summary>
    private DescriptionAndAction Default =>
        new DescriptionAndAction(Resources.FWU_ExitCode_Unknown, () => _appState.Send(new DeviceFirmwareUpdateFailedMessage(SupportedFwuExitCode.Unknown)));

    public FwuExitCodeClassifier(IAppState appState)
    {
        _appState = appState;
    }

    public bool IsErrorExitCode(int exitCode)
    {
        // A code with no table entry still counts as an error here.
        return exitCode != (int)SupportedFwuExitCode.Success;
    }

    public DescriptionAndAction GetDescriptionAndMessage(int exitCode)
    {
        // Casting an int to the enum never fails in C#, so a value without a table entry, whether
        // defined in the enum or not, misses here and falls back to Default.
        if (!_descriptionAndMessageByExitCode.ContainsKey((SupportedFwuExitCode)exitCode))
        {
            return Default;
        }

        return _descriptionAndMessageByExitCode[(SupportedFwuExitCode)exitCode];
    }
}
