/*
 * Carries the chosen organization, which subscribers read from Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Messages;

public class OrganizationSelectedMessage(Organization organization) : ValueChangedMessage<Organization>(organization);
