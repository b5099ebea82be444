/*
 * Broadcasts device enrollment progress. Each public method maps one step to a
 * DeviceEnrollmentState value and sends a DeviceEnrollmentStateChangedMessage through the
 * weak-reference messenger on the UI dispatcher. Nothing is stored between calls, so the order of
 * steps comes entirely from the callers, and a repeated call sends the same state again. Only
 * AgentError carries text; every other step sends a null error message.
 */
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;

namespace CytaDor.TorsaLia.ProvisioningAppClient.State;

/// <summary>
/// Registered as a global singleton, though it keeps no fields, so any instance would send the same
/// messages.
/// </summary>
[RegisterAsGlobalSingleton]
public class EnrollmentState : ObservableObject, IEnrollmentState
{
    public void StoppingAgent()
    {
        SetEnrollmentState(DeviceEnrollmentState.StoppingAgent);
    }

    public void AgentStopped()
    {
        SetEnrollmentState(DeviceEnrollmentState.AgentStopped);
    }

    public void GettingDeviceCertificate()
    {
        SetEnrollmentState(DeviceEnrollmentState.GettingDeviceCertificate);
    }

    public void GettingDeviceCertificateSucceeded()
    {
        SetEnrollmentState(DeviceEnrollmentState.GettingDeviceCertificateSucceeded);
    }

    public void InitiatingClaimingDevice()
    {
        SetEnrollmentState(DeviceEnrollmentState.InitiatingClaimingDevice);
    }

    public void ClaimingDeviceInitiated()
    {
        SetEnrollmentState(DeviceEnrollmentState.ClaimingDeviceInitiated);
    }

    public void UploadingCertificate()
    {
        SetEnrollmentState(DeviceEnrollmentState.UploadingCertificate);
    }

    public void CertificateSuccessfullyUploadedToDevice()
    {
        SetEnrollmentState(DeviceEnrollmentState.CertificateSuccessfullyUploadedToDevice);
    }

    public void SettingTorsaLiaConfigurationInstallFlag()
    {
        SetEnrollmentState(DeviceEnrollmentState.SettingTorsaLiaConfigurationInstallFlag);
    }

    public void TorsaLiaConfigurationInstallFlagSet()
    {
        SetEnrollmentState(DeviceEnrollmentState.TorsaLiaConfigurationInstallFlagSet);
    }

    public void InitiatingAgentStart()
    {
        SetEnrollmentState(DeviceEnrollmentState.InitiatingAgentStart);
    }

    public void AgentStartInitiated()
    {
        SetEnrollmentState(DeviceEnrollmentState.AgentStartInitiated);
    }

    public void ListeningForAgentEvents()
    {
        SetEnrollmentState(DeviceEnrollmentState.ListeningForAgentEvents);
    }

    public void AgentStarted()
    {
        SetEnrollmentState(DeviceEnrollmentState.AgentStarted);
    }

    public void RegisteringInDps()
    {
        SetEnrollmentState(DeviceEnrollmentState.RegisteringInDps);
    }

    public void DpsRegistrationSuccessful()
    {
        SetEnrollmentState(DeviceEnrollmentState.DpsRegistrationSuccessful);
    }

    public void ConnectingToIotHub()
    {
        SetEnrollmentState(DeviceEnrollmentState.ConnectingToIotHub);
    }

    public void IotHubConnectionSuccessful()
    {
        SetEnrollmentState(DeviceEnrollmentState.IotHubConnectionSuccessful);
    }

    public void DeviceProvisionedSuccessfully()
    {
        SetEnrollmentState(DeviceEnrollmentState.DeviceProvisionedSuccessfully);
    }

    public void SettingDeviceNameStarted()
    {
        SetEnrollmentState(DeviceEnrollmentState.SettingDeviceNameStarted);
    }

    public void SettingDeviceNameFinished()
    {
        SetEnrollmentState(DeviceEnrollmentState.SettingDeviceNameFinished);
    }

    public void StartingEnrollment()
    {
        SetEnrollmentState(DeviceEnrollmentState.StartingEnrollment);
    }

    /// <summary>
    /// Reports a failure with the agent's text, which recipients receive alongside the AgentError
    /// state.
    /// </summary>
    public void AgentError(string errorMessage)
    {
        SetEnrollmentState(DeviceEnrollmentState.AgentError, errorMessage);
    }

    /// <summary>
    /// Needs a running WPF Application: unlike AppState.Send there is no null check, so a missing
    /// Application throws. Invoke blocks the caller until every recipient has handled the message
    /// on the UI thread.
    /// </summary>
    private void SetEnrollmentState(DeviceEnrollmentState state, string? errorMessage = null)
    {
        Application.Current.Dispatcher.Invoke(() => WeakReferenceMessenger.Default.Send(new DeviceEnrollmentStateChangedMessage(state, errorMessage)));
    }
}
