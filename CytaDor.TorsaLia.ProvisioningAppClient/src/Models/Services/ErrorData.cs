/*
 * Bundles an error's details with up to two optional commands and their texts, each defaulting to
 * null.
 */
using CommunityToolkit.Mvvm.Input;

using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Models.Services;
public record ErrorData(ErrorDetails errorDetails, IRelayCommand<ErrorDetails>? relayCommand = null, string? commandText = null, IRelayCommand<ErrorDetails>? secondaryRelayCommand = null, string? secondaryCommandText = null);
